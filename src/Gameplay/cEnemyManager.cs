/*
 * Counts enemy kills and, once m_KillsPerBossBattle are in, switches on the next boss battle;
 * kills are ignored while that battle runs. Update watches the battle's damage. When the damage is
 * full, it switches the battle off, resets the count, moves to the next battle (wrapping round)
 * and makes the player celebrate. The manager also keeps the most recently registered clamburglar.
 */
using UnityEngine;

/// <summary>
/// Counts enemy kills towards the next boss battle, runs the battles in turn, and knows the current
/// clamburglar.
/// </summary>
public class cEnemyManager : MonoBehaviour
{
    // Played in order, then from the first again; each starts switched off.
    public cBossBattle[] m_BossBattles;
    public int m_KillsPerBossBattle = 30;

    private cClamburglarBehaviour m_CurrentClamburglar;
    private cBossBattle m_CurrentBossBattle;
    private int m_NextBossBattleIndex;
    private int m_KillsSinceBossBattle;

    void Awake()
    {
        cMasterManager.GetInstance().m_EnemyManager = this;
    }

    void Update()
    {
        if (m_CurrentBossBattle != null && m_CurrentBossBattle.GetDamagePercentage() >= 1.0f)
        {
            m_CurrentBossBattle.gameObject.SetActive(false);
            m_CurrentBossBattle = null;
            m_KillsSinceBossBattle = 0;
            // Wraps to the first battle after the last one. A battle can only have started when
            // the array was non-empty, so Length is not zero here.
            m_NextBossBattleIndex = (m_NextBossBattleIndex + 1) % m_BossBattles.Length;

            cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.Celebrate();
        }
    }

    /// <summary>
    /// Called by cEnemyBehaviour.Kill. Kills during a boss battle do not count.
    /// </summary>
    public void OnEnemyKilled(cEnemyBehaviour enemy)
    {
        if (IsBossBusy())
        {
            return;
        }

        m_KillsSinceBossBattle++;

        // With 30 kills per battle, the 30th kill gives 30/30 = 1.0 and starts the battle. With
        // m_KillsPerBossBattle at 0, the ratio stays 0 and no battle ever starts.
        if (GetPercentageToBossBattle() >= 1.0f && m_BossBattles.Length > 0)
        {
            m_CurrentBossBattle = m_BossBattles[m_NextBossBattleIndex];
            m_CurrentBossBattle.gameObject.SetActive(true);
        }
    }

    public void RegisterClamburglar(cClamburglarBehaviour clamburglar)
    {
        // A newly enabled clamburglar replaces any earlier one.
        m_CurrentClamburglar = clamburglar;
    }

    public void UnregisterClamburglar(cClamburglarBehaviour clamburglar)
    {
        if (m_CurrentClamburglar == clamburglar)
        {
            m_CurrentClamburglar = null;
        }
    }

    public cClamburglarBehaviour GetCurrentClamburglar()
    {
        return m_CurrentClamburglar;
    }

    public cBossBattle GetCurrentBossBattle()
    {
        return m_CurrentBossBattle;
    }

    public float GetPercentageToBossBattle()
    {
        return m_KillsPerBossBattle > 0 ? (float)m_KillsSinceBossBattle / m_KillsPerBossBattle : 0.0f;
    }

    public cBossBattle.eBossBattles GetNextBossBattleIndex()
    {
        if (m_BossBattles == null || m_BossBattles.Length == 0)
        {
            return cBossBattle.eBossBattles.INVALID;
        }

        // Returns the next battle's boss type, not its array index.
        return m_BossBattles[m_NextBossBattleIndex].m_BossType;
    }

    public bool IsBossBusy()
    {
        return m_CurrentBossBattle != null;
    }
}
