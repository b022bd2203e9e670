using UnityEngine;

/// <summary>
/// An enemy: killed, it switches off and counts towards the next boss battle.
/// </summary>
public class cEnemyBehaviour : MonoBehaviour
{
    public bool m_bBossBehaviour;

    public bool IsBossBehaviour()
    {
        return m_bBossBehaviour;
    }

    public virtual void Kill()
    {
        // Several blast contacts can reach the same enemy; only the first kills it.
        if (!gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(false);
        // Every kill scores, in a boss fight or not.
        cMasterManager.GetInstance().m_GameManager.m_Score += cMasterManager.GetInstance().m_TweakablesManager.m_ScoreMultiplier;
        cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.ENEMY_DESTROYED, null);
        cMasterManager.GetInstance().m_EnemyManager.OnEnemyKilled(this);
    }
}
