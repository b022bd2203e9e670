using UnityEngine;

/// <summary>
/// The player: its weapon script, the timed weapons (shield, coin magnet), the two lightning clones
/// and the coin magnet that pulls pickups in.
/// </summary>
public class cCharacterController : MonoBehaviour, ICoinMagnet
{
    public Vector2 m_CloneOffset = new Vector2(2.0f, -1.0f);
    public float m_CloneSpawnTime = 0.5f;
    public float m_CloneDelay = 0.1f;
    public float m_CloneScale = 1.0f;
    // Index 0 follows on the left, index 1 on the right.
    public cCharacterClone[] m_Clones = new cCharacterClone[2];

    // Shown when a weapon is about to run out.
    public GameObject m_WeaponIndicator;

    public float m_MagnetRadius = 2.0f;
    // The radius while COIN_MAGNET runs.
    public float m_CoinMagnetRadius = 6.0f;
    public float m_MagnetStrength = 10.0f;

    public float m_CelebrationTime = 2.0f;
    public string m_ResultsAnimTrigger = "Results";

    private cWeapon m_WeaponScript;
    // Seconds left of each timed weapon, indexed by weapon.
    private float[] m_WeaponTimers = new float[(int)cWeaponManager.eWeapons.LIGHTNING_CLONES + 1];
    private float m_fCelebrationTimer;

    void Update()
    {
        if (m_fCelebrationTimer > 0.0f)
        {
            m_fCelebrationTimer -= Time.deltaTime;
        }

        // As the clones' timers, weapon timers hold still during a boss fight or a celebration.
        if (cMasterManager.GetInstance().m_GameManager.GetState() != cGameManager.eState.PLAYING
            || cMasterManager.GetInstance().m_EnemyManager.IsBossBusy()
            || IsCelebrating())
        {
            return;
        }

        float fIndicatorTime = cMasterManager.GetInstance().m_TweakablesManager.m_WeaponIndicatorTime;

        for (int i = 0; i < m_WeaponTimers.Length; ++i)
        {
            if (m_WeaponTimers[i] > 0.0f)
            {
                float fTimeLeft = m_WeaponTimers[i];
                m_WeaponTimers[i] -= Time.deltaTime;

                if (m_WeaponTimers[i] <= fIndicatorTime && fTimeLeft > fIndicatorTime)
                {
                    OnWeaponIndicatorTime();
                }

                if (m_WeaponTimers[i] <= 0.0f)
                {
                    m_WeaponTimers[i] = 0.0f;
                    StopWeaponIndicator();
                }
            }
        }
    }

    /// <summary>
    /// An enemy touching the player kills the equipped llama.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("EnemyClamburglar"))
        {
            cMasterManager.GetInstance().m_CharacterManager.GetEquippedCharacterScript().Kill();
        }
    }

    public cWeapon GetWeaponScript()
    {
        if (m_WeaponScript == null)
        {
            m_WeaponScript = GetComponent<cWeapon>();
        }

        return m_WeaponScript;
    }

    /// <summary>
    /// A spit weapon is useful only above the current one; another only while it is not running.
    /// </summary>
    public bool IsPickupUseful(cWeaponPickup pickup)
    {
        cWeaponManager.eWeapons weapon = pickup.GetWeaponType();

        if (pickup.IsPrimaryWeapon())
        {
            return weapon > GetWeaponScript().GetWeaponType();
        }

        return !IsWeaponRunning(weapon);
    }

    public void ActivateWeapon(cWeaponManager.eWeapons weapon, float fDuration)
    {
        if ((int)weapon < cWeaponPickup.NUM_SPIT_WEAPONS)
        {
            GetWeaponScript().SetType(weapon, 0.0f);
        }
        else if (weapon == cWeaponManager.eWeapons.LIGHTNING_CLONES)
        {
            GameObject character = cMasterManager.GetInstance().m_CharacterManager.GetEquippedCharacter();

            for (int i = 0; i < 2; ++i)
            {
                // Up first: SetCharacter finds the clone's collider among its active children.
                m_Clones[i].gameObject.SetActive(true);
                m_Clones[i].SetCharacter(character);
                m_Clones[i].Initialise(i);
                m_Clones[i].Activate(weapon, cWeaponManager.eProjectiles.LIGHTNING, fDuration);
            }
        }
        else
        {
            m_WeaponTimers[(int)weapon] = fDuration;
        }
    }

    public bool IsCelebrating()
    {
        return m_fCelebrationTimer > 0.0f;
    }

    /// <summary>
    /// Celebrates for m_CelebrationTime seconds (after a boss fight is won).
    /// </summary>
    public void Celebrate()
    {
        m_fCelebrationTimer = m_CelebrationTime;
    }

    public void OnWeaponIndicatorTime()
    {
        if (m_WeaponIndicator != null)
        {
            m_WeaponIndicator.SetActive(true);
        }
    }

    public void StopWeaponIndicator()
    {
        if (m_WeaponIndicator != null)
        {
            m_WeaponIndicator.SetActive(false);
        }
    }

    public void TriggerResultsAnim()
    {
        cCharacter characterScript = cMasterManager.GetInstance().m_CharacterManager.GetEquippedCharacterScript();

        if (characterScript != null)
        {
            characterScript.TriggerAnim(m_ResultsAnimTrigger);
        }
    }

    public float GetMagnetRadius()
    {
        return IsWeaponRunning(cWeaponManager.eWeapons.COIN_MAGNET) ? m_CoinMagnetRadius : m_MagnetRadius;
    }

    public Vector3 GetMagnetPosition()
    {
        return transform.position;
    }

    public float GetMagnetStrength()
    {
        return m_MagnetStrength;
    }

    public bool IsPlayer()
    {
        return true;
    }

    private bool IsWeaponRunning(cWeaponManager.eWeapons weapon)
    {
        if (weapon == cWeaponManager.eWeapons.LIGHTNING_CLONES)
        {
            return m_Clones[0].m_ActiveTimer > 0.0f || m_Clones[1].m_ActiveTimer > 0.0f;
        }

        return m_WeaponTimers[(int)weapon] > 0.0f;
    }
}
