using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using P = cPage.ePage;
using S = cGameManager.eState;

// The game's pages and small scripts, run through the example scene's pages.
public class PagesTests : SceneTest
{
    cGameManager Game => Master.m_GameManager;
    GameObject Page(P page) => Master.m_UIManager.m_Pages[(int)page];
    const cAudioManager.eSound OutSound = cAudioManager.eSound.SCREEN_TRANSITION_OUT;
    bool Up(P page) => Master.m_UIManager.IsPageActive(page);
    void Show(P page) => Master.m_UIManager.ShowPage(page);
    void Hide(P page) => Master.m_UIManager.HidePage(page, false);

    static void Cutout(Material fx, float xMin, float yMin, float xMax, float yMax)
    {
        float px = 1f / 1080f, py = 1f / 1920f;
        Assert.Equal(xMin + px, fx.GetFloat("_CutoutXMin"), 4);
        Assert.Equal(yMin + py, fx.GetFloat("_CutoutYMin"), 4);
        Assert.Equal(xMax - px, fx.GetFloat("_CutoutXMax"), 4);
        Assert.Equal(yMax - py, fx.GetFloat("_CutoutYMax"), 4);
    }

    // The state changes only when the intro ends; then the out-animation and its sound; the page hides after it.
    [Fact]
    public void TransitionGoesOutOnlyAfterTheIntro()
    {
        Build();
        Animator anim = Page(P.TRANSITION_SCREEN).GetComponent<cTransitionScreen>().m_AnimController;
        Game.StartState(S.RESULTS, true);
        Frames(10);
        Assert.Equal(S.WAIT_FOR_VELRORO, Game.GetState());
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("LlamaTransition_In") && !Scene.Audio.IsSoundPlaying(OutSound));
        Frames(7);
        Assert.Equal(S.RESULTS, Game.GetState());
        Assert.True(Up(P.RESULTS_SCREEN) && !Up(P.WAIT_FOR_VELRORO_SCREEN) && Up(P.TRANSITION_SCREEN));
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("LlamaTransition_Out") && Scene.Audio.IsSoundPlaying(OutSound));
        Frames(20);
        Assert.False(Up(P.TRANSITION_SCREEN));
        Assert.Empty(Errors);
    }

    // Each frame the mask's cutout is the animated rect in the UI camera's viewport, one pixel in.
    [Fact]
    public void TransitionMaskCutoutFollowsTheAnimatedRect()
    {
        Build();
        cTransitionScreen screen = Page(P.TRANSITION_SCREEN).GetComponent<cTransitionScreen>();
        Game.StartState(S.TITLE_SCREEN, true);
        Frames(1);
        Cutout(screen.m_BorderMask.material, 0.25f, 0.25f, 0.75f, 0.75f);
        screen.m_AnimatedTransform.localPosition = new Vector3(270f, 0f, 0f);
        screen.m_AnimatedTransform.sizeDelta = new Vector2(540f, 1920f);
        Frames(1);
        Cutout(screen.m_BorderMask.material, 0.5f, 0f, 1f, 1f);
    }

    // The title's weapon marker follows the save flag on showing; the finger hides during the store tutorial.
    [Fact]
    public void TitleMarkerAndFinger()
    {
        Build();
        cTitleScreen title = Page(P.TITLE_SCREEN).GetComponent<cTitleScreen>();
        var save = Master.m_PlayerSave.GetSaveData();
        var newWeapon = cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_WEAPON_TO_SEE;
        save.SetPlayerSetting(newWeapon, true);
        Show(P.TITLE_SCREEN);
        Assert.True(title.m_WeaponNotification.activeSelf);
        save.SetPlayerSetting(newWeapon, false);
        Hide(P.TITLE_SCREEN);
        Show(P.TITLE_SCREEN);
        Assert.False(title.m_WeaponNotification.activeSelf);

        var storeTutorial = cTutorialManager.eTutorialIndex.TUTORIAL_WEAPON_STORE;
        Master.m_TutorialManager.ActivateTutorial(storeTutorial);
        Frames(1);
        Assert.False(title.m_Finger.activeSelf);
        Master.m_TutorialManager.CompleteTutorial(storeTutorial);
        Frames(1);
        Assert.True(title.m_Finger.activeSelf);
        Assert.Empty(Errors);
    }

    // Showing the wait page checks the connection; while it fails, the offline popup replaces the wait popup.
    [Fact]
    public void WaitPageShowsOfflinePopupWhileOffline()
    {
        using (LocalServer server = new LocalServer())
        {
            Build(server.Url);
            PollUntil(() => Up(P.INTERNET_OFFLINE_POPUP));
            Assert.False(Up(P.PLEASE_WAIT_POPUP));
        }
    }

    // The game waits with the wait popup up; the "more_nick_click" billboard (no other) hides it and goes to the title state.
    [Fact]
    public void WaitPageBillboardGoesToTitle()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Pages["/online"] = "ok";
            Build(server.Url);
            Assert.True(Up(P.WAIT_FOR_VELRORO_SCREEN) && Up(P.PLEASE_WAIT_POPUP));
            PollUntil(() => server.HasAnswered("/online"));
            Frames(2);
            GameObject wait = Page(P.WAIT_FOR_VELRORO_SCREEN);
            wait.SendMessage("BillboardShowing", "other_scope");
            Frames(20);
            Assert.True(Up(P.PLEASE_WAIT_POPUP) && !Up(P.TRANSITION_SCREEN));
            Assert.Equal(S.WAIT_FOR_VELRORO, Game.GetState());
            wait.SendMessage("BillboardShowing", "more_nick_click");
            Assert.True(!Up(P.PLEASE_WAIT_POPUP) && Up(P.TRANSITION_SCREEN));
            Frames(20);
            Assert.Equal(S.TITLE_SCREEN, Game.GetState());
            Assert.Empty(Errors);
        }
    }

    // The weapon name page shows the last collected weapon's name and hides after its hold time (3 s).
    [Fact]
    public void WeaponNameShowsNameThenHides()
    {
        Build();
        Master.m_WeaponManager.SetLastWeaponCollected(cWeaponManager.eWeapons.TRIPLE_SPIT);
        Show(P.WEAPON_NAME_SCREEN);
        Assert.Equal("TRIPLE_SPIT", Page(P.WEAPON_NAME_SCREEN).GetComponent<cWeaponNameScreen>().m_WeaponText.text);
        Frames(80);
        Assert.True(Up(P.WEAPON_NAME_SCREEN));
        Frames(15);
        Assert.False(Up(P.WEAPON_NAME_SCREEN));
        Assert.Empty(Errors);
    }

    // Screenshot page shows the screen taken by TakeScreenShot; unlock-all only for ".elnerex."; the velroro panel as tall as its text.
    [Fact]
    public void ScreenShotSettingsAndResizer()
    {
        Build();
        Master.m_ScreenShotManager.TakeScreenShot();
        Frames(1);
        Show(P.SCREENSHOT_SCREEN);
        Sprite sprite = Page(P.SCREENSHOT_SCREEN).GetComponent<cScreenShotScreen>().m_ScreenShot.sprite;
        Assert.Equal((1080, 1920), (sprite.texture.width, sprite.texture.height));
        Assert.Equal((1080f, 1920f), (sprite.rect.width, sprite.rect.height));

        GameObject button = Page(P.SETTINGS_SCREEN).GetComponent<cSettingsScreen>().m_DebugUnlockAllButton;
        Application.identifier = "com.elnerex.llama";
        Show(P.SETTINGS_SCREEN);
        Assert.True(button.activeSelf);
        Hide(P.SETTINGS_SCREEN);
        Application.identifier = "com.example.llamagame";
        Show(P.SETTINGS_SCREEN);
        Assert.False(button.activeSelf);

        RectTransform panel = (RectTransform)Scene.Resizer.transform;
        panel.sizeDelta = new Vector2(500f, 10f);
        Scene.Resizer.m_VelroroText.SetText("a\nb\nc");
        Frames(1);
        Assert.Equal((500f, 108f), (panel.sizeDelta.x, panel.sizeDelta.y));
    }

    public override void Dispose() { Application.streamingAssetsPath = null; base.Dispose(); }

    string LocalText() => File.ReadAllText(Scene.PageUpdater.LocalPath);

    class Receiver : MonoBehaviour
    {
        public List<bool> Results = new List<bool>();
        void OnPageUpdated(bool success) { Results.Add(success); }
    }

    // StreamingAssets holds "bundled"; the receiver sits on the updater's parent page, which is shown.
    Receiver StartUpdater(string serverUrl)
    {
        string streaming = Path.Combine(DataPath, "StreamingAssets");
        Directory.CreateDirectory(streaming);
        File.WriteAllText(Path.Combine(streaming, "changes.htm"), "bundled");
        Application.streamingAssetsPath = streaming;
        Build(serverUrl);
        Receiver receiver = Page(P.SUMMARY_OF_CHANGES_SCREEN).AddComponent<Receiver>();
        Show(P.SUMMARY_OF_CHANGES_SCREEN);
        return receiver;
    }

    // With no local copy the bundled page is copied, then downloaded over; true reaches the parent.
    [Fact]
    public void PageUpdaterCopiesThenRefreshes()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Pages["/changes.htm"] = "remote";
            Receiver receiver = StartUpdater(server.Url);
            Scene.PageUpdater.UpdatePage();
            Assert.Equal("bundled", LocalText());
            PollUntil(() => receiver.Results.Count > 0);
            Assert.Equal(new[] { true }, receiver.Results);
            Assert.Equal("remote", LocalText());
            Assert.Empty(Errors);
        }
    }

    // An error or an empty body reports false and keeps the copy; an existing copy is not re-seeded.
    [Fact]
    public void PageUpdaterFailedRefreshKeepsCopy()
    {
        using (LocalServer server = new LocalServer())
        {
            Receiver receiver = StartUpdater(server.Url);
            Scene.PageUpdater.UpdatePage();
            PollUntil(() => receiver.Results.Count > 0);
            Assert.Equal("bundled", LocalText());

            server.Pages["/changes.htm"] = "";
            File.WriteAllText(Scene.PageUpdater.LocalPath, "old");
            Scene.PageUpdater.UpdatePage();
            PollUntil(() => receiver.Results.Count > 1);
            Assert.Equal(new[] { false, false }, receiver.Results);
            Assert.Equal("old", LocalText());
            Assert.Empty(Errors);
        }
    }
}
