using UnityEngine;

/// <summary>
/// A boss battle: its object is up while the fight runs, which ends when its damage reaches its
/// health.
/// </summary>
public class cBossBattle : MonoBehaviour
{
    public enum eBossBattles
    {
        INVALID,
        GIANT_CHICKEN,
        BARISTA,
        HIPSTER_HEAD,
        BIKE_MESSENGER,
        ROLLER_DERBY,
    };

    public eBossBattles m_BossType;
    public float m_Health = 100.0f;

    private float m_Damage;

    void OnEnable()
    {
        m_Damage = 0.0f;
    }

    public void TakeDamage(float fDamage)
    {
        m_Damage = Mathf.Min(m_Damage + fDamage, m_Health);
    }

    public float GetDamagePercentage()
    {
        return m_Health > 0.0f ? m_Damage / m_Health : 1.0f;
    }
}
