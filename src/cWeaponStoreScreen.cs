/*
 * Runs a horizontally scrolling weapon-store carousel and its buy, equip and timer buttons. On
 * enable it parents each purchasable weapon model under an evenly spaced offset object inside
 * m_WeaponsHolder. Each frame a small state machine (drag, fling scroll, snap, first-time scroll)
 * moves that holder. The holder's local x is the shared state: weapon i is centred when x equals
 * -i * m_fWeaponSpacing, so rounding -x / spacing gives the current weapon. UpdateButtons turns
 * save-data timers, free-weapon counts and prices into the visible buttons and text, and BuyWeapon
 * and SDKPaySuccess write timers, currency and the equipped index and then save the game.
 */
using System;
using UnityEngine;
using TMPro;
using ElneRex;
using ElneRex.Analytics;

public class cWeaponStoreScreen : cScreenInitialiser
{
    /// <summary>
    /// Euler rotation given to every offset object in GrabWeapons, so all weapons in the row share
    /// one tilt.
    /// </summary>
    public Vector3  m_OffsetRotation = new Vector3(20.665f, -131.106f, 21.964f);

    /// <summary>
    /// Local pose of each weapon model inside its offset object, applied in GrabWeapons before any
    /// scaling.
    /// </summary>
    public Vector3  m_WeaponPos = new Vector3(4.495f, -303.92f, -12.154f);
    public Vector3  m_WeaponRot = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Scale range for the weapon models; Update lerps between these two by how close each model is
    /// to the horizontal screen centre.
    /// </summary>
    public float    m_WeaponMinScale = 100.0f;
    public float    m_WeaponMaxScale = 150.0f;
    /// <summary>
    /// Fraction of half the screen width over which scaling happens; a model at this distance from
    /// the centre or further gets m_WeaponMinScale.
    /// </summary>
    public float    m_WeaponScalePercentage = 0.4f;
    /// <summary>
    /// SmoothDamp time for fling deceleration, multiplied by Time.deltaTime in SCROLL; the Edge
    /// variant adds extra damping once the holder is past either end of the row.
    /// </summary>
    public float    m_fVelocityDampTime = 3.0f;
    public float    m_fVelocityDampTimeEdge = 1.0f;
    /// <summary>
    /// Length of SCROLL_SNAP and FIRST_TIME_SCROLL; it is recomputed from distance / speed when a
    /// scroll snap starts and set to 2.5 for the first-time scroll.
    /// </summary>
    private float   m_fScrollSnapMaxTimer = 1.0f;

    /// <summary>
    /// In SCROLL, once the per-frame SmoothDamp rate falls below this, the motion switches to
    /// SCROLL_SNAP, and this same value becomes the snap speed.
    /// </summary>
    public float    m_fStartScrollSnapBelowVelocity = 200.0f;
    /// <summary>
    /// Holder-space distance between neighbouring weapons; offset i sits at x = i * spacing.
    /// </summary>
    public float    m_fWeaponSpacing = 280.0f;
    /// <summary>
    /// Extra multiplier on the release velocity when a fling is fast enough to scroll.
    /// </summary>
    public float    m_fVelocityModifier = 10.0f;

    /// <summary>
    /// Evaluated over 0..1 in SNAP_TO_POSITION, which takes a quarter second because its timer
    /// advances at four times real time.
    /// </summary>
    public AnimationCurve m_SnapCurve;
    /// <summary>
    /// Evaluated over normalised time in SCROLL_SNAP, scaled by m_fScrollSnapMaxDistance.
    /// </summary>
    public AnimationCurve m_ScrollSnapCurve;
    public AnimationCurve m_FirstTimeScrollSnapCurve;

    /// <summary>
    /// Time since the current drag began; a release before 0.15 s is handled as a tap.
    /// </summary>
    private float   m_fInputDownTimer = 0.0f;

    private cWeaponManager  m_WeaponManager;
    /// <summary>
    /// Index the screen opens on: the starter weapon's purchase index, or 0 if there is none.
    /// </summary>
    private int             m_SelectedWeapon;
    /// <summary>
    /// Sized from the manager's purchasable list in Awake; every per-weapon array here has this
    /// length.
    /// </summary>
    private int             m_nNumberOfWeapons = 1;

    private GameObject[]    m_WeaponInstances;
    private bool            m_bWeaponsSetUp;
    /// <summary>
    /// Display names cached on the first enable only.
    /// </summary>
    private string[]        m_WeaponNames;

    private Vector3 m_WeaponsRotation = new Vector3();

    public GameObject m_WeaponsHolder;
    /// <summary>
    /// Spacer objects created once, in the first GrabWeapons call.
    /// </summary>
    private GameObject[] m_WeaponOffsets = null;

    public GameObject   m_PlayButton;
    public GameObject   m_BuyButton;
    public GameObject   m_BackButton;

    public GameObject   m_EquipText;
    public GameObject   m_CoinLayout;
    public TextMeshProUGUI m_MoneyPrice;
    public TextMeshProUGUI m_WeaponPrice;
    public TextMeshProUGUI m_WeaponName;

    public TextMeshProUGUI m_WeaponTimer;
    /// <summary>
    /// Reusable text buffer for the countdown, so the HH:MM:SS text is rebuilt in place each
    /// second.
    /// </summary>
    private cSpeedString   m_WeaponTimerString = new cSpeedString(16);
    /// <summary>
    /// Seconds last written to the timer text; UpdateButtons rebuilds the text only when this
    /// changes.
    /// </summary>
    private int            m_CurrentWeaponTimerTime;

    public GameObject   m_EquippedText;

    public GameObject m_ArrowLeft;
    public GameObject m_ArrowRight;

    private cSpeedString m_WeaponPriceString = new cSpeedString(8);

    /// <summary>
    /// True until the first-time scroll has finished once, as stored in PlayerPrefs.
    /// </summary>
    private bool    m_bFirstTimeOpen = true;

    /// <summary>
    /// Countdown armed to 0.05 s when the shown weapon changes while it has already run out; Update
    /// decrements it.
    /// </summary>
    private float   m_fSoundDelay;
    /// <summary>
    /// Holder x that the current drag offset is added to, refreshed whenever motion settles or the
    /// drag changes direction.
    /// </summary>
    private float   m_fCurrentOffset = 0.0f;
    private bool    m_bPressed = false;
    /// <summary>
    /// Amount subtracted from the holder x each frame in SCROLL, so a positive value moves the row
    /// left toward higher indices.
    /// </summary>
    private float   m_fVelocity = 0.0f;
    /// <summary>
    /// Current drag distance: world-space touch delta times 150.
    /// </summary>
    private float   m_fDragOffset = 0.0f;
    private float   m_fScrollSnapMaxDistance = 0.0f;
    private float   m_fScrollTimer = 0.0f;

    /// <summary>
    /// -1 until SetCurrentWeapon first runs; SDKPaySuccess treats -1 as no weapon being shown.
    /// </summary>
    public int m_CurrentWeapon = -1;
    private int m_UpdatedButtonIndex = -1;
    /// <summary>
    /// Weapon shown when the drag began, compared on release to decide whether to force a one-step
    /// move.
    /// </summary>
    private int m_nWeaponOnDragStart = -1;

    private Vector3 m_DragStartPosition = new Vector3();
    private Vector3 m_DragEndPosition = new Vector3();
    private Vector3 m_ScrollStartPosition = new Vector3();
    private Vector3 m_ScrollEndPosition = new Vector3();

    /// <summary>
    /// Carousel motion states; Update handles each one every frame, and IDLE leaves the holder
    /// where it is.
    /// </summary>
    private enum eState
    {
        IDLE,
        DRAG,
        SNAP_TO_POSITION,
        SCROLL,
        SCROLL_SNAP,
        FIRST_TIME_SCROLL,
    }
    eState m_State = eState.IDLE;

    /// <summary>
    /// Ring buffer of five samples, each a per-frame touch delta divided by Screen.width together
    /// with that frame's time, used to estimate the fling speed.
    /// </summary>
    private int   m_nAccumulatedIndex = 0;
    private int   m_nAccumulatedMaxIndex = 5;
    private float[] m_fAccumulatedOffset = new float[5];
    private float[] m_fAccumulatedTime = new float[5];

    /// <summary>
    /// Set while the out-of-coin popup is open; it blocks input and buying and keeps the Buy button
    /// hidden.
    /// </summary>
    private bool m_bWaitingForPopup = false;

    private void Awake()
    {
        // Registers this screen with the weapon manager, and sizes the arrays before OnEnable
        // needs them, because Unity runs Awake before OnEnable.
        m_WeaponManager = cMasterManager.GetInstance().m_WeaponManager;
        m_WeaponManager.m_WeaponStoreScreen = this;
        m_nNumberOfWeapons = m_WeaponManager.m_PurchasableWeapons.Length;


        m_WeaponInstances = new GameObject[m_nNumberOfWeapons];
        m_WeaponNames = new string[m_nNumberOfWeapons];

        // A missing key is created as 0, meaning first time; the flag stays set until
        // FIRST_TIME_SCROLL completes and writes 1.
        if (!PlayerPrefs.HasKey("OpenedWeaponStoreScreen"))
        {
            PlayerPrefs.SetInt("OpenedWeaponStoreScreen", 0);
            PlayerPrefs.Save();
            m_bFirstTimeOpen = true;
        }
        else
        {
            m_bFirstTimeOpen = PlayerPrefs.GetInt("OpenedWeaponStoreScreen") == 0;
        }

        // Starts the countdown text at zeros so the label is valid before any timer is read.
        m_WeaponTimerString.Clear();
        m_WeaponTimerString.Append("00:00:00");
        m_WeaponTimer.SetText("00:00:00");
        m_CurrentWeaponTimerTime = 0;

        // Handles a payment success that is already pending when the screen wakes; m_CurrentWeapon
        // is still -1, so SDKPaySuccess uses the pending good id as the weapon index.
        if(cMasterManager.HavePaySuccessGoodId != -1)
        {
            SDKPaySuccess();
        }
    }

    public override void OnEnable()
    {
        // Setup needs the base initialiser to have run; until then only the base OnEnable is
        // called.
        if (m_bInitialised == true)
        {
            GrabWeapons();

            // A negative starter index means no starter is set, so the carousel opens on weapon 0.
            m_SelectedWeapon = m_WeaponManager.GetStarterWeaponPurchaseIndex();
            m_SelectedWeapon = (m_SelectedWeapon < 0) ? 0 : m_SelectedWeapon;
            
            SetCurrentWeapon(m_SelectedWeapon);

            // Keeps only weapons within two places of the selection active, for example selection
            // 4 shows 2 through 6. This is repeated here because SetCurrentWeapon returns early
            // when the index has not changed.
            for (int counter = 0; counter < m_nNumberOfWeapons; counter++)
            {
                bool bShouldBeActive = (counter > (m_SelectedWeapon - 3)) && (counter < (m_SelectedWeapon + 3));
                if (m_WeaponInstances[counter].activeInHierarchy != bShouldBeActive)
                {
                    m_WeaponInstances[counter].SetActive(bShouldBeActive);
                }


                if (!m_bWeaponsSetUp)
                {
                    m_WeaponNames[counter] = m_WeaponManager.GetWeaponName(m_WeaponManager.m_PurchasableWeapons[counter].m_WeaponType);
                }
            }

            // Places the holder so the selected weapon sits at x 0, for example index 3 with
            // spacing 280 gives -840; y is fixed at 120.
            m_fCurrentOffset = -(m_fWeaponSpacing * m_CurrentWeapon);
            m_WeaponsHolder.transform.localPosition = new Vector3(m_fCurrentOffset, 120.0f, 0.0f);

            UpdateButtons();

            if (m_bFirstTimeOpen)
            {
                ActivateFirstTimeScroll();
            }

            // Clears the new-weapon flag, since the player has now opened the store.
            cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_WEAPON_TO_SEE, false);

            // From here on, GrabWeapons and this method reuse the offsets and names instead of
            // rebuilding them.
            m_bWeaponsSetUp = true;
        }

        base.OnEnable();
    }

    /// <summary>
    /// Sets the layer depth-first on the object and all of its descendants.
    /// </summary>
    private void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        Transform transform = go.transform;
        for (int counter = 0; counter < transform.childCount; counter++)
        {
            SetLayerRecursively(transform.GetChild(counter).gameObject, layer);
        }
    }

    /// <summary>
    /// Offsets are built only on the first call, but every call reparents and re-poses the models,
    /// so they are back in the row each time the screen opens.
    /// </summary>
    public void GrabWeapons()
    {
        if (m_bWeaponsSetUp == false)
        {
            m_WeaponOffsets = new GameObject[m_nNumberOfWeapons];
            for (int counter = 0; counter < m_nNumberOfWeapons; counter++)
            {
                m_WeaponOffsets[counter] = new GameObject("WeaponStoreOffset" + counter);
                m_WeaponOffsets[counter].transform.SetParent(m_WeaponsHolder.transform, false);
                m_WeaponOffsets[counter].layer = (int)cPhysicsManager.eCollisionLayers.UI;
            }
        }

        for (int counter = 0; counter < m_nNumberOfWeapons; counter++)
        {
            m_WeaponInstances[counter] = m_WeaponManager.m_PurchasableWeapons[counter].m_WeaponInstance;

            // Offset i sits i spacings to the right, for example index 2 with spacing 280 is at x
            // 560, which matches the -i * spacing centring used everywhere else.
            m_WeaponOffsets[counter].transform.localPosition = new Vector3(m_fWeaponSpacing * counter, 0.0f, 0.0f);
            m_WeaponOffsets[counter].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_WeaponOffsets[counter].transform.localEulerAngles = m_OffsetRotation;


            // Passing false keeps the local values, so the pose lines that follow are applied
            // relative to the offset.
            m_WeaponInstances[counter].transform.SetParent(m_WeaponOffsets[counter].transform, false);
            m_WeaponInstances[counter].transform.localPosition = m_WeaponPos;
            m_WeaponInstances[counter].transform.localEulerAngles = m_WeaponRot;
            m_WeaponInstances[counter].transform.localScale = new Vector3(m_WeaponMinScale, m_WeaponMinScale, m_WeaponMinScale);

            // Puts the whole model hierarchy on the same UI layer as its offset.
            SetLayerRecursively(m_WeaponInstances[counter], (int)cPhysicsManager.eCollisionLayers.UI);
        }
    }

    public void ResetInput()
    {
        m_bPressed = false;
    }

    /// <summary>
    /// Changes the shown weapon and limits the active models to the two on each side of it; setting
    /// the same index again does nothing.
    /// </summary>
    private void SetCurrentWeapon(int id)
    {
        if (m_CurrentWeapon == id)
        {
            return;
        }

        if (m_CurrentWeapon > -1 && m_fSoundDelay < 0.0f)
        {
            m_fSoundDelay = 0.05f;
        }

        m_CurrentWeapon = id;

        // The null check allows calls before GrabWeapons has filled the instance array.
        for (int counter = 0; counter < m_nNumberOfWeapons; counter++)
        {
            if (m_WeaponInstances[counter] != null)
            {
                bool bShouldBeActive = (counter > (m_CurrentWeapon - 3)) && (counter < (m_CurrentWeapon + 3));
                if (m_WeaponInstances[counter].activeInHierarchy != bShouldBeActive)
                {

                    m_WeaponInstances[counter].SetActive(bShouldBeActive);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the buttons for m_CurrentWeapon in three cases: index above 0 is decided by its
    /// purchase timer, index 0 by whether a starter is set, and a negative index shows Buy. It then
    /// sets the name, price, equipped text and arrows. It needs m_CurrentWeapon to be a valid index
    /// by the name lookup.
    /// </summary>
    private void UpdateButtons()
    {
        int starterWeapon = m_WeaponManager.GetStarterWeaponPurchaseIndex();
        if (m_CurrentWeapon > 0)
        {
            // The timer compares seconds since the manager's epoch with the stored expiry; while
            // now is before the expiry, the weapon is still owned.
            TimeSpan diff = DateTime.UtcNow - m_WeaponManager.m_TimersEpoch;
            long unixTime = ((long)diff.TotalSeconds);
            long timeout = cSaveDataComponent_Player.GetInstance().GetSaveData().GetWeaponTimer(m_CurrentWeapon);
            if (unixTime < timeout)
            {
                int seconds = (int)(timeout - unixTime);
                // Formats the remaining seconds as HH:MM:SS, for example 3725 gives 01, 02 and 05,
                // so 01:02:05. Hours are not wrapped, so 100 or more hours prints three digits.
                if (m_CurrentWeaponTimerTime != seconds)
                {
                    m_WeaponTimerString.Clear();
                    int hours = seconds / 3600;
                    if (hours < 10)
                    {
                        m_WeaponTimerString.Append("0");
                    }
                    m_WeaponTimerString.Append(hours);
                    m_WeaponTimerString.Append(":");

                    int minutes = (seconds / 60) % 60;
                    if (minutes < 10)
                    {
                        m_WeaponTimerString.Append("0");
                    }
                    m_WeaponTimerString.Append(minutes);
                    m_WeaponTimerString.Append(":");

                    int secondsRemainder = seconds % 60;
                    if (secondsRemainder < 10)
                    {
                        m_WeaponTimerString.Append("0");
                    }
                    m_WeaponTimerString.Append(secondsRemainder);

                    m_WeaponTimer.SetText(m_WeaponTimerString.string_base);
                    m_CurrentWeaponTimerTime = seconds;
                }

                // A running timer shows Play only if this weapon is the equipped starter;
                // otherwise Buy (used to equip) appears unless the popup is pending.
                if (starterWeapon == m_CurrentWeapon)
                {
                    if (m_BuyButton.activeInHierarchy)
                    {
                        m_BuyButton.SetActive(false);
                    }

                    if (!m_PlayButton.activeInHierarchy)
                    {
                        m_PlayButton.SetActive(true);
                    }
                }
                else
                {
                    if (!m_BuyButton.activeInHierarchy)
                    {
                        // Only turned on from off, and only when no popup is pending, so an open
                        // popup keeps it hidden.
                        m_BuyButton.SetActive(!m_bWaitingForPopup);
                    }

                    if (m_PlayButton.activeInHierarchy)
                    {
                        m_PlayButton.SetActive(false);
                    }

                }

                if (!m_WeaponTimer.gameObject.activeInHierarchy)
                {
                    m_WeaponTimer.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!m_BuyButton.activeInHierarchy)
                {
                    m_BuyButton.SetActive(!m_bWaitingForPopup);
                }

                if (m_PlayButton.activeInHierarchy)
                {
                    m_PlayButton.SetActive(false);
                }

                if (m_WeaponTimer.gameObject.activeInHierarchy)
                {
                    m_WeaponTimer.gameObject.SetActive(false);
                }
            }

        }
        else if (m_CurrentWeapon == 0)
        {
            // With no starter set, weapon 0 counts as equipped by default, so Play is shown for
            // it.
            if (starterWeapon == -1)
            {
                if (m_BuyButton.activeInHierarchy)
                {
                    m_BuyButton.SetActive(false);
                }

                if (!m_PlayButton.activeInHierarchy)
                {
                    m_PlayButton.SetActive(true);
                }
            }
            else
            {
                if (!m_BuyButton.activeInHierarchy)
                {
                    m_BuyButton.SetActive(true);
                }

                if (m_PlayButton.activeInHierarchy)
                {
                    m_PlayButton.SetActive(false);
                }
            }

            if (m_WeaponTimer.gameObject.activeInHierarchy)
            {
                m_WeaponTimer.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!m_BuyButton.activeInHierarchy)
            {
                m_BuyButton.SetActive(!m_bWaitingForPopup);
            }

            if (m_PlayButton.activeInHierarchy)
            {
                m_PlayButton.SetActive(false);
            }

            if (m_WeaponTimer.gameObject.activeInHierarchy)
            {
                m_WeaponTimer.gameObject.SetActive(false);
            }
        }

        
        // Shows equipped for the starter, or for weapon 0 when there is no starter.
        if (m_EquippedText != null)
        {
            m_EquippedText.SetActive((starterWeapon == m_CurrentWeapon) || ((starterWeapon == -1) && (m_CurrentWeapon == 0)));
        }

        m_WeaponName.SetText(m_WeaponNames[m_CurrentWeapon]);

        int weapons = cSaveDataComponent_Player.GetInstance().GetSaveData().GetFreeWeapons(m_CurrentWeapon);
        // Free means a free-weapon count, a price of 0, or a visible timer; the timer visibility
        // was decided above, so that block must run first.
        bool bWeaponFree = (weapons > 0) || (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 0) || m_WeaponTimer.gameObject.activeInHierarchy;
        if (bWeaponFree)
        {
            m_EquipText.SetActive(true);
            m_CoinLayout.SetActive(false);
            m_MoneyPrice.gameObject.SetActive(false);
        }
        else
        {
            m_EquipText.SetActive(false);
            m_CoinLayout.SetActive(true);
            m_WeaponPriceString.Clear();
            m_MoneyPrice.gameObject.SetActive(true);

            // Prices 200, 250 and 300 hide the coin layout and show a separate number in the money
            // text instead (1, 3 or 6), matching the external payment branches in BuyWeapon. Any
            // other price is shown as a coin amount.
            if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 200)
            {
                m_CoinLayout.gameObject.SetActive(false);
                m_WeaponPriceString.Append(1);
                m_MoneyPrice.SetText(m_WeaponPriceString.string_base);
            }
            else if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 250)
            {
                m_CoinLayout.gameObject.SetActive(false);
                m_WeaponPriceString.Append(3);
                m_MoneyPrice.SetText(m_WeaponPriceString.string_base);
            }
            else if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 300)
            {
                m_CoinLayout.gameObject.SetActive(false);
                m_WeaponPriceString.Append(6);
                m_MoneyPrice.SetText(m_WeaponPriceString.string_base);
            }
            else
            {
                m_MoneyPrice.gameObject.SetActive(false);
                m_WeaponPriceString.Append(m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice);
                m_WeaponPrice.SetText(m_WeaponPriceString.string_base);
            }
        }

        m_UpdatedButtonIndex = m_CurrentWeapon;
        // The left arrow hides on the first weapon and the right arrow on the last.
        if (m_ArrowLeft != null)
        {
            m_ArrowLeft.SetActive((m_CurrentWeapon > 0));
        }

        if (m_ArrowRight != null)
        {
            m_ArrowRight.SetActive((m_CurrentWeapon < (m_nNumberOfWeapons - 1)));
        }
    }

    /// <summary>
    /// Counts only free-weapon uses; unlike UpdateButtons, it ignores a price of 0 and a running
    /// timer.
    /// </summary>
    public bool IsWeaponFree()
    {
        int weapons = cSaveDataComponent_Player.GetInstance().GetSaveData().GetFreeWeapons(m_CurrentWeapon);
        bool bWeaponFree = weapons > 0;

        return bWeaponFree;
    }

    /// <summary>
    /// Completes an external payment: it sets the weapon's expiry to now plus
    /// m_WeaponPurchaseDuration minutes (for example 120 gives +7200 s), equips it and consumes a
    /// free use, plays the sounds and saves.
    /// </summary>
    public void SDKPaySuccess()
    {
        // When called from Awake before any weapon is shown, the pending good id is used as the
        // weapon index.
        if (m_CurrentWeapon == -1 && cMasterManager.HavePaySuccessGoodId != -1)
        {
            m_CurrentWeapon = cMasterManager.HavePaySuccessGoodId;
        }

        TimeSpan diff = DateTime.UtcNow - m_WeaponManager.m_TimersEpoch;
        long unixTime = ((long)diff.TotalSeconds) + (cMasterManager.GetInstance().m_TweakablesManager.m_WeaponPurchaseDuration * 60);
        cSaveDataComponent_Player.GetInstance().GetSaveData().SetWeaponTimer(m_CurrentWeapon, unixTime);
        PlayerPrefs.SetInt("CurrentWeaponIndex", m_CurrentWeapon);
        cSaveDataComponent_Player.GetInstance().GetSaveData().TakeFreeWeapon(m_CurrentWeapon);

        cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.PURCHASE_SOUND, null, true, -1, 1.0f);
        cMasterManager.GetInstance().m_VOManager.PlayLlamaVO(cVOManager.eLlamaVOType.WEAPON_EQUIP, 0.5f);

        ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();

        // In the pending case both values go back to -1 without a UI refresh, since OnEnable will
        // set up the buttons later; otherwise the buttons refresh at once.
        if (cMasterManager.HavePaySuccessGoodId != -1)
        {
            m_CurrentWeapon = -1;
            cMasterManager.HavePaySuccessGoodId = -1;
        }
        else
        {
            m_UpdatedButtonIndex = -1;
            UpdateButtons();
        }
    }

    /// <summary>
    /// Acts on the shown weapon in order. A running timer means equip only, with no new timer or
    /// charge. Prices 200, 250 and 300 launch an external payment whose grant comes back through
    /// SDKPaySuccess. Any other price buys with coins or a free use, or opens the out-of-coin
    /// popup.
    /// </summary>
    public void BuyWeapon()
    {
        if (m_bWaitingForPopup == true)
        {
            return;
        }

        int currency = cSaveDataComponent_Player.GetInstance().GetCurrency(true);
        int weapons = cSaveDataComponent_Player.GetInstance().GetSaveData().GetFreeWeapons(m_CurrentWeapon);
        // Read before any branch changes save data, so analytics reports whether a free use was
        // available at the moment of the press.
        bool bWeaponFree = weapons > 0;

        if (m_WeaponTimer.gameObject.activeInHierarchy)
        {
            PlayerPrefs.SetInt("CurrentWeaponIndex", m_CurrentWeapon);
            cSaveDataComponent_Player.GetInstance().GetSaveData().TakeFreeWeapon(m_CurrentWeapon);

            cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.PURCHASE_SOUND, null, true, -1, 1.0f);
            cMasterManager.GetInstance().m_VOManager.PlayLlamaVO(cVOManager.eLlamaVOType.WEAPON_EQUIP, 0.5f);

            ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();

            m_UpdatedButtonIndex = -1;
            UpdateButtons();
            cAnalyticsManager.GetInstance().TrackWeaponPurchase(m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_WeaponType, bWeaponFree);
        }
        else if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 200)
        {
            // This payment timestamp counts seconds from 1970, not from m_TimersEpoch like the
            // weapon timers.
            TimeSpan diff = DateTime.UtcNow - new DateTime(1970, 1, 1);
            string timestamp = Convert.ToInt64(diff.TotalSeconds).ToString();

            // The weapon index is passed as the goods id, and it comes back as
            // HavePaySuccessGoodId.
            SDKManager.PayLanuch(m_CurrentWeapon.ToString(), 100, timestamp, m_WeaponNames[m_CurrentWeapon] + "(120分钟有效期)");
        }
        else if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 250)
        {
            TimeSpan diff = DateTime.UtcNow - new DateTime(1970, 1, 1);
            string timestamp = Convert.ToInt64(diff.TotalSeconds).ToString();

            SDKManager.PayLanuch(m_CurrentWeapon.ToString(), 300, timestamp, m_WeaponNames[m_CurrentWeapon] + "(120分钟有效期)");
        }
        else if (m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice == 300)
        {
            TimeSpan diff = DateTime.UtcNow - new DateTime(1970, 1, 1);
            string timestamp = Convert.ToInt64(diff.TotalSeconds).ToString();

            SDKManager.PayLanuch(m_CurrentWeapon.ToString(), 600, timestamp, m_WeaponNames[m_CurrentWeapon] + "(120分钟有效期)");
        }
        else
        {
            // A free use wins even when coins fall short; in that case no coins are taken.
            if ((currency >= m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice) || bWeaponFree)
            {
                TimeSpan diff = DateTime.UtcNow - m_WeaponManager.m_TimersEpoch;
                long unixTime = ((long)diff.TotalSeconds) + (cMasterManager.GetInstance().m_TweakablesManager.m_WeaponPurchaseDuration * 60);
                cSaveDataComponent_Player.GetInstance().GetSaveData().SetWeaponTimer(m_CurrentWeapon, unixTime);
                PlayerPrefs.SetInt("CurrentWeaponIndex", m_CurrentWeapon);
                if (bWeaponFree)
                {
                    cSaveDataComponent_Player.GetInstance().GetSaveData().TakeFreeWeapon(m_CurrentWeapon);

                    cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.POSITIVE_BUTTON_PRESS, null, true, -1, 1.0f);
                }
                else
                {
                    cSaveDataComponent_Player.GetInstance().AddCurrency(-m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_PurchasePrice, false);

                    cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.PURCHASE_SOUND, null, true, -1, 1.0f);
                }
                cMasterManager.GetInstance().m_VOManager.PlayLlamaVO(cVOManager.eLlamaVOType.WEAPON_EQUIP, 0.5f);

                ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();

                m_UpdatedButtonIndex = -1;
                UpdateButtons();
                cAnalyticsManager.GetInstance().TrackWeaponPurchase(m_WeaponManager.m_PurchasableWeapons[m_CurrentWeapon].m_WeaponType, bWeaponFree);
            }
            else
            {
                // The popup blocks buying and input, and hides Back, until Update sees the popup
                // close.
                cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.POPUP_OUTOFCOIN_SCREEN);
                m_bWaitingForPopup = true;
                m_BackButton.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // When the popup closes, Update refreshes the buttons so Buy can reappear, and restores
        // Back.
        if (m_bWaitingForPopup == true)
        {
            if (!cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.POPUP_OUTOFCOIN_SCREEN))
            {
                m_bWaitingForPopup = false;
                UpdateButtons();
                m_BackButton.SetActive(true);
            }
        }
        else if (!cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.POPUP_REPLACE_WEAPON_SCREEN))
        {
            ProcessInput();
        }

        if (m_fSoundDelay >= 0.0f)
        {
            m_fSoundDelay -= Time.deltaTime;
        }

        switch (m_State)
        {
            case eState.DRAG:
                // The drag is clamped from one spacing before weapon 0 to one spacing past the
                // last weapon. For example, 5 weapons with spacing 280 allow -1400 to 280, with
                // the last weapon centred at -1120.
                float fOffset = Mathf.Clamp(m_fCurrentOffset + m_fDragOffset, -m_fWeaponSpacing * m_nNumberOfWeapons, m_fWeaponSpacing);
                m_WeaponsHolder.transform.localPosition = new Vector3(fOffset, 120.0f, 0.0f);
                SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-(m_fCurrentOffset + m_fDragOffset) / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                UpdateButtons();

                m_fInputDownTimer += Time.deltaTime;
                break;
            case eState.SNAP_TO_POSITION:
                // Four times real time makes the snap last 0.25 s; Min caps the timer at exactly
                // 1, so the equality test ends the snap.
                m_fScrollTimer = Mathf.Min(1.0f, m_fScrollTimer + (Time.deltaTime * 4.0f));
                Vector3 snapOffset = m_ScrollStartPosition;
                snapOffset.x += (m_ScrollEndPosition.x - m_ScrollStartPosition.x) * m_SnapCurve.Evaluate(m_fScrollTimer);
                m_WeaponsHolder.transform.localPosition = snapOffset;
                m_fCurrentOffset = m_WeaponsHolder.transform.localPosition.x;

                if (m_fScrollTimer == 1.0f)
                {
                    m_State = eState.IDLE;
                }
                break;
            case eState.SCROLL:
                {
                    // The ref rate starts at 0 each frame, so after SmoothDamp it holds only this
                    // frame's rate, which is what the snap threshold below tests.
                    float fVelocityRef = 0.0f;
                    m_fVelocity = Mathf.SmoothDamp(m_fVelocity, 0.0f, ref fVelocityRef, m_fVelocityDampTime * Time.deltaTime);
                    m_ScrollStartPosition.x -= m_fVelocity;
                    m_WeaponsHolder.transform.localPosition = m_ScrollStartPosition;
                    m_fCurrentOffset = m_WeaponsHolder.transform.localPosition.x;
                    SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-m_fCurrentOffset / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                    UpdateButtons();

                    // Once the fling has stopped, it snaps back if the holder is outside the row's
                    // ends; otherwise it rests where it stopped.
                    if (Mathf.Approximately(m_fVelocity, 0.0f))
                    {
                        if (m_fCurrentOffset > 0.0f || m_fCurrentOffset < -((m_nNumberOfWeapons - 1) * m_fWeaponSpacing))
                        {
                            ActivateSnap();
                        }
                        else
                        {
                            m_State = eState.IDLE;
                        }
                    }
                    else
                    {
                        // More than one spacing beyond either end snaps at once. Between an end
                        // and that limit, extra damping runs until the speed is under 0.5.
                        if (m_fCurrentOffset > m_fWeaponSpacing || m_fCurrentOffset < -m_nNumberOfWeapons * m_fWeaponSpacing)
                        {
                            ActivateSnap();
                        }
                        else if (m_fCurrentOffset > 0.0f || m_fCurrentOffset < -((m_nNumberOfWeapons - 1) * m_fWeaponSpacing))
                        {
                            m_fVelocity = Mathf.SmoothDamp(m_fVelocity, 0.0f, ref fVelocityRef, m_fVelocityDampTimeEdge * Time.deltaTime);
                            if (Mathf.Abs(m_fVelocity) < 0.5f)
                            {
                                ActivateSnap();
                            }
                        }
                        else if (Mathf.Abs(fVelocityRef) < m_fStartScrollSnapBelowVelocity)
                        {
                            m_ScrollStartPosition = m_WeaponsHolder.transform.localPosition;
                            SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-m_fCurrentOffset / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                            if (fVelocityRef < 0.0f)
                            {
                                SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-m_fCurrentOffset / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                            }
                            UpdateButtons();
                            m_fVelocity = m_fStartScrollSnapBelowVelocity;
                            m_ScrollEndPosition.x = -m_CurrentWeapon * m_fWeaponSpacing;
                            m_fScrollSnapMaxDistance = m_ScrollEndPosition.x - m_ScrollStartPosition.x;
                            m_fScrollSnapMaxTimer = Mathf.Abs(m_fScrollSnapMaxDistance / m_fVelocity);
                            m_fScrollTimer = 0.0f;
                            m_State = eState.SCROLL_SNAP;
                        }
                    }
                }
                break;

            case eState.SCROLL_SNAP:
                // Min caps the timer at m_fScrollSnapMaxTimer so the exact equality below ends the
                // state.
                m_fScrollTimer = Mathf.Min(m_fScrollTimer + Time.deltaTime, m_fScrollSnapMaxTimer);
                Vector3 snapOffset2 = m_ScrollStartPosition;
                snapOffset2.x += m_fScrollSnapMaxDistance * m_ScrollSnapCurve.Evaluate(m_fScrollTimer / m_fScrollSnapMaxTimer);
                m_WeaponsHolder.transform.localPosition = snapOffset2;
                m_fCurrentOffset = snapOffset2.x;
                SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-m_fCurrentOffset / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                UpdateButtons();

                if (m_fScrollTimer == m_fScrollSnapMaxTimer)
                {
                    m_State = eState.IDLE;
                }
                break;

            case eState.FIRST_TIME_SCROLL:
                // The first-time scroll runs for 2.5 s along its own curve, then records in
                // PlayerPrefs that the screen has been opened.
                m_fScrollTimer = Mathf.Min(m_fScrollTimer + Time.deltaTime, m_fScrollSnapMaxTimer);
                Vector3 snapOffset3 = m_ScrollStartPosition;
                snapOffset3.x += m_fScrollSnapMaxDistance * m_FirstTimeScrollSnapCurve.Evaluate(m_fScrollTimer / m_fScrollSnapMaxTimer);
                m_WeaponsHolder.transform.localPosition = snapOffset3;
                m_fCurrentOffset = snapOffset3.x;
                SetCurrentWeapon(Mathf.Clamp(Mathf.RoundToInt(-m_fCurrentOffset / m_fWeaponSpacing), 0, m_nNumberOfWeapons - 1));
                UpdateButtons();

                if (m_fScrollTimer == m_fScrollSnapMaxTimer)
                {
                    PlayerPrefs.SetInt("OpenedWeaponStoreScreen", 1);
                    PlayerPrefs.Save();
                    m_bFirstTimeOpen = false;
                    m_State = eState.IDLE;
                }
                break;
        }

        // Scales every model by its screen-space distance from the centre, as a fraction of half
        // the width. For example, width 1000 with a model at x 600 gives 0.2. With a percentage of
        // 0.4 that gives f 0.5, SmoothStep keeps 0.5, and scales 100 to 150 give 125.
        Camera camera = cMasterManager.GetInstance().m_UIManager.m_UICamera;
        int screenWidth = Screen.width;
        for (int counter = 0; counter < m_nNumberOfWeapons; counter++)
        {
            float weaponPos = camera.WorldToScreenPoint(m_WeaponInstances[counter].transform.position).x;
            float xOff = Mathf.Abs(weaponPos - screenWidth / 2.0f);
            xOff /= screenWidth / 2.0f;
            if (xOff >= m_WeaponScalePercentage)
            {
                m_WeaponInstances[counter].transform.localScale = Vector3.one * m_WeaponMinScale;
            }
            else
            {
                float f = 1.0f - (xOff / m_WeaponScalePercentage);
                f = Mathf.SmoothStep(0.0f, 1.0f, f);
                float scale = m_WeaponMinScale + (m_WeaponMaxScale - m_WeaponMinScale) * f;

                m_WeaponInstances[counter].transform.localScale = Vector3.one * scale;
            }
        }

        // While a countdown is showing, the buttons refresh every frame so the timer text ticks
        // even when the carousel is idle.
        if (m_WeaponTimer.isActiveAndEnabled)
        {
            UpdateButtons();
        }
    }

    /// <summary>
    /// Zeroes every sample but leaves the write index alone; ProcessInput resets that index itself
    /// at press start.
    /// </summary>
    private void ClearAccumulatedData()
    {
        int nLength = m_fAccumulatedOffset.Length;
        for (int counter = 0; counter < nLength; counter++)
        {
            m_fAccumulatedOffset[counter] = 0.0f;
            m_fAccumulatedTime[counter] = 0.0f;
        }
    }

    /// <summary>
    /// Writes one sample and wraps the write index after five, overwriting the oldest.
    /// </summary>
    private void AddAccumulatedData(float fTime, float fOffset)
    {
        m_fAccumulatedOffset[m_nAccumulatedIndex] = fOffset / Screen.width;
        m_fAccumulatedTime[m_nAccumulatedIndex] = fTime;

        m_nAccumulatedIndex++;
        if (m_nAccumulatedIndex >= m_nAccumulatedMaxIndex)
        {
            m_nAccumulatedIndex = 0;
        }
    }

    /// <summary>
    /// Average speed of the buffered samples: the summed deltas divided by the summed times. For
    /// example, five deltas of 0.01 over 0.016 s each give 0.05 / 0.08 = 0.625. With no samples
    /// since clearing, both sums are 0 and float division gives NaN, so the release tests that
    /// compare its size all fail.
    /// </summary>
    private float GetAccumulatedAverage()
    {
        float fTime = 0.0f;
        float fOffset = 0.0f;

        int nLength = m_fAccumulatedOffset.Length;
        for (int counter = 0; counter < nLength; counter++)
        {
            fOffset += m_fAccumulatedOffset[counter];
            fTime += m_fAccumulatedTime[counter];
        }

        return fOffset / fTime;
    }

    /// <summary>
    /// Starts a quarter-second snap from the holder's current position to the current weapon, so
    /// callers must choose m_CurrentWeapon first. Only x is animated, so the holder keeps its y.
    /// </summary>
    private void ActivateSnap()
    {
        m_State = eState.SNAP_TO_POSITION;
        m_ScrollStartPosition = m_WeaponsHolder.transform.localPosition;
        m_ScrollEndPosition = new Vector3(-m_CurrentWeapon * m_fWeaponSpacing, 0.0f, 0.0f);
        m_fScrollTimer = 0.0f;
    }

    /// <summary>
    /// The target is the opening selection, and the fixed 2.5 s duration replaces any earlier
    /// scroll-snap timing.
    /// </summary>
    private void ActivateFirstTimeScroll()
    {
        m_State = eState.FIRST_TIME_SCROLL;
        m_ScrollStartPosition = m_WeaponsHolder.transform.localPosition;
        m_ScrollEndPosition = new Vector3(-m_SelectedWeapon * m_fWeaponSpacing, 0.0f, 0.0f);
        m_fScrollSnapMaxDistance = m_ScrollEndPosition.x - m_ScrollStartPosition.x;

        m_fScrollTimer = 0.0f;
        m_fScrollSnapMaxTimer = 2.5f;
    }

    /// <summary>
    /// The arrow buttons step one weapon and snap. Clearing m_bPressed makes any touch still held
    /// start a fresh drag; presses at either end do nothing.
    /// </summary>
    public void ButtonPressed(cButton.eButton pressedButton)
    {
        if (pressedButton == cButton.eButton.WEAPON_STORE_LEFT)
        {
            if (m_CurrentWeapon > 0)
            {
                m_bPressed = false;
                SetCurrentWeapon(m_CurrentWeapon - 1);
                UpdateButtons();
                ActivateSnap();
            }
        }
        else if (pressedButton == cButton.eButton.WEAPON_STORE_RIGHT)
        {
            if (m_CurrentWeapon < (m_nNumberOfWeapons - 1))
            {
                m_bPressed = false;
                SetCurrentWeapon(m_CurrentWeapon + 1);
                UpdateButtons();
                ActivateSnap();
            }
        }
    }

    /// <summary>
    /// Reads the first touch only. A press inside the carousel's vertical band drags the row. On
    /// release, a fast fling scrolls, a quick or still press picks the tapped weapon, and a slow
    /// drag steps at least one weapon, each ending in a snap.
    /// </summary>
    private void ProcessInput()
    {

        if (cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN))
        {
            return;
        }

        Camera cam = cMasterManager.GetInstance().m_UIManager.m_UICamera;
        // The band limits use orthographicSize as the half height, giving a touchable band from
        // -0.5 to 0.6 of it relative to the camera.
        float halfHeight = cam.orthographicSize;
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
        {
            Ray ray = cam.ScreenPointToRay(touch.position);
            ray.origin = ray.origin - cam.transform.position;

            Vector3 pos = ray.origin;

            if (pos.y > -halfHeight * 0.5f && pos.y < halfHeight * 0.6f)
            {
                // On a new press, the sample buffer and its index are reset and the drag is
                // anchored; later frames add one velocity sample each.
                if (!m_bPressed)
                {
                    m_nAccumulatedIndex = 0;
                    ClearAccumulatedData();

                    m_DragStartPosition = pos;
                    m_bPressed = true;
                }
                else
                {
                    AddAccumulatedData(Time.deltaTime, pos.x - m_DragEndPosition.x);
                }

                // Entering DRAG from another state records the starting weapon and restarts the
                // press timer, so a held drag keeps its first values.
                if (m_State != eState.DRAG)
                {
                    m_nWeaponOnDragStart = m_CurrentWeapon;
                    m_fInputDownTimer = 0.0f;
                }
                m_State = eState.DRAG;
                float fPreviousDragOffset = m_fDragOffset;
                m_DragEndPosition = pos;
                m_fDragOffset = (m_DragEndPosition.x - m_DragStartPosition.x) * 150.0f;

                // When the drag offset shrinks, the finger has reversed. The drag re-anchors at
                // this point, rebases on the holder's current x and clears the samples, so the
                // release speed reflects only the new direction.
                if (Mathf.Abs(m_fDragOffset) < Mathf.Abs(fPreviousDragOffset))
                {
                    ClearAccumulatedData();

                    m_DragStartPosition = m_DragEndPosition;
                    m_fDragOffset = 0.0f;
                    m_fCurrentOffset = m_WeaponsHolder.transform.localPosition.x;
                }
            }
        }
        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            if (m_bPressed)
            {
                m_bPressed = false;
                // Turns the average into a holder speed; a drag toward the left gives positive
                // velocity, which SCROLL subtracts from x. For example, 0.625 gives -287.5, then ×
                // 10 = -2875.
                m_fVelocity = -GetAccumulatedAverage() * 460.0f;
                if (Mathf.Abs(m_fVelocity) > 5.0f)
                {
                    m_fVelocity *= m_fVelocityModifier;
                    m_ScrollStartPosition = m_WeaponsHolder.transform.localPosition;
                    // A fling released past either end of the row snaps back instead of scrolling.
                    if (m_ScrollStartPosition.x > 0.0f || (m_ScrollStartPosition.x < -(m_fWeaponSpacing * (m_nNumberOfWeapons - 1))))
                    {
                        ActivateSnap();
                    }
                    else
                    {
                        m_State = eState.SCROLL;
                        m_ScrollStartPosition = m_WeaponsHolder.transform.localPosition;
                    }
                }
                else if (m_fInputDownTimer < 0.15f || ((Mathf.Abs(m_fVelocity) < 0.05f) && (Mathf.Abs(m_fDragOffset) < 0.03f)))
                {
                    Ray ray = cMasterManager.GetInstance().m_UIManager.m_UICamera.ScreenPointToRay(Input.mousePosition);

                    Vector3 pos = ray.origin - cam.transform.position;

                    if (pos.y > -halfHeight * 0.5f && pos.y < halfHeight * 0.6f)
                    {
                        float distance = 10000000.0f;
                        int nearest = -1;
                        // Checks only the current weapon and its neighbours. The squared cross
                        // product of the ray direction with the vector to each offset ranks how
                        // far that offset is from the ray, and the smallest wins.
                        for (int counter = m_CurrentWeapon - 1; counter <= m_CurrentWeapon + 1; counter++)
                        {
                            if (counter < 0 || counter >= m_nNumberOfWeapons)
                            {
                                continue;
                            }

                            float cross = Vector3.Cross(ray.direction, m_WeaponOffsets[counter].transform.position - ray.origin).sqrMagnitude;
                            if (cross < distance)
                            {
                                distance = cross;
                                nearest = counter;
                            }
                        }

                        if (nearest != -1)
                        {
                            SetCurrentWeapon(nearest);
                            UpdateButtons();
                        }
                        else
                        {
                            // If no candidate is found, it returns without snapping and leaves the
                            // holder as it is.
                            return;
                        }
                    }
                    else
                    {
                        ActivateSnap();
                        return;
                    }

                    ActivateSnap();
                }
                else
                {
                    // A slow drag that never rounded to another weapon still moves one step toward
                    // the drag. For example, weapon 2 with spacing 280 and the holder at -600
                    // gives Sign(-560 + 600) = +1, so weapon 3. Mathf.Sign returns 1 for 0.
                    if (m_CurrentWeapon == m_nWeaponOnDragStart)
                    {
                        int nOffsetDirection = (int)Mathf.Sign(-(m_CurrentWeapon * m_fWeaponSpacing) - m_WeaponsHolder.transform.localPosition.x);
                        int nNewWeapon = Mathf.Clamp(m_CurrentWeapon + nOffsetDirection, 0, m_nNumberOfWeapons - 1);
                        SetCurrentWeapon(nNewWeapon);
                        UpdateButtons();
                    }

                    ActivateSnap();
                }
            }
        }
    }
}
