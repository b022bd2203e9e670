using UnityEngine;

/// <summary>
/// A weapon on the player or a clone: its type, the points shots leave from, and a fire timer that
/// plays the fire sound for each shot (the shots themselves are not flown).
/// </summary>
public class cWeapon : MonoBehaviour
{
    public GameObject[] m_SpawnPoints;
    public cWeaponManager.eWeapons m_WeaponType;
    // Shots per second, rolled between x and y for each shot.
    public Vector2 m_SpawnRate = Vector2.one;

    private float m_fOverrideFireRate = 1.0f;
    private bool m_bFiring;
    private float m_fFireTimer;

    protected void Update()
    {
        if (m_bFiring)
        {
            m_fFireTimer -= Time.deltaTime;

            if (m_fFireTimer <= 0.0f)
            {
                cAudioManager.GetInstance().TryPlaySound(GetFireSound(), null);
                m_fFireTimer += GetShotInterval();
            }
        }
    }

    public cWeaponManager.eWeapons GetWeaponType()
    {
        return m_WeaponType;
    }

    /// <summary>
    /// fDelay: the time to the next shot of the new type.
    /// </summary>
    public void SetType(cWeaponManager.eWeapons weapon, float fDelay)
    {
        m_WeaponType = weapon;
        m_fFireTimer = fDelay;
    }

    /// <summary>
    /// Multiplies the spawn rate.
    /// </summary>
    public void SetOverrideFireRate(float fFireRate)
    {
        m_fOverrideFireRate = fFireRate;
    }

    /// <summary>
    /// Starts firing; the first shot comes after fDelay seconds.
    /// </summary>
    public void Fire(float fDelay)
    {
        m_bFiring = true;
        m_fFireTimer = fDelay;
    }

    public bool IsFiring()
    {
        return m_bFiring;
    }

    public void CeaseFire()
    {
        m_bFiring = false;
    }

    protected virtual cAudioManager.eSound GetFireSound()
    {
        switch (m_WeaponType)
        {
            case cWeaponManager.eWeapons.SINGLE_SPIT:
                return cAudioManager.eSound.SINGLE_SPIT_FIRE;
            case cWeaponManager.eWeapons.SUPER_SPIT:
                return cAudioManager.eSound.SUPER_SPIT_FIRE;
            default:
                return cAudioManager.eSound.DOUBLE_SPIT_FIRE;
        }
    }

    private float GetShotInterval()
    {
        float fRate = Random.Range(m_SpawnRate.x, m_SpawnRate.y) * m_fOverrideFireRate;
        return fRate > 0.0f ? 1.0f / fRate : Mathf.Infinity;
    }
}
