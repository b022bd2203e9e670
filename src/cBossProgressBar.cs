/*
 * Every frame resizes and recolours this bar from the enemy manager. During a boss battle it shows
 * the boss's remaining health in pink. Otherwise it shows progress toward the next boss in cyan.
 */
using UnityEngine;
using UnityEngine.UI;

public class cBossProgressBar : MonoBehaviour
{
    private RectTransform m_BossBar;
    private Image m_BossBarImage;

    public float m_BossBarMax;

    private cEnemyManager m_EnemyManager;

    private void Awake ()
    {
        m_EnemyManager = cMasterManager.GetInstance().m_EnemyManager;

        m_BossBar = GetComponent<RectTransform>();
        m_BossBarImage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 progressSize = m_BossBar.sizeDelta;
        
        cBossBattle bossBattle = m_EnemyManager.GetCurrentBossBattle();

        if ( bossBattle != null )
        {
            // E.g. damage 0.25 with a max of 300 gives 0.75 * 300 = 225.
            float percentage = Mathf.Min( 1.0f - bossBattle.GetDamagePercentage(), 1.0f );

            progressSize.x = percentage * m_BossBarMax;

            m_BossBarImage.color = new Color( 1, 100f/255f, 203f/255f );
        }
        else
        {
            progressSize.x = Mathf.Min( m_EnemyManager.GetPercentageToBossBattle(), 1.0f ) * m_BossBarMax;
            m_BossBarImage.color = new Color( 77f/255f, 1, 1 );
        }
 
        m_BossBar.sizeDelta = progressSize;
    }
}
