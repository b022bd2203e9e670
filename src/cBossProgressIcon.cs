/*
 * Every frame shows the icon of the next upcoming boss, and hides it while a boss battle is
 * running. The sprite is swapped only when the manager's next-boss index changes, and the last
 * index shown is cached in m_CurrentBossIcon. After a battle ends, the image is re-enabled with
 * whatever boss comes next.
 */
using UnityEngine;
using UnityEngine.UI;

public class cBossProgressIcon : MonoBehaviour
{
    private Image m_BossIconImage;

    private cEnemyManager m_EnemyManager;

    private cBossBattle.eBossBattles m_CurrentBossIcon;

    public Sprite m_BaristaIcon;
    public Sprite m_BikeMessengerIcon;
    public Sprite m_GiantChickenIcon;
    public Sprite m_HipsterHeadIcon;
    public Sprite m_RollerDerbyGirlIcon;

    private void Awake ()
    {
        // Starting at INVALID makes the first valid next-boss index differ, so the switch assigns
        // a sprite on the first frame outside a battle.
        m_CurrentBossIcon = cBossBattle.eBossBattles.INVALID;
        m_EnemyManager = cMasterManager.GetInstance().m_EnemyManager;
        m_BossIconImage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        cBossBattle bossBattle = m_EnemyManager.GetCurrentBossBattle();

        if ( bossBattle != null )
        {
            // If currently on a boss icon, turn off the icon and wait for the next one to pass.
            if ( m_BossIconImage.isActiveAndEnabled )
            {
                // Disabling only the Image component keeps Update running, so the icon can return
                // once the battle is over.
                m_BossIconImage.enabled = false;
            }
        }
        else
        {
            cBossBattle.eBossBattles nextBossIndex = m_EnemyManager.GetNextBossBattleIndex();

            // Comparing with the cached index avoids reassigning the sprite on every frame.
            if ( nextBossIndex != m_CurrentBossIcon )
            {
                switch( nextBossIndex )
                {
                    case ( cBossBattle.eBossBattles.BARISTA ):
                    {
                        m_BossIconImage.overrideSprite = m_BaristaIcon;
                        break;
                    }
                    case ( cBossBattle.eBossBattles.BIKE_MESSENGER ):
                    {
                        m_BossIconImage.overrideSprite = m_BikeMessengerIcon;
                        break;
                    }
                    case ( cBossBattle.eBossBattles.GIANT_CHICKEN ):
                    {
                        m_BossIconImage.overrideSprite = m_GiantChickenIcon;
                        break;
                    }
                    case ( cBossBattle.eBossBattles.HIPSTER_HEAD ):
                    {
                        m_BossIconImage.overrideSprite = m_HipsterHeadIcon;
                        break;
                    }
                    case ( cBossBattle.eBossBattles.ROLLER_DERBY ):
                    {
                        m_BossIconImage.overrideSprite = m_RollerDerbyGirlIcon;
                        break;
                    }
                    default:
                    {
                        // Unknown indices clear the override, so the Image falls back to its own
                        // sprite field.
                        m_BossIconImage.overrideSprite = null;
                        break;
                    }
                }

                m_CurrentBossIcon = nextBossIndex;
            }

            if ( !m_BossIconImage.isActiveAndEnabled )
            {
                m_BossIconImage.enabled = true;
            }
        }
    }
}
