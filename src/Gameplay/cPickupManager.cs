using UnityEngine;

/// <summary>
/// While the game is playing, spawns one of its pickups every m_SpawnInterval seconds, picked by
/// their m_Probability.
/// </summary>
public class cPickupManager : MonoBehaviour
{
    public enum ePickups
    {
        WEAPON,
        BOMB,
    };

    // The pickup objects of the scene, reused for each spawn.
    public cPickup[] m_Pickups;
    public float m_SpawnInterval = 5.0f;

    private float m_fTotalProbability;
    private float m_fSpawnTimer;

    void Awake()
    {
        // Cumulative thresholds: probabilities 0.2 and 0.8 give 0.2 and 1.0.
        for (int i = 0; i < m_Pickups.Length; ++i)
        {
            m_fTotalProbability += m_Pickups[i].m_Probability;
            m_Pickups[i].m_AdjustedProbability = m_fTotalProbability;
        }
    }

    void Start()
    {
        // Switched on once so that each pickup has woken (Awake) before its first Spawn, then off.
        for (int i = 0; i < m_Pickups.Length; ++i)
        {
            m_Pickups[i].gameObject.SetActive(true);
            m_Pickups[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (cMasterManager.GetInstance().m_GameManager.GetState() != cGameManager.eState.PLAYING)
        {
            return;
        }

        m_fSpawnTimer += Time.deltaTime;

        if (m_fSpawnTimer < m_SpawnInterval || m_fTotalProbability <= 0.0f)
        {
            return;
        }

        m_fSpawnTimer = 0.0f;

        float random = Random.Range(0.0f, m_fTotalProbability);

        for (int i = 0; i < m_Pickups.Length; ++i)
        {
            if (m_Pickups[i].m_Probability > 0.0f && random <= m_Pickups[i].m_AdjustedProbability)
            {
                // A pickup still on its way is left alone.
                if (!m_Pickups[i].gameObject.activeSelf)
                {
                    m_Pickups[i].Spawn();
                }
                break;
            }
        }
    }
}
