using System;

/// <summary>
/// Inspector settings of one weapon, kept by cWeaponManager and indexed by cWeaponManager.eWeapons.
/// </summary>
[Serializable]
public class cWeaponInfo
{
    public string m_WeaponName;
    public float m_FireRateMultiplier = 1.0f;
}
