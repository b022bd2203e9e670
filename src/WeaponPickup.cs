/*
 * Weapon power-up that crosses the screen as a box, becomes a star when shot, and grants its
 * weapon when the player touches it. `Spawn` picks a weapon with a cumulative probability roll.
 * Weapons whose enum value is below `NUM_SPIT_WEAPONS` ("spit" weapons) are kept out of the
 * regular roll. Only the spit weapon one step above the character's current one can be offered, as
 * an extra band of the roll. `Spaff` skips the box and launches a star from a given point along
 * two animation curves. Star objects in `m_Stars` carry their own red/default material state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Wraps one star object. `Awake` must run before `SetRed`, because `SetRed` uses the renderer that
/// `Awake` fetches.
/// </summary>
[System.Serializable]
public class cPickupStar
{
    public GameObject m_Star;
    public Material m_DefaultMaterial;
    public Material m_RedMaterial;
    [HideInInspector]
    public MeshRenderer m_Renderer;
    bool m_bRed;

    public void Awake()
    {
        m_Renderer = m_Star.GetComponent<MeshRenderer>();
    }

    public bool IsRed()
    {
        return m_bRed;
    }

    public void SetRed(bool bRed)
    {
        m_bRed = bRed;

        if (bRed)
        {
            m_Renderer.material = m_RedMaterial;
        }
        else
        {
            m_Renderer.material = m_DefaultMaterial;
        }
    }

};

public class cWeaponPickup : cPickup
{
    /// <summary>
    /// Enum values below this count are treated as spit weapons. It also sizes the two spit arrays
    /// and sets the threshold in `IsPrimaryWeapon`.
    /// </summary>
    internal const int NUM_SPIT_WEAPONS = 5;

    /// <summary>
    /// Needs at least two entries: index 1 is used for primary (spit) weapons and index 0 for all
    /// others.
    /// </summary>
    public List<cPickupStar> m_Stars = new List<cPickupStar>();
    public List<cWeaponPickupType> m_Weapons = new List<cWeaponPickupType>();

    public GameObject m_Box;
    public float m_StarAcceleration;
    public float m_MaxStarSpeed;

    // expect a quadratic from time descriptions
    public AnimationCurve m_SpaffMovementHorizontal;
    /// <summary>
    /// Evaluated directly as the Y offset, while the horizontal curve is scaled by a random
    /// multiplier and spread over X/Z.
    /// </summary>
    public AnimationCurve m_SpaffMovementVertical;
    /// <summary>
    /// x and y are the lower and upper bounds of the random horizontal multiplier chosen per
    /// launch.
    /// </summary>
    public Vector2 m_SpaffMultiplier;

    /// <summary>
    /// Seconds between red/default toggles while the star is inside a magnet that is not the
    /// player's.
    /// </summary>
    public float m_FlashTime;

    cPickupStar m_Star;
    private enum eState
    {
        STATE_BOX,
        STATE_STAR,
        STATE_SPAFF
    };
    
    /// <summary>
    /// Starts as `STATE_BOX`, the first enum value, until `SetState` is called.
    /// </summary>
    eState m_State;

    float m_fStarSpeed;
    /// <summary>
    /// Sum of the non-spit probabilities; it is the upper bound of the regular part of the spawn
    /// roll.
    /// </summary>
    float m_fTotalProbability;

    cWeaponPickupType m_Weapon;

    // spaff state variables
    float m_fSpaffTime;
    float m_fSpaffTimer;
    float m_fSpaffMultiplier;
    float m_fSpaffAngle;
    Vector3 m_StartSpaffPosition;

    // star flash variables
    float m_fFlashTimer;

    // spit variables
    float[] m_fSpitProbabilities = new float[NUM_SPIT_WEAPONS];
    /// <summary>
    /// Maps a spit weapon's enum value to its index in `m_Weapons`, or -1 when that spit weapon is
    /// not configured.
    /// </summary>
    int[] m_SpitPickups = new int[NUM_SPIT_WEAPONS];

    void Awake()
    {
        for (int i = 0; i < NUM_SPIT_WEAPONS; ++i)
        {
            m_fSpitProbabilities[i] = 0;
            m_SpitPickups[i] = -1;
        }

        for (int i = 0; i < m_Stars.Count; ++i)
        {
            m_Stars[i].Awake();
        }

        // Non-spit entries get running-total thresholds. For example, probabilities 0.2 and 0.5
        // give thresholds 0.2 and 0.7 and a total of 0.7. Spit entries are recorded by enum value
        // instead; a later duplicate overwrites an earlier one.
        for (int i = 0; i < m_Weapons.Count; ++i)
        {
            if ((int)m_Weapons[i].m_Weapon >= NUM_SPIT_WEAPONS)
            {
                m_fTotalProbability += m_Weapons[i].m_Probability;
                m_Weapons[i].m_AdjustedProbability = m_fTotalProbability;
            }
            else
            {
                m_fSpitProbabilities[(int)(m_Weapons[i].m_Weapon)] = m_Weapons[i].m_Probability;
                m_SpitPickups[(int)(m_Weapons[i].m_Weapon)] = i;
            }
        }

        // Both curves need at least one key. The launch lasts as long as the longer curve, judged
        // by each curve's last key time.
        float fHorizontalTime = m_SpaffMovementHorizontal.keys[m_SpaffMovementHorizontal.length - 1].time;
        float fVerticalTime = m_SpaffMovementVertical.keys[m_SpaffMovementVertical.length - 1].time;

        m_fSpaffTime = fHorizontalTime > fVerticalTime ? fHorizontalTime : fVerticalTime;
    }

    void OnEnable()
    {
        // Both stars start hidden; the box or the chosen star is shown later by `SetState` or
        // `Spaff`.
        for (int i = 0; i < m_Stars.Count; ++i)
        {
            m_Stars[i].m_Star.SetActive(false);
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        Vector3 pos = this.gameObject.transform.localPosition;

        // While the star is hidden, the timer counts down the launch delay set by `Spaff`, then
        // reveals the star. While visible, the timer counts up along the curves. At the launch
        // length it is clamped, so the last frame lands exactly on the curve end, and the pickup
        // switches to the star state with zero speed.
        if (m_State == eState.STATE_SPAFF)
        {
            if (m_Star.m_Star.activeInHierarchy)
            {
                m_fSpaffTimer += Time.deltaTime;

                if (m_fSpaffTimer >= m_fSpaffTime)
                {
                    m_fSpaffTimer = m_fSpaffTime;

                    m_fStarSpeed = 0;
                    m_State = eState.STATE_STAR;
                }

                // apply the movement animations on top
                float horizontal = m_SpaffMovementHorizontal.Evaluate(m_fSpaffTimer) * m_fSpaffMultiplier;
                float x = horizontal * Mathf.Cos(m_fSpaffAngle);
                float y = m_SpaffMovementVertical.Evaluate(m_fSpaffTimer);
                float z = horizontal * Mathf.Sin(m_fSpaffAngle);
                // The horizontal offset is laid along the random angle in the X/Z plane, and the
                // vertical curve supplies Y, all relative to the launch point.
                pos = m_StartSpaffPosition + new Vector3(x, y, z);
                this.gameObject.transform.localPosition = pos;
            }
            else
            {
                m_fSpaffTimer -= Time.deltaTime;

                if (m_fSpaffTimer <= 0.0f)
                {
                    m_Star.m_Star.SetActive(true);
                }
            }

            if (m_Star.IsRed())
            {
                m_Star.SetRed(false);
            }
        }
        else if (m_State == eState.STATE_STAR)
        {
            // speed up, increase gravity pull and if near the ground, move towards player
            m_fStarSpeed = Mathf.Min(m_fStarSpeed + m_StarAcceleration * Time.deltaTime, m_MaxStarSpeed);

            ICoinMagnet CoinMagnet = cMasterManager.GetInstance().m_GameManager.GetCoinMagnet();
            float fAttractionRadius = CoinMagnet.GetMagnetRadius();
            Vector3 DistFromMagnet = pos - CoinMagnet.GetMagnetPosition();
            DistFromMagnet.z *= 0.65f; // adjust for 3D

            float fDist = DistFromMagnet.magnitude;

            // Pull falls off linearly from full strength at the magnet to zero at the radius edge.
            // For example, radius 4 and distance 1 give 0.25, so magnitude 0.75 and strength 0.75
            // times the magnet strength.
            if (fDist < fAttractionRadius)
            {
                float distanceFromCoinMagnet = fDist / fAttractionRadius;
                float magnitude = 1.0f - distanceFromCoinMagnet;
                float strength = magnitude * CoinMagnet.GetMagnetStrength();

                Vector3 direction = CoinMagnet.GetMagnetPosition() - pos;
                direction.Normalize();

                pos.x += direction.x * (Time.deltaTime * strength);
                // Dividing the Z step by 0.65 undoes the Z squeeze applied to the distance above.
                pos.z += direction.z * ((Time.deltaTime * strength) / 0.65f); // adjust for 3D

                if (CoinMagnet.IsPlayer())
                {
                    // The drift factor runs from 1 at the radius edge down to 0.5 at the magnet's
                    // centre.
                    pos.z -= (m_fStarSpeed * Time.deltaTime) * (1.0f - magnitude*0.5f); // slow them down as they approach the centre

                    if (m_Star.IsRed())
                    {
                        m_Star.SetRed(false);
                    }
                }
                else
                {
                    // `Spawn` and `Spaff` preset this timer to `m_FlashTime`, so the first toggle
                    // happens on the first frame inside such a magnet.
                    m_fFlashTimer += Time.deltaTime;

                    if (m_fFlashTimer >= m_FlashTime)
                    {
                        m_fFlashTimer = 0;
                        if (m_Star.IsRed())
                        {
                            m_Star.SetRed(false);
                        }
                        else
                        {
                            m_Star.SetRed(true);
                        }
                    }
                }
            }
            else
            {
                // Outside the radius and with a non-player magnet, the star keeps its position.
                if (CoinMagnet.IsPlayer())
                {
                    pos.z -= m_fStarSpeed * Time.deltaTime;

                    if (m_Star.IsRed())
                    {
                        m_Star.SetRed(false);
                    }
                }
            }
           
            this.gameObject.transform.localPosition = pos;
        }
        else
        {
            // get the timer
            float fPercentTravelled = m_fTimer / m_fTravelTime;

            // the box has travelled to the far side of the world and deactivated itself, the star will already fall off the world
            this.gameObject.transform.localPosition = Vector3.Lerp(m_From, m_To, fPercentTravelled);

            // The base `Update` clamps the timer to the travel time, so the percentage stops at 1
            // and the box deactivates then.
            if (fPercentTravelled >= 1.0f)
            {
                this.gameObject.SetActive(false);
            }
        }

        // `m_ObjectRotation` is seconds per full turn: a value of 2 turns 180 degrees per second.
        // It applies in every state.
        if (m_ObjectRotation != 0)
        {
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + ((Time.deltaTime * 360) / m_ObjectRotation), 0);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A player touch applies the weapon and disables the pickup in any state, box included.
        // Player shots only break the box, and a clamburglar can only take a star.
        if (other.gameObject.CompareTag("Player"))
        {
            // Only apply pickups if the player is still playing.
            Apply(other.gameObject);
            this.gameObject.SetActive(false);
        }
        else if (other.gameObject.CompareTag("PlayerProjectile")
            || other.gameObject.CompareTag("PlayerPopsicle")
            || other.gameObject.CompareTag("PlayerBomb"))
        {
            if (m_State == eState.STATE_BOX)
            {
                SetState(eState.STATE_STAR);
            }
        }
        else if (other.gameObject.CompareTag("EnemyClamburglar"))
        {
            if (m_State == eState.STATE_STAR)
            {
                cClamburglarBehaviour Enemy = cMasterManager.GetInstance().m_EnemyManager.GetCurrentClamburglar();
                
                if (Enemy != null)
                {
                    Enemy.CollectPickup(this);
                }
            }
        }
    }

    public override void Spawn()
    {
        m_Weapon = null;

        m_fFlashTimer = m_FlashTime;

        int loopCounter = 0;
        // `index` is the next spit weapon above the current one. The `&&` short-circuits, so
        // `m_SpitPickups[index]` is not read when the current weapon is the last spit weapon or
        // beyond. For example, a total of 0.7 plus a spit probability of 0.3 makes the roll range
        // 0 to 1.0.
        cWeaponManager.eWeapons current = cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.GetWeaponScript().GetWeaponType();
        int index = (int)current + 1;
        float probability = m_fTotalProbability;
        if ((int)current < NUM_SPIT_WEAPONS - 1 && m_SpitPickups[index] >= 0)
        {
            probability += m_fSpitProbabilities[index];
        }

        do
        {
            // pick out the weapon via probability
            float random = UnityEngine.Random.Range(0.0f, probability);

            // The first entry whose threshold is at least the roll wins. If the character
            // controller says it is not useful, the selection is cleared and the loop rolls again.
            for (int i = 0; i < m_Weapons.Count; ++i)
            {
                if (random <= m_Weapons[i].m_AdjustedProbability)
                {
                    m_Weapon = m_Weapons[i];
                    if (!cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.IsPickupUseful(this))
                    {
                        m_Weapon = null;
                    }
                    break;
                }
            }

            // A roll above the regular total falls into the spit band. Without the bonus the roll
            // cannot exceed the total, so this branch only runs when the spit entry was added.
            if (m_Weapon == null && random > m_fTotalProbability)
            {
                m_Weapon = m_Weapons[m_SpitPickups[index]];
                if (!cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.IsPickupUseful(this))
                {
                    m_Weapon = null;
                }
            }

            loopCounter++;

        } while (m_Weapon == null && loopCounter < 100);

        if (m_Weapon != null)
        {
            if (m_Weapon.IsPrimaryWeapon())
            {
                m_Star = m_Stars[1];
            }
            else
            {
                m_Star = m_Stars[0];
            }

            //get the y position to spawn at
            float y = UnityEngine.Random.Range(m_Weapon.m_PositionRange.x, m_Weapon.m_PositionRange.y);

            // get the time it takes to travel from left to right
            float travelTime = UnityEngine.Random.Range(m_Weapon.m_TimeRange.x, m_Weapon.m_TimeRange.y);

            // convert this into a percentage of the screen space and then get the world space of it
            Vector2 from = new Vector2(Screen.width - Screen.width * 1.1f, y * Screen.height);
            // Start and end sit 10% of the screen width beyond each side. For width 1000 that is x
            // = -100 to x = 1100, at the rolled fraction of screen height.
            Vector2 to = new Vector2(Screen.width * 1.1f, y * Screen.height);

            // The base `Spawn` activates and positions the object. `SetState` afterwards shows the
            // box, while `OnEnable` has already hidden both stars.
            Spawn(from, to, travelTime);
            SetState(eState.STATE_BOX);
        }
        else
        {
            Debug.Log("Failed to select weapon for pickup!");
        }
    }

    /// <summary>
    /// Launches a star for a given weapon at `Position`, skipping the box. A weapon missing from
    /// `m_Weapons` leaves `m_Weapon` null and nothing is shown.
    /// </summary>
    public override void Spaff(Vector3 Position, cWeaponManager.eWeapons Weapon, float fDelay)
    {
        m_Weapon = null;
        m_fFlashTimer = m_FlashTime;

        for (int i = 0; i < m_Weapons.Count; ++i)
        {
            if (m_Weapons[i].m_Weapon == Weapon)
            {
                m_Weapon = m_Weapons[i];
                break;
            }
        }

        if (m_Weapon == null)
        {
            return;
        }

        if (m_Weapon.IsPrimaryWeapon())
        {
            m_Star = m_Stars[1];
        }
        else
        {
            m_Star = m_Stars[0];
        }

        // `SetState` has no case for `STATE_SPAFF`, so this only records the state; the visuals
        // are set by the lines below.
        SetState(eState.STATE_SPAFF);

        // A random direction in the X/Z plane and a horizontal scale for this launch.
        m_fSpaffAngle = UnityEngine.Random.Range(0, UnityEngine.Mathf.PI * 2);
        m_fSpaffMultiplier = UnityEngine.Random.Range(m_SpaffMultiplier.x, m_SpaffMultiplier.y);
        m_StartSpaffPosition = Position;

        this.transform.localPosition = Position;
        // Keeps the X and Z rotation and resets only the Y spin.
        this.transform.localEulerAngles = new Vector3(this.gameObject.transform.localEulerAngles.x, 0, this.gameObject.transform.localEulerAngles.z);

        this.gameObject.SetActive(true);

        m_Box.SetActive(false);

        // With a delay, the star stays hidden and `Update` counts the delay down before revealing
        // it.
        if (fDelay > 0.0f)
        {
            m_fSpaffTimer = fDelay;

            m_Star.m_Star.SetActive(false);
        }
        else
        {
            m_fSpaffTimer = 0;

            m_Star.m_Star.SetActive(true);
        }
        m_Star.SetRed(false);
    }

    public override void Apply(GameObject gameObject)
    {
        // Nothing happens unless the game is in the `PLAYING` state.
        if (cMasterManager.GetInstance().m_GameManager.GetState() == cGameManager.eState.PLAYING)
        {
            cMasterManager.GetInstance().m_TutorialManager.PickedUpPowerUp();
            cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.COLLECT_POWERUP, null);

            // Don't play the VO for piggy back/coin magnet.
            if (m_Weapon.m_Weapon != cWeaponManager.eWeapons.BUBBLEGUM_SHIELD && m_Weapon.m_Weapon != cWeaponManager.eWeapons.COIN_MAGNET)
            {
                cMasterManager.GetInstance().m_VOManager.PlayLlamaVO(cVOManager.eLlamaVOType.COLLECT_POWERUP, 0.75f);
            }

            cMasterManager.GetInstance().m_AchievementManager.UsedAWeapon(m_Weapon.m_Weapon);
            // `ActivateWeapon` runs before the `DOUBLE_SPIT` branch below reads the character's
            // weapon type. That branch therefore records whatever type the character holds after
            // activation.
            cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.ActivateWeapon(m_Weapon.m_Weapon, m_Weapon.m_WeaponDuration);

            // The pooled effect is parented to the character with world position not kept, then
            // zeroed so it sits on the character.
            GameObject pickupEffect = cMasterManager.GetInstance().m_PoolManager.GetFromPool<GameObject>(cPoolManager.eType.PFX_WEAPON_PICKUP);
            pickupEffect.transform.SetParent(cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.transform, false);
            pickupEffect.transform.localPosition = Vector3.zero;
            pickupEffect.SetActive(true);

            if (m_Weapon.m_Weapon == cWeaponManager.eWeapons.DOUBLE_SPIT)
            {
                cMasterManager.GetInstance().m_WeaponManager.SetLastWeaponCollected(cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.GetWeaponScript().GetWeaponType());
            }
            else
            {
                cMasterManager.GetInstance().m_WeaponManager.SetLastWeaponCollected(m_Weapon.m_Weapon);
            }
            cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.WEAPON_NAME_SCREEN);

            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.POWERUP_COLLECTED, 1);
        }
    }

    public cWeaponManager.eWeapons GetWeaponType()
    {
        // Requires a selected weapon, unlike `IsPrimaryWeapon`, which returns false when none is
        // set.
        return m_Weapon.m_Weapon;
    }

    public bool IsPrimaryWeapon()
    {
        return m_Weapon != null && m_Weapon.IsPrimaryWeapon();
    }

    private void SetState(eState State)
    {
        // `STATE_BOX` only shows the box. `STATE_STAR` hides the box, shows the chosen star in its
        // default material and resets the speed so acceleration starts from zero.
        m_State = State;

        switch(m_State)
        {
            case eState.STATE_BOX:
                {
                    m_Box.SetActive(true);
                }
                break;

            case eState.STATE_STAR:
                {
                    cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CLUSTER_BOMB_SMALL_EXPLOSION, null);
                    m_Box.SetActive(false);
                    m_Star.m_Star.SetActive(true);
                    m_Star.SetRed(false);
                    m_fStarSpeed = 0;
                }
                break;
        }
    }
}

/// <summary>
/// One weapon option for the pickup, configured in the inspector.
/// </summary>
[Serializable]
public class cWeaponPickupType
{
    public cWeaponManager.eWeapons m_Weapon;

    [Range(0, 1)]
    public float m_Probability;
    /// <summary>
    /// x and y are the bounds of the spawn height, as a fraction of screen height.
    /// </summary>
    public Vector2 m_PositionRange;
    /// <summary>
    /// x and y are the bounds, in seconds, of the time taken to cross the screen.
    /// </summary>
    public Vector2 m_TimeRange;
    public float m_WeaponDuration; 

    [HideInInspector]
    public float m_AdjustedProbability;

    public bool IsPrimaryWeapon()
    {
        // Primary means a spit weapon, an enum value below `NUM_SPIT_WEAPONS`.
        return (int)m_Weapon < cWeaponPickup.NUM_SPIT_WEAPONS;
    }
};
