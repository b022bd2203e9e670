using System;
using UnityEngine;

/// <summary>
/// Weapon settings and names, the last weapon collected, and the weapons sold in the weapon store
/// with the timers of the bought ones.
/// </summary>
public class cWeaponManager : MonoBehaviour
{
    public enum eWeapons
    {
        SINGLE_SPIT,
        DOUBLE_SPIT,
        TRIPLE_SPIT,
        QUAD_SPIT,
        SUPER_SPIT,
        BUBBLEGUM_SHIELD,
        COIN_MAGNET,
        LIGHTNING_CLONES,
    };

    public enum eProjectiles
    {
        SPIT,
        LIGHTNING,
    };

    [Serializable]
    public class cPurchasableWeapon
    {
        public eWeapons m_WeaponType;
        public GameObject m_WeaponInstance;
        public int m_PurchasePrice;
    };

    // Indexed by eWeapons; a weapon without an entry gets m_DefaultWeaponInfo.
    public cWeaponInfo[] m_WeaponInfo;
    public cPurchasableWeapon[] m_PurchasableWeapons;

    [HideInInspector]
    public cWeaponStoreScreen m_WeaponStoreScreen;

    // The weapon timers in the player's save data are seconds since this moment.
    public DateTime m_TimersEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private cWeaponInfo m_DefaultWeaponInfo = new cWeaponInfo();
    private eWeapons m_LastWeaponCollected;

    void Awake()
    {
        cMasterManager.GetInstance().m_WeaponManager = this;
    }

    public cWeaponInfo GetWeaponInfo(eWeapons weapon)
    {
        int index = (int)weapon;
        if (m_WeaponInfo != null && index < m_WeaponInfo.Length && m_WeaponInfo[index] != null)
        {
            return m_WeaponInfo[index];
        }

        return m_DefaultWeaponInfo;
    }

    /// <summary>
    /// The inspector name of the weapon, or its enum name when it has none.
    /// </summary>
    public string GetWeaponName(eWeapons weapon)
    {
        string name = GetWeaponInfo(weapon).m_WeaponName;
        return string.IsNullOrEmpty(name) ? weapon.ToString() : name;
    }

    public void SetLastWeaponCollected(eWeapons weapon)
    {
        m_LastWeaponCollected = weapon;
    }

    public eWeapons GetLastWeaponCollected()
    {
        return m_LastWeaponCollected;
    }

    /// <summary>
    /// The store index of the weapon last bought, while its timer runs; -1 when none runs.
    /// </summary>
    public int GetStarterWeaponPurchaseIndex()
    {
        if (!PlayerPrefs.HasKey("CurrentWeaponIndex"))
        {
            return -1;
        }

        int index = PlayerPrefs.GetInt("CurrentWeaponIndex");
        if (index < 0 || index >= m_PurchasableWeapons.Length)
        {
            return -1;
        }

        long unixTime = (long)(DateTime.UtcNow - m_TimersEpoch).TotalSeconds;
        long timeout = cSaveDataComponent_Player.GetInstance().GetSaveData().GetWeaponTimer(index);

        return unixTime < timeout ? index : -1;
    }
}
