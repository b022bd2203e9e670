using System;
using System.IO;
using System.Linq;
using com.bridelio.unityCall;
using UnityEngine;
using Xunit;

/// <summary>The example scene's weapon store: browsing, prices, buying with coins, paying natively.</summary>
public class WeaponStoreTests : SceneTest
{
    cWeaponStoreScreen m_Store;
    GameObject StorePage { get { return Master.m_UIManager.m_Pages[(int)cPage.ePage.WEAPON_STORE_SCREEN]; } }
    cSaveDataComponent_Player.cSaveDataPlayer Save { get { return Master.m_PlayerSave.GetSaveData(); } }
    static long Now { get { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds; } }
    int Equipped { get { return Master.m_WeaponManager.GetStarterWeaponPurchaseIndex(); } }
    int Coins { get { return Master.m_PlayerSave.GetCurrency(); } }
    static string LastCall { get { return (string)UnityCallImpl.Calls.Last().Args[0]; } }

    void Open()
    {
        Master.m_UIManager.ShowPage(cPage.ePage.WEAPON_STORE_SCREEN);
        m_Store = StorePage.GetComponent<cWeaponStoreScreen>();
    }

    void Right(int steps)
    {
        for (int i = 0; i < steps; i++) m_Store.ButtonPressed(cButton.eButton.WEAPON_STORE_RIGHT);
    }

    // A finger on the screen's middle row; the engine mirrors it in mousePosition.
    static void Touch(float x, TouchPhase phase, int frames = 1)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, 960f), phase = phase });
        Input.mousePosition = new Vector3(x, 960f, 0f);
        Frames(frames);
    }

    float Row { get { return Mathf.Round(m_Store.m_WeaponsHolder.transform.localPosition.x); } }
    GameObject Weapon(int i) { return Master.m_WeaponManager.m_PurchasableWeapons[i].m_WeaponInstance; }

    // Browse: the row follows a drag, a fling scrolls and snaps, a tap and the arrows pick; the centre one is larger.
    [Fact]
    public void BrowsingMovesTheRowAndPicks()
    {
        Build();
        Open();
        Frames(90);
        Assert.Equal(m_Store.m_WeaponsHolder.transform, Weapon(4).transform.parent.parent);
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => Weapon(i).activeSelf));

        Touch(540f, TouchPhase.Began);
        for (int i = 1; i <= 10; i++) Touch(540f - 30f * i, TouchPhase.Moved);
        Assert.True(Row == -300f && m_Store.m_CurrentWeapon == 1);
        Touch(240f, TouchPhase.Ended, 30);
        Assert.Equal(-280f, Row);

        Touch(800f, TouchPhase.Began);
        for (int i = 1; i <= 4; i++) Touch(800f - 80f * i, TouchPhase.Moved);
        Touch(480f, TouchPhase.Ended, 60);
        Assert.True(m_Store.m_CurrentWeapon == 3 && Row == -840f && !Weapon(0).activeSelf);

        Touch(820f, TouchPhase.Began);
        Touch(820f, TouchPhase.Ended, 30);
        Assert.Equal(4, m_Store.m_CurrentWeapon);
        m_Store.ButtonPressed(cButton.eButton.WEAPON_STORE_LEFT);
        Frames(30);
        Assert.Equal(-840f, Row);
        Assert.InRange(Weapon(3).transform.localScale.x, 149f, 150f);
        Assert.Equal(100f, Weapon(4).transform.localScale.x);
        Assert.Empty(Errors);
    }

    // The first opening scrolls to the equipped weapon and is remembered once it ends.
    [Fact]
    public void FirstOpeningScrollsToTheEquippedWeaponOnce()
    {
        Build();
        Save.SetWeaponTimer(3, Now + 600);
        PlayerPrefs.SetInt("CurrentWeaponIndex", 3);
        Open();
        Frames(30);
        Assert.Equal(0, PlayerPrefs.GetInt("OpenedWeaponStoreScreen"));
        Frames(60);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedWeaponStoreScreen"));
        Assert.True(m_Store.m_CurrentWeapon == 3 && Row == -840f);
    }

    // Each weapon shows its name and coin or money price, "equip" when free or timed, a running timer as HH:MM:SS.
    [Fact]
    public void ButtonsShowEachWeaponsPrice()
    {
        Build();
        Save.SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_WEAPON_TO_SEE, true);
        Save.SetWeaponTimer(1, Now + 3661);
        Open();
        Assert.False(Save.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_WEAPON_TO_SEE));
        Assert.True(m_Store.m_EquippedText.activeSelf && m_Store.m_PlayButton.activeSelf && m_Store.m_EquipText.activeSelf);

        Right(1);
        Assert.Equal("DOUBLE_SPIT", m_Store.m_WeaponName.text);
        Assert.Matches("^01:01:0[01]$", m_Store.m_WeaponTimer.text);
        Assert.True(m_Store.m_EquipText.activeSelf && m_Store.m_BuyButton.activeSelf && !m_Store.m_CoinLayout.activeSelf);

        Save.SetWeaponTimer(1, 0);
        Right(1);
        m_Store.ButtonPressed(cButton.eButton.WEAPON_STORE_LEFT);
        Assert.True(m_Store.m_CoinLayout.activeSelf && !m_Store.m_WeaponTimer.gameObject.activeSelf);
        Assert.Equal("150", m_Store.m_WeaponPrice.text);
        foreach (string money in new[] { "1", "3", "6" })
        {
            Right(1);
            Assert.True(m_Store.m_MoneyPrice.gameObject.activeSelf && !m_Store.m_CoinLayout.activeSelf);
            Assert.Equal(money, m_Store.m_MoneyPrice.text);
        }
        Assert.Empty(Errors);
    }

    // Buying with coins: timed for the set minutes, equipped, paid, sounded, saved and tracked.
    [Fact]
    public void BuyingWithCoinsEquipsTheWeapon()
    {
        Build();
        Master.m_PlayerSave.AddCurrency(500, false);
        Open();
        Right(1);
        m_Store.BuyWeapon();

        Assert.InRange(Save.GetWeaponTimer(1) - Now, 7199, 7200);
        Assert.Equal(1, Equipped);
        Assert.Equal(350, Coins);
        Assert.True(Scene.Audio.IsSoundPlaying(cAudioManager.eSound.PURCHASE_SOUND));
        Assert.Contains("<m_Currency>350</m_Currency>", File.ReadAllText(Path.Combine(DataPath, "cSaveDataComponent_Player.xml")));
        Assert.Equal("{\"event\":\"weapon_purchase\",\"weapon\":\"DOUBLE_SPIT\",\"free\":false}", LastCall);
        Assert.Empty(Errors);
    }

    // A free weapon is taken instead of coins, with the button sound.
    [Fact]
    public void FreeWeaponIsTakenInsteadOfCoins()
    {
        Build();
        Save.m_FreeWeapons[1] = 1;
        Open();
        Right(1);
        m_Store.BuyWeapon();

        Assert.True(Save.GetFreeWeapons(1) == 0 && Coins == 0);
        Assert.Equal(1, Equipped);
        Assert.True(Scene.Audio.IsSoundPlaying(cAudioManager.eSound.POSITIVE_BUTTON_PRESS));
        Assert.EndsWith("\"free\":true}", LastCall);
    }

    // Too few coins: the out-of-coin popup, no purchase, and the store held until the popup closes.
    [Fact]
    public void TooFewCoinsShowsThePopupAndHolds()
    {
        Build();
        Open();
        Right(1);
        m_Store.BuyWeapon();
        Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.POPUP_OUTOFCOIN_SCREEN) && !m_Store.m_BackButton.activeSelf);

        Master.m_PlayerSave.AddCurrency(500, false);
        m_Store.BuyWeapon();
        Assert.Equal(0, Save.GetWeaponTimer(1));

        Master.m_UIManager.HidePage(cPage.ePage.POPUP_OUTOFCOIN_SCREEN, false);
        Frames(1);
        Assert.True(m_Store.m_BackButton.activeSelf);
        m_Store.BuyWeapon();
        Assert.Equal(350, Coins);
    }

    // A weapon still timed is equipped again for nothing, its timer untouched.
    [Fact]
    public void TimedWeaponIsEquippedAgainForNothing()
    {
        Build();
        Save.SetWeaponTimer(1, Now + 600);
        Master.m_PlayerSave.AddCurrency(500, false);
        Open();
        Right(1);
        m_Store.BuyWeapon();

        Assert.True(Equipped == 1 && Coins == 500);
        Assert.InRange(Save.GetWeaponTimer(1) - Now, 599, 600);
    }

    // A paid weapon starts the native payment and is granted only by the native side's pay success.
    [Fact]
    public void PaidWeaponWaitsForTheNativeReply()
    {
        Build();
        Open();
        Right(2);
        foreach (int amount in new[] { 100, 300, 600 })
        {
            m_Store.BuyWeapon();
            object[] pay = UnityCallImpl.Calls.Last().Args;
            Assert.Equal(new object[] { m_Store.m_CurrentWeapon.ToString(), amount, m_Store.m_WeaponName.text + "(120分钟有效期)" }, new[] { pay[0], pay[3], pay[13] });
            Right(1);
        }
        Frames(60);
        Assert.Equal(-1, Equipped);

        GameObject.Find("JKSdk").SendMessage("paySuccess", "paid");
        Assert.Equal(4, Equipped);
        Assert.InRange(Save.GetWeaponTimer(4) - Now, 7199, 7200);
        Assert.Empty(Errors);
    }

    // A pay success while no store is awake is kept, and the store that wakes later grants it.
    [Fact]
    public void PaySuccessIsKeptForAStoreNotYetAwake()
    {
        Build();
        GameObject later = UnityEngine.Object.Instantiate(StorePage);
        Open();
        Right(4);
        m_Store.BuyWeapon();
        UnityEngine.Object.Destroy(m_Store.gameObject);

        GameObject.Find("JKSdk").SendMessage("paySuccess", "paid");
        Assert.True(cMasterManager.HavePaySuccessGoodId == 4 && Save.GetWeaponTimer(4) == 0);

        later.SetActive(true);
        Assert.Equal(-1, cMasterManager.HavePaySuccessGoodId);
        Assert.Equal(4, Equipped);
    }

    // A pay success kept from the last session is granted when the next scene wakes, on top of the saved data.
    [Fact]
    public void KeptPaySuccessIsGrantedOnTheSavedData()
    {
        Build();
        Master.m_PlayerSave.AddCurrency(500, true);
        Engine.Reset();
        cMasterManager.HavePaySuccessGoodId = 4;
        Build();
        Assert.Equal(500, Coins);
        Assert.Equal(4, Equipped);
        Assert.Equal(-1, cMasterManager.HavePaySuccessGoodId);
    }
}
