using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy that pulls weapon stars in as a coin magnet and takes them; killed, it bursts them back
/// out. While active it is the enemy manager's current clamburglar.
/// </summary>
public class cClamburglarBehaviour : cEnemyBehaviour, ICoinMagnet
{
    public float m_MagnetRadius = 3.0f;
    public float m_MagnetStrength = 10.0f;
    // Delay between the stars burst out, one after another.
    public float m_SpaffDelay = 0.1f;

    // The stars taken, each a copy of the pickup (which is spawned again meanwhile) with the weapon it held then.
    private List<cWeaponPickup> m_Pickups = new List<cWeaponPickup>();
    private List<cWeaponManager.eWeapons> m_PickupWeapons = new List<cWeaponManager.eWeapons>();

    void OnEnable()
    {
        cMasterManager.GetInstance().m_EnemyManager.RegisterClamburglar(this);
    }

    void OnDisable()
    {
        if (cMasterManager.GetInstance() != null && cMasterManager.GetInstance().m_EnemyManager != null)
        {
            cMasterManager.GetInstance().m_EnemyManager.UnregisterClamburglar(this);
        }
    }

    /// <summary>
    /// Keeps a switched-off copy of the pickup until this is killed; the pickup itself is switched off.
    /// </summary>
    public void CollectPickup(cWeaponPickup pickup)
    {
        m_PickupWeapons.Add(pickup.GetWeaponType());

        pickup.gameObject.SetActive(false);
        m_Pickups.Add(Instantiate(pickup, pickup.transform.parent));
    }

    public override void Kill()
    {
        if (gameObject.activeSelf)
        {
            for (int i = 0; i < m_Pickups.Count; ++i)
            {
                m_Pickups[i].Spaff(transform.position, m_PickupWeapons[i], i * m_SpaffDelay);
            }

            m_Pickups.Clear();
            m_PickupWeapons.Clear();
        }

        base.Kill();
    }

    public float GetMagnetRadius()
    {
        return m_MagnetRadius;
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
        return false;
    }
}
