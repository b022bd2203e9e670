using UnityEngine;
using Xunit;

/// <summary>The free gift timer, rewards and awards, the gift and pod screens, remote tweakables.</summary>
public class FreeGiftTests : SceneTest
{
    cFreeGiftManager Gifts { get { return Master.m_FreeGiftManager; } }
    cSaveDataComponent_Player.cSaveDataPlayer Save { get { return Master.m_PlayerSave.GetSaveData(); } }

    static int Counted(object screen)
    {
        return (int)typeof(cGiftScreen).GetField("m_CoinsCollected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
    }

    /// <summary>The first interval counts down on unscaled time; on resume it is read again from the save data, never below 0.</summary>
    [Fact]
    public void TimerCountsDownAndIsReadAgainOnResume()
    {
        Build();
        Assert.Equal(300, Gifts.GetTimeTillNextFreeGift());
        Time.timeScale = 0f;
        Frames(30, 1f);
        Assert.Equal(270, Gifts.GetTimeTillNextFreeGift());
        Assert.False(Gifts.IsFreeGiftReady());

        Save.m_FreeGiftTime -= 1000;
        Engine.SendApplicationPause(false);
        Assert.Equal(0, Gifts.GetTimeTillNextFreeGift());
        Assert.True(Gifts.IsFreeGiftReady());
        Assert.Empty(Errors);
    }

    /// <summary>The first start seeds the save data; a later start keeps the saved gift time.</summary>
    [Fact]
    public void SaveDataIsSeededOnce()
    {
        Build();
        Save.m_FreeGiftTime -= 100;
        ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();
        Engine.Reset();
        Build();
        Assert.InRange(Gifts.GetTimeTillNextFreeGift(), 198, 200);
    }

    /// <summary>Rewards come from both weighted sets, in their ranges, as multiples of 5.</summary>
    [Fact]
    public void RewardIsFromASetRoundedDownToFive()
    {
        Build();
        bool small = false, big = false;
        for (int i = 0; i < 300; i++)
        {
            int reward;
            Gifts.GetGiftReward(out reward);
            Assert.Equal(0, reward % 5);
            Assert.True((reward >= 10 && reward <= 45) || (reward >= 100 && reward <= 195), "reward " + reward);
            small |= reward < 100;
            big |= reward >= 100;
        }
        Assert.True(small && big);
    }

    /// <summary>A gift adds coins, moves to the next interval step (the last repeats) and restarts the timer; a pod only adds coins.</summary>
    [Fact]
    public void AwardMovesTheStepAndClampsToTheLast()
    {
        Build();
        Frames(10, 1f);
        Gifts.AwardFreeGiftCoins(35);
        Assert.Equal(35, Master.m_PlayerSave.GetCurrency());
        Assert.Equal(300, Gifts.GetTimeTillNextFreeGift());
        Gifts.AwardFreeGiftCoins(5);
        Assert.Equal(1800, Gifts.GetTimeTillNextFreeGift());
        Gifts.AwardFreeGiftCoins(5);
        Gifts.AwardFreeGiftCoins(5);
        Assert.Equal(3600, Gifts.GetTimeTillNextFreeGift());
        Assert.Equal(2, Save.m_FreeGiftStep);

        Gifts.AwardFreeGiftCoins(50, true);
        Assert.Equal(100, Master.m_PlayerSave.GetCurrency());
        Assert.Equal(2, Save.m_FreeGiftStep);
        Assert.Empty(Errors);
    }

    /// <summary>Shown, the gift and pod screens award a roll, kept after a restart; coins routed by CollectCoin are counted on the matching screen.</summary>
    [Fact]
    public void GiftAndPodScreensAwardAndCountCoins()
    {
        Build();
        Master.m_UIManager.ShowPage(cPage.ePage.GIFT_SCREEN);
        int gift = Master.m_PlayerSave.GetCurrency();
        Assert.True(gift >= 10);
        Assert.Equal(gift.ToString(), Gifts.m_GiftScreen.m_RewardText.text);
        Assert.Equal(0, Save.m_FreeGiftStep);

        Master.m_UIManager.ShowPage(cPage.ePage.LLAMA_POD_SCREEN);
        Assert.Equal(gift + int.Parse(Gifts.m_LlamaPodScreen.m_RewardText.text), Master.m_PlayerSave.GetCurrency());
        Assert.Equal(0, Save.m_FreeGiftStep);

        Gifts.CollectCoin(cUI_3D_Object.eType.GIFT_BOX_COIN);
        Gifts.CollectCoin(cUI_3D_Object.eType.GIFT_BOX_COIN);
        Gifts.CollectCoin(cUI_3D_Object.eType.LLAMA_POD_COIN);
        Assert.Equal(2, Counted(Gifts.m_GiftScreen));
        Assert.Equal(1, Counted(Gifts.m_LlamaPodScreen));
        Assert.True(Scene.Audio.IsSoundPlaying(cAudioManager.eSound.COLLECT_COIN));
        Assert.Empty(Errors);

        int coins = Master.m_PlayerSave.GetCurrency();
        Engine.Reset();
        Build();
        Assert.Equal(coins, Master.m_PlayerSave.GetCurrency());
        Assert.Equal(0, Save.m_FreeGiftStep);
    }

    /// <summary>The remote "tweakables" override intervals and weights, and the weights set the odds; a missing key keeps the current value.</summary>
    [Fact]
    public void RemoteTweakablesOverrideTheKeysTheyHold()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Pages["/tweakables.xml"] = "<tweakables><freeGiftInterval_0>60</freeGiftInterval_0><giftSetWeight_1>0</giftSetWeight_1></tweakables>";
            Build(server.Url);
            PollUntil(() => Gifts.m_FreeGiftTimeIntervals[0] == 60);
            Assert.Equal(new[] { 60, 1800, 3600 }, Gifts.m_FreeGiftTimeIntervals);
            Assert.Equal(3f, Gifts.m_FreeGiftSets[0].m_Weighting);
            Assert.Equal(0f, Gifts.m_FreeGiftSets[1].m_Weighting);
            for (int i = 0; i < 40; i++)
            {
                int reward;
                Gifts.GetGiftReward(out reward);
                Assert.InRange(reward, 10, 45);
            }
        }
        Assert.Empty(Errors);
    }
}
