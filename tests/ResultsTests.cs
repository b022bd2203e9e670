using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Ach = cSaveDataComponent_Achievements.eAchievements;
using Player = cSaveDataComponent_Player;
using Tut = cTutorialManager.eTutorialIndex;

// The results screen, save data and achievements.
public class ResultsTests : SceneTest
{
    Player.cSaveDataPlayer Save => Master.m_PlayerSave.GetSaveData();
    cUIManager UI => Master.m_UIManager;
    cResultsScreen Results => UI.m_ResultsScreen;
    const Player.ePlayerSettings NewAchievement = Player.ePlayerSettings.PLAYER_HAS_NEW_ACHIEVEMENT_TO_SEE;
    static float[] Progress => cSaveDataComponent_Achievements.GetInstance().GetSaveData().m_AchievementProgressData;

    // As the host after a run: the pending score, the screen's scores and the coins; then the results page is shown.
    void ShowResults(int score, int coins = 0, bool podTutorialDone = true)
    {
        Save.m_TutorialsCompleted[(int)Tut.TUTORIAL_LLAMAPOD] = podTutorialDone;
        Save.m_Currency = coins;
        Save.m_LlamaPodPendingScore = Master.m_GameManager.m_Score = score;
        Results.m_PlayerScore = Results.m_PlayerScoreUnranked = score;
        UI.HidePage(cPage.ePage.RESULTS_SCREEN, false);
        UI.ShowPage(cPage.ePage.RESULTS_SCREEN);
    }

    // A score is consumed and saved, counts up into the bar with SCORE_COUNTUP and input blocked, and moves the score achievements.
    [Fact]
    public void ScoreCountsUpIntoThePodBar()
    {
        Build();
        ShowResults(5000);
        Assert.Contains("<m_LlamaPodProgress>5000<", File.ReadAllText(Path.Combine(DataPath, "cSaveDataComponent_Player.xml")));
        Frames(1);
        Assert.False(Results.AllowInput());
        Assert.True(Scene.Audio.IsSoundPlaying(cAudioManager.eSound.SCORE_COUNTUP));
        Assert.InRange(int.Parse(Results.m_ScoreText.text), 1, 4999);

        Frames(16);
        Assert.True(Results.AllowInput());
        Assert.Equal("5000", Results.m_ScoreText.text);
        Assert.Equal(765f, Results.m_LlamaPodProgressBar.sizeDelta.x, 2);
        Frames(1);
        Assert.True(Results.m_PlayButton.activeSelf);
        Assert.False(Scene.Audio.IsSoundPlaying(cAudioManager.eSound.SCORE_COUNTUP));
        Assert.Equal(1f, Progress[(int)Ach.SCORE_1000_POINTS]);
        Assert.True(Save.GetPlayerSetting(NewAchievement));
        Assert.Empty(Errors);
    }

    // A held touch speeds a 5 s count up tenfold; numbers follow the device culture when m_bFontCultureNumbers.
    [Fact]
    public void HeldTouchSpeedsTheCountAndCultureNumbers()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Build();
            Master.m_TweakablesManager.m_bFontCultureNumbers = true;
            Master.m_TweakablesManager.m_LlamaPodScoreTarget = 10000;
            ShowResults(55555);
            Input.SetTouches(new Touch { position = new Vector2(500f, 500f), phase = TouchPhase.Stationary });
            Frames(16);
            Assert.True(Results.AllowInput());
            Assert.Equal("55.555", Results.m_ScoreText.text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // First time: the pod tutorial is activated and the count runs; the bar fills against the run's score,
    // counts the pod and starts LLAMA_POD through the transition.
    [Fact]
    public void PodTutorialRunsAndTheFilledBarStartsTheLlamaPod()
    {
        Build();
        ShowResults(500, 0, false);
        Assert.True(Master.m_TutorialManager.IsTutorialActive(Tut.TUTORIAL_LLAMAPOD));
        Frames(20);
        Assert.Equal("500", Results.m_ScoreText.text);
        Assert.Equal(1530f, Results.m_LlamaPodProgressBar.sizeDelta.x, 2);
        Assert.Equal(1, Save.GetStatAsInt(Player.eStats.LLAMAPOD_COLLECTED, Player.eStatType.SAVE_STAT));
        Assert.True(UI.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Frames(60);
        Assert.Equal(cGameManager.eState.LLAMA_POD, Master.m_GameManager.GetState());
        Assert.True(Master.m_TutorialManager.IsTutorialCompleted(Tut.TUTORIAL_LLAMAPOD));
        Assert.Empty(Errors);
    }

    // No score: saved progress and play button at once; gift timer then gift button; one coin / coins to go
    // or the gacha; the achievement marker; the character hijacked on layer 5 and given back on layer 9.
    [Fact]
    public void NoScoreShowsSavedStateTimerGachaAndCharacter()
    {
        Build();
        Save.m_LlamaPodProgress = 2500;
        ShowResults(0, 99);
        Assert.Equal(382.5f, Results.m_LlamaPodProgressBar.sizeDelta.x, 2);
        Assert.True(Results.m_PlayButton.activeSelf && Results.AllowInput());
        Assert.Equal("00:05:00", Results.m_FreeGiftText.text);
        Assert.False(Results.m_FreeGiftButton.activeSelf);
        Assert.Equal("1 coin to go", Results.m_GachaText.text);
        Assert.False(Results.m_AchievementNotification.activeSelf);
        Assert.Same(Results.m_LlamaHolder.transform, Scene.Llama.transform.parent);
        Assert.Equal((int)cPhysicsManager.eCollisionLayers.UI, Scene.Llama.transform.GetChild(0).gameObject.layer);

        Frames(2, 301f);
        Assert.True(Results.m_FreeGiftButton.activeSelf);
        Assert.False(Results.m_FreeGiftText.enabled);

        Save.SetPlayerSetting(NewAchievement, true);
        ShowResults(0, 40);
        Assert.Equal("60 coins to go", Results.m_GachaText.text);
        Assert.True(Results.m_AchievementNotification.activeSelf);
        ShowResults(0, 100);
        Assert.Equal("Win a llama!", Results.m_GachaText.text);
        Assert.True(Results.m_GachaButton.activeSelf && !Results.m_NoGachaButton.activeSelf);

        Results.RelinquishCharacter();
        Assert.Same(Master.m_CharacterManager.transform, Scene.Llama.transform.parent);
        Assert.Equal(9, Scene.Llama.gameObject.layer);
        Assert.False(Scene.Llama.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    // Kills score (in a boss fight too); an enemy's touch kills the llama and the results come by themselves with
    // the run's score counted into the pod and the table; the next run gives the llama back, alive.
    [Fact]
    public void RunEndsOnAnEnemysTouchAndItsScoreReachesTheResults()
    {
        Build();
        Save.m_TutorialsCompleted[(int)Tut.TUTORIAL_LLAMAPOD] = true;
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        for (int i = 0; i < 30; i++)
        {
            Object.Instantiate(Scene.Enemy.gameObject).GetComponent<cEnemyBehaviour>().Kill();
        }
        Assert.True(Master.m_EnemyManager.IsBossBusy());
        Assert.Equal(300, Master.m_GameManager.GetScore());

        Scene.Player.SendMessage("OnTriggerEnter", Scene.Enemy.GetComponent<Collider>());
        Frames(10);
        Assert.False(UI.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Frames(30);
        Assert.Equal(cGameManager.eState.RESULTS, Master.m_GameManager.GetState());
        Frames(20);
        Assert.Equal("300", Results.m_ScoreText.text);
        Assert.Equal(45.9f, Results.m_LlamaPodProgressBar.sizeDelta.x, 2);
        Assert.Equal(300, Save.GetLlamaPodProgress());
        Assert.Equal(300, cSaveDataComponent_HighScores.GetInstance().GetHighScore(9));

        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        Assert.Same(Master.m_CharacterManager.transform, Scene.Llama.transform.parent);
        Frames(30);
        Assert.True(Scene.Llama.gameObject.activeSelf && !Scene.Llama.IsDead());
        Assert.Equal(cGameManager.eState.PLAYING, Master.m_GameManager.GetState());
        Assert.Empty(Errors);
    }

    // The table is seeded once (times the multiplier, preset names, then AAA) and takes scores at their rank.
    [Fact]
    public void HighScoresAreSeededOnceAndRanked()
    {
        Build();
        Master.m_ScoringManager.m_VelroRoNames = new[] { "VEL", "ROR", "OLL" };
        cSaveDataComponent_HighScores table = cSaveDataComponent_HighScores.GetInstance();
        table.GetSaveData().m_LastNameEntered = "PLR";
        Assert.Equal(2, table.TrySetHighScore(3000));
        Assert.Equal(new[] { 5000, 4000, 3000, 3000, 2000, 1500, 1250, 1000, 750, 500 }, table.GetSaveData().m_HighScoreScores);
        Assert.Equal(new[] { "VEL", "ROR", "PLR", "OLL", "AAA" }, Enumerable.Range(0, 5).Select(table.GetHighScoreName));
        Assert.Equal(10, table.TrySetHighScore(100));
        Assert.Equal(0, table.TrySetHighScore(6000, false));
        Assert.Contains(table.GetHighScoreName(0), Master.m_ScoringManager.m_VelroRoNames);
        Assert.Equal("PLR", table.GetHighScoreName(3));
    }

    // Achievement progress is clamped to 0..1 and only rises; SaveGame writes the save data and a new scene loads it back.
    [Fact]
    public void ClampedProgressAndScoresLoadBackInANewScene()
    {
        Build();
        cSaveDataComponent_Achievements achievements = cSaveDataComponent_Achievements.GetInstance();
        Assert.False(achievements.SetAchievementProgress(Ach.KILL_BEARS, -1f));
        Assert.True(achievements.SetAchievementProgress(Ach.KILL_BEARS, 0.4f));
        Assert.False(achievements.SetAchievementProgress(Ach.KILL_BEARS, 0.2f));
        Assert.True(achievements.SetAchievementProgress(Ach.KILL_BEARS, 7f));
        Master.m_PlayerSave.AddCurrency(123, false);
        cSaveDataComponent_HighScores.GetInstance().TrySetHighScore(4500);
        ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();
        Engine.Reset();
        Build();
        Assert.Equal(1f, Progress[(int)Ach.KILL_BEARS]);
        Assert.Equal(123, Master.m_PlayerSave.GetCurrency());
        Assert.Equal(4500, cSaveDataComponent_HighScores.GetInstance().GetHighScore(1));
        Assert.Empty(Errors);
    }

    // A weapon used through its pickup moves USE_ALL_WEAPON_UPGRADES (one of eight weapons).
    [Fact]
    public void WeaponUseMovesItsAchievement()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        Scene.WeaponPickup.Spaff(Vector3.zero, cWeaponManager.eWeapons.BUBBLEGUM_SHIELD, 0f);
        Scene.WeaponPickup.gameObject.SendMessage("OnTriggerEnter", Scene.Player.GetComponent<Collider>());
        Assert.Equal(1f / 8f, Progress[(int)Ach.USE_ALL_WEAPON_UPGRADES]);
        Assert.Empty(Errors);
    }

    // The row shows title, locked text and icon; the bar is offset plus fraction (under 1% empty) with the
    // percentage (hidden under 0.1%); SetComplete shows the unlocked text and icon.
    [Fact]
    public void AchievementItemShowsProgressAndCompletion()
    {
        Build();
        cAchievementItem item = Scene.AchievementItem;
        cAchievementDetails details = new cAchievementDetails { m_Title = "Bears", m_LockedDescription = "Kill bears",
            m_UnlockedDescription = "Bears killed", m_AchievementIcon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero) };
        item.SetUp(details);
        Assert.Equal("Bears", item.m_TitleText.text);
        Assert.Equal("Kill bears", item.m_DescriptionText.text);
        Assert.Same(details.m_AchievementIcon, item.m_Icon.sprite);

        item.SetFillAmount(0.5f);
        Assert.Equal(105f, item.m_FillBarRect.sizeDelta.x, 3);
        Assert.Equal("50.0%", item.m_TextProgress.text);
        item.SetFillAmount(0.005f);
        Assert.Equal(5f, item.m_FillBarRect.sizeDelta.x, 3);
        Assert.True(item.m_TextProgress.gameObject.activeSelf);
        item.SetFillAmount(0.0005f);
        Assert.False(item.m_TextProgress.gameObject.activeSelf);

        item.SetComplete(details);
        Assert.Equal("Bears killed", item.m_DescriptionText.text);
        Assert.True(item.m_IconUnlocked.gameObject.activeSelf && !item.m_Icon.gameObject.activeSelf);
    }
}
