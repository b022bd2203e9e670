/*
 * Runs the results screen shown when it is enabled. OnEnable reads saved pod progress and the
 * pending pod score, works out a pod cost that grows with each pod collected, and then either sets
 * up a timed count-up or shows the final score and bar at once. Update advances that count-up each
 * frame, runs it faster while the screen is touched, widens the progress bar, and starts the
 * LLAMA_POD game state once the bar is full. The screen also borrows the equipped character until
 * RelinquishCharacter hands it back, shows whether a gacha is affordable, and redraws the
 * free-gift countdown. AllowInput returns false while the count-up runs.
 */
using UnityEngine;
using UnityEngine.UI;
using ElneRex;
using System;
using I2.Loc;
using ElneRex.SaveData;


public class cResultsScreen : cScreenInitialiser
{
    /// <summary>
    /// The progress fraction, clamped to 0..1, is multiplied by this width to set the bar's
    /// sizeDelta.x.
    /// </summary>
    public float        m_LlamaPodMaxWidth      = 1530f;
    /// <summary>
    /// Count-up speed multipliers used only while a touch is held. m_PodPressSpeedMul applies when
    /// the pod will be completed, and m_NoPodPressSpeedMul applies otherwise.
    /// </summary>
    public float        m_NoPodPressSpeedMul    = 10f;
    public float        m_PodPressSpeedMul      = 1.5f;
    public RectTransform    m_LlamaPodProgressBar;
    public TMPro.TextMeshProUGUI        m_ScoreText;
    
    cSpeedString            m_FreeGiftTimerString   = new cSpeedString(16);
    /// <summary>
    /// Starts at -1, so the first positive reading always differs from it and the text is built on
    /// first use.
    /// </summary>
    int                     m_FreeGiftSecs          = -1;

    public GameObject       m_FreeGiftButton;
    public TMPro.TextMeshProUGUI          m_FreeGiftText;

    public GameObject       m_GachaButton;
    public GameObject       m_NoGachaButton;
    public TMPro.TextMeshProUGUI          m_GachaText;
    public GameObject       m_LlamaHolder;
    /// <summary>
    /// Set in OnEnable and used by RelinquishCharacter, so RelinquishCharacter relies on OnEnable
    /// having run first.
    /// </summary>
    GameObject              m_HijackedLlama;
    public GameObject       m_AchievementNotification;

    public GameObject       m_PlayButton;

    bool                    m_UpdatingLlamaPod              = false;
    int                     m_LlamaPodProgressStart         = 0;
    /// <summary>
    /// m_LlamaPodCountTime is the total count-up length in seconds. m_LlamaPodCountTimer is the
    /// elapsed time, scaled by the touch multiplier.
    /// </summary>
    float                   m_LlamaPodCountTime             = 0f;
    float                   m_LlamaPodCountTimer            = 0f;
    int                     m_CurrentLlamaPodCost           = 0;
    float                   m_LlamaPodSpeedMul              = 1f;
    /// <summary>
    /// True when the start progress plus the pending score reaches the cost. It picks the touch
    /// multiplier and stops Update from re-showing the play button.
    /// </summary>
    bool                    m_WillCompleteLlamaPod          = false;

    /// <summary>
    /// Set by other code before the screen is enabled. m_PlayerScore drives the score text and the
    /// count-up length, and m_PlayerScoreUnranked drives the pod progress.
    /// </summary>
    [HideInInspector]
    public int              m_PlayerScore                   = 0;
    [HideInInspector]
    public int              m_PlayerScoreUnranked           = 0;


    void        Awake()
    {
        cMasterManager.GetInstance().m_UIManager.m_ResultsScreen = this;
    }

    /// <summary>
    /// Sets the layer on the object and then on every descendant, depth first, because setting a
    /// layer on a parent does not change its children.
    /// </summary>
    void        SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayerRecursively(t.GetChild(i).gameObject, layer);
        }
    }

    public override void OnEnable()
    {
        // m_bInitialised only turns true in base.OnEnable at the end of the first enable, so the
        // first enable skips all of this setup.
        if(m_bInitialised == true)
        {
            //  Timer
            TickFreeGiftTimer();

            //  Score & Stuffs
            cSaveDataComponent_Player.cSaveDataPlayer playerData    = cSaveDataComponent_Player.GetInstance().GetSaveData();
            cTweakablesManager  tweakablesMan   = cMasterManager.GetInstance().m_TweakablesManager;

            //  Better to do nothing than crash
            if(cMasterManager.GetInstance().m_GameManager == null)
            {
                return;
            }

            int currentCoins    = playerData.GetCurrency();
            int gachaCost       = tweakablesMan.m_GachaCost;

            m_UpdatingLlamaPod      = true;
            //  Pod progress
            m_LlamaPodProgressStart             = playerData.GetLlamaPodProgress();
            int pendingLlamaPodProgress         = playerData.ConsumeLlamaPodPendingScore();

            //  Ensure the llama pod cost is a little higher every time obtained
            int llamaPodsCollected  = playerData.GetStatAsInt(cSaveDataComponent_Player.eStats.LLAMAPOD_COLLECTED, cSaveDataComponent_Player.eStatType.SAVE_STAT);
            // Cost is (target + collected × increment) × score multiplier. For example, with a
            // target of 1000, an increment of 250, 2 pods collected and a multiplier of 10, the
            // cost is (1000 + 500) × 10 = 15000.
            m_CurrentLlamaPodCost   = cMasterManager.GetInstance().m_TweakablesManager.m_LlamaPodScoreTarget + llamaPodsCollected * cMasterManager.GetInstance().m_TweakablesManager.m_LlamaPodScoreIncrement;
            m_CurrentLlamaPodCost   *= tweakablesMan.m_ScoreMultiplier;

            // Decided once, up front, from the values read here rather than from the animated
            // values.
            m_WillCompleteLlamaPod  = (m_LlamaPodProgressStart + pendingLlamaPodProgress >= m_CurrentLlamaPodCost);

            //  If we've got some progress, then count it up
            if (pendingLlamaPodProgress > 0)
            {
                //  Activate LlamaPod tutorial
                cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_LLAMAPOD);

                ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();

                // Length is score / (rate × multiplier), capped at the maximum. For example, 3000
                // / (100 × 10) gives 3 seconds. A zero result stays zero, which makes
                // UpdateLlamaPod end the count-up on its first call.
                m_LlamaPodCountTime     = m_PlayerScore / (tweakablesMan.m_LLamaPodScoreTimerRate * tweakablesMan.m_ScoreMultiplier);
                m_LlamaPodCountTime     = Mathf.Min(m_LlamaPodCountTime, tweakablesMan.m_LLamaPodMaxScoreTimer);

                if (m_LlamaPodCountTime != 0)
                {
                    // Any nonzero length below 0.5 seconds is raised to 0.5, so a short count-up
                    // is still visible.
                    m_LlamaPodCountTime     = Mathf.Max(m_LlamaPodCountTime, 0.5f); 
                }

                m_LlamaPodCountTimer    = 0f;

                m_ScoreText.text = "0";

                // Hidden during the count-up. Update shows it again when the count-up ends, but
                // only if the pod will not be completed.
                m_PlayButton.SetActive(false);
            }
            else
            {
                //  In the case of Score = 0, we don't update, so ensure the score is 0 in the saveData as well.
                if (cMasterManager.GetInstance().m_GameManager.GetScore() == 0)
                {
                    m_PlayerScore           = 0;
                    m_PlayerScoreUnranked   = 0;
                }

                m_UpdatingLlamaPod      = false;

                if(cMasterManager.GetInstance().m_TweakablesManager.m_bFontCultureNumbers == true)
                {
                    m_ScoreText.text = m_PlayerScore.ToString("N0", FatApp.GetInstance().GetCultureInfo());
                }
                else
                {
                    m_ScoreText.text = m_PlayerScore.ToString();
                }

                // Bar fraction is start / cost, clamped to 1. For example, 6000 / 15000 = 0.4,
                // which gives 0.4 × 1530 = 612 units.
                float podLerp           = Mathf.Min(((float)m_LlamaPodProgressStart) / ((float)m_CurrentLlamaPodCost), 1f);
                Vector2 sizeStore       = m_LlamaPodProgressBar.sizeDelta;
                sizeStore.x             = podLerp * m_LlamaPodMaxWidth;
                m_LlamaPodProgressBar.sizeDelta = sizeStore;

                m_PlayButton.SetActive(true);
            }

            //  Activate Gacha tutorial
            if (m_WillCompleteLlamaPod == false && cMasterManager.GetInstance().m_TutorialManager.IsTutorialCompleted(cTutorialManager.eTutorialIndex.TUTORIAL_LLAMAPOD))
            {
                if (cSaveDataComponent_Player.GetInstance().GetCurrency()>= cMasterManager.GetInstance().m_TweakablesManager.m_GachaCost)
                    cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_GACHA);
            }

            //  Hijack the Characters
            m_HijackedLlama                         = cMasterManager.GetInstance().m_CharacterManager.GetEquippedCharacter();
            // Passing false to SetParent keeps the local values, and the next lines reset them so
            // the character sits at the holder's origin. Switching to the UI layer lets the UI
            // camera draw it.
            m_HijackedLlama.transform.SetParent(m_LlamaHolder.transform, false);
            m_HijackedLlama.transform.localPosition = Vector3.zero;
            m_HijackedLlama.transform.localEulerAngles = Vector3.zero;
            m_HijackedLlama.transform.localScale    = Vector3.one;
            SetLayerRecursively(m_HijackedLlama, (int)cPhysicsManager.eCollisionLayers.UI);
            m_HijackedLlama.SetActive(true);

            //  Spawning out if the UI
            if (currentCoins >= gachaCost)
            {
                m_GachaButton.SetActive(true);
                m_NoGachaButton.SetActive(false);

                m_GachaText.text = ScriptLocalization.UI_Results.WIN_A_LLAMA;
            }
            else
            {
                m_GachaButton.SetActive(false);
                m_NoGachaButton.SetActive(true);

                // The singular string is used only when exactly 1 coin is missing. For example,
                // with a cost of 100 and 40 coins, "[amount]" becomes "60" in the plural string.
                int coinsAway       = gachaCost - currentCoins;
                string localString  = coinsAway > 1 ? ScriptLocalization.UI_Results.COINS_TO_GO : ScriptLocalization.UI_Results.COIN_TO_GO;
                m_GachaText.text    = localString.Replace("[amount]", coinsAway.ToString());
            }
            
            //  Character Anim
            if(cMasterManager.GetInstance().m_CharacterManager != null)
            {
                cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.TriggerResultsAnim();
            }

            bool bNewAchievement        = cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_ACHIEVEMENT_TO_SEE);
            m_AchievementNotification.SetActive(bNewAchievement);
        }

        // Must run on every enable, because it is what lets later enables pass the m_bInitialised
        // check.
        base.OnEnable();
    }

    /// <summary>
    /// Reverses the OnEnable borrow: the character goes back under the character manager with a
    /// reset transform, layer 9 and the object turned off.
    /// </summary>
    public void                             RelinquishCharacter()
    {
        m_HijackedLlama.transform.SetParent(cMasterManager.GetInstance().m_CharacterManager.transform, false);
        m_HijackedLlama.transform.localPosition = Vector3.zero;
        m_HijackedLlama.transform.localEulerAngles = Vector3.zero;
        m_HijackedLlama.transform.localScale    = Vector3.one;
        SetLayerRecursively(m_HijackedLlama, 9);
        m_HijackedLlama.SetActive(false);
    }

    void        Update()
    {
        // Reset every frame, so the speed-up lasts only while a touch is actually held.
        m_LlamaPodSpeedMul  = 1f;

        //  Timer
        TickFreeGiftTimer();

        if(m_UpdatingLlamaPod == true)
        {
            //  Check for touch
            if (Input.touchCount > 0)
            {
                Touch currentTouch = Input.GetTouch(0);

                // Only the first touch is checked. Ended and Canceled phases leave the speed at 1.
                if (currentTouch.phase == TouchPhase.Began || currentTouch.phase == TouchPhase.Moved || currentTouch.phase == TouchPhase.Stationary)
                {
                    m_LlamaPodSpeedMul  = m_WillCompleteLlamaPod == true ? m_PodPressSpeedMul : m_NoPodPressSpeedMul;
                }
            }

            UpdateLlamaPod();
        }
        else
        {
            // The activeSelf check makes this run once after the count-up ends. When the pod will
            // complete, the LLAMA_POD state started in UpdateLlamaPod takes over instead.
            if(m_WillCompleteLlamaPod == false && m_PlayButton.activeSelf == false)
            {
                cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP, false);
                m_PlayButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the "HH:MM:SS" text only when the seconds value changes. For example, 3725 gives
    /// hours 1, mins 62 % 60 = 2 and secs 5, so the text is "01:02:05". Hours do not wrap at 24,
    /// and 100 or more hours print in full.
    /// </summary>
    void                TickFreeGiftTimer()
    {
        int secondsLeft = cMasterManager.GetInstance().m_FreeGiftManager.GetTimeTillNextFreeGift();

        if(secondsLeft > 0)
        {
            if(m_FreeGiftSecs != secondsLeft)
            {
                m_FreeGiftTimerString.Clear();
            
                int hours = secondsLeft / 3600;

                if(hours < 10)
                {
                    m_FreeGiftTimerString.Append("0");
                }

                m_FreeGiftTimerString.Append(hours);
                m_FreeGiftTimerString.Append(":");

                int mins = (secondsLeft / 60) % 60;

                if(mins < 10)
                {
                    m_FreeGiftTimerString.Append("0");
                }

                m_FreeGiftTimerString.Append(mins);
                m_FreeGiftTimerString.Append(":");

                int secs = secondsLeft % 60;

                if(secs < 10)
                {
                    m_FreeGiftTimerString.Append("0");
                }

                m_FreeGiftTimerString.Append(secs);
                
                m_FreeGiftText.SetText(m_FreeGiftTimerString.string_base);

                m_FreeGiftSecs      = secondsLeft;
            }

            // The timer text shows while the countdown is positive, and the gift button shows at
            // zero or below. Each branch checks the current state before calling SetActive or
            // setting enabled.
            if(m_FreeGiftButton.activeInHierarchy == true)
            {
                m_FreeGiftButton.SetActive(false);
            }

            if(m_FreeGiftText.isActiveAndEnabled == false)
            {
                m_FreeGiftText.enabled = true;
            }
        }
        else
        {
            if(m_FreeGiftButton.activeInHierarchy == false)
            {
                m_FreeGiftButton.SetActive(true);
            }

            if(m_FreeGiftText.isActiveAndEnabled == true)
            {
                m_FreeGiftText.enabled = false;
            }
        }
    }

    void                    UpdateLlamaPod()
    {
        //  Don't update when we're playing through a tutorial
        if (cMasterManager.GetInstance().m_TutorialManager.GetCurrentLlamaPodState() == cTutorialManager.eLlamaPodTutorialState.TUTORIAL_NONE)
        {
            return;
        }

        // Timer is still 0 only on the first frame of a count-up that has a positive length, so
        // the sound starts once.
        if (m_LlamaPodCountTimer == 0f && m_LlamaPodCountTime > 0f)
        {
            // Start sound when countup begins
            cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.SCORE_COUNTUP, null, false, -1, 1f);
        }

        m_LlamaPodCountTimer           += Time.deltaTime * m_LlamaPodSpeedMul;

        int playerLlamaPodProgress      = 0;
        int playerScore                 = 0;
        int displayLlamaPodProgress     = m_LlamaPodProgressStart;

        if (m_LlamaPodCountTime > 0)
        {
            // The elapsed fraction scales both values. For example, a timer of 0.5 over 2 seconds
            // gives 0.25, so 4000 unranked becomes 1000 pod progress and a score of 8000 shows
            // 2000.
            float time01        = Mathf.Min((m_LlamaPodCountTimer / m_LlamaPodCountTime), 1f);

            playerLlamaPodProgress = Mathf.RoundToInt(m_PlayerScoreUnranked * time01);
            playerScore            = Mathf.RoundToInt(m_PlayerScore * time01);
            displayLlamaPodProgress = m_LlamaPodProgressStart + playerLlamaPodProgress;

            m_UpdatingLlamaPod  = time01 < 1f;
        }
        else
        {
            // A zero-length count-up ends on its first call, showing a score of 0 and a bar at the
            // start progress.
            m_UpdatingLlamaPod  = false;
        }

        float podLerp       = Mathf.Min(((float)displayLlamaPodProgress) / ((float)m_CurrentLlamaPodCost), 1f);

        //  Special case for the LlamaPod tutorial, full progress must not exceed that of the non-ranked score for it to work
        if (cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_LLAMAPOD))
        {
            // During the pod tutorial, the bar is measured against m_PlayerScoreUnranked instead
            // of the cost. With a start of 0, it fills exactly when the count-up finishes.
            podLerp = Mathf.Min(((float)displayLlamaPodProgress) / ((float)m_PlayerScoreUnranked), 1f);
        }

        Vector2 sizeStore   = m_LlamaPodProgressBar.sizeDelta;
        sizeStore.x         = podLerp * m_LlamaPodMaxWidth;
        m_LlamaPodProgressBar.sizeDelta     = sizeStore;

        // Completes the pod only after the count-up has stopped and the bar is full. The small
        // tolerance absorbs float rounding just below 1.
        if(m_UpdatingLlamaPod == false && podLerp >= 1f - 0.000001f)
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.LLAMAPOD_COLLECTED, 1);
            cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.LLAMA_POD, true);

            cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP, false);
        }

        //  Apply to the achievement Manager
        cMasterManager.GetInstance().m_AchievementManager.IncreasedScore(playerScore);

        if(cMasterManager.GetInstance().m_TweakablesManager.m_bFontCultureNumbers == true)
        {
            // "N0" adds group separators with no decimals. For example, 12345 becomes "12,345" in
            // an en-US culture.
            m_ScoreText.text = playerScore.ToString("N0", FatApp.GetInstance().GetCultureInfo());
        }
        else
        {
            m_ScoreText.text = playerScore.ToString();
        }
    }

    /// <summary>
    /// False while the pod count-up is running.
    /// </summary>
    public bool             AllowInput()
    {
        return (m_UpdatingLlamaPod == false);
    }
}
