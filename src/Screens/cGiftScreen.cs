using UnityEngine;

/// <summary>
/// Free gift screen: each showing rolls a gift, awards it, and counts the coins collected on it.
/// </summary>
public class cGiftScreen : cScreenInitialiser
{
    public TMPro.TextMeshProUGUI    m_RewardText;

    int                     m_CoinsCollected        = 0;

    protected virtual void  Awake()
    {
        cMasterManager.GetInstance().m_FreeGiftManager.m_GiftScreen = this;
    }

    // A gift moves the free gift timer on; a llama pod (cLlamaPodScreen) does not.
    protected virtual bool  IsLlamaPod()
    {
        return false;
    }

    /// <summary>
    /// As the other screens, nothing is awarded on the first enable (before the screen is shown).
    /// </summary>
    public override void    OnEnable()
    {
        if(m_bInitialised == true)
        {
            m_CoinsCollected    = 0;

            int reward;
            cFreeGiftManager freeGiftManager = cMasterManager.GetInstance().m_FreeGiftManager;
            freeGiftManager.GetGiftReward(out reward);
            freeGiftManager.AwardFreeGiftCoins(reward, IsLlamaPod());
            ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();

            if(m_RewardText != null)
            {
                m_RewardText.SetText(reward.ToString());
            }
        }

        base.OnEnable();
    }

    public void             CoinCollected()
    {
        m_CoinsCollected++;
        cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.COLLECT_COIN, null);
    }
}
