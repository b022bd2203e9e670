/// <summary>
/// A weapon that fires projectiles of a set kind.
/// </summary>
public class cProjectileWeapon : cWeapon
{
    private cWeaponManager.eProjectiles m_Projectile;

    public void SetProjectile(cWeaponManager.eProjectiles projectile)
    {
        m_Projectile = projectile;
    }
}
