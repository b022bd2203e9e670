/*
 * Runs one scripted session against a locally built scene, stepping the engine frame by frame and
 * printing what the scripts report at each stage. A LocalServer answers the online check, and the
 * Scene is built on a fresh temporary save folder. The session then alternates between sending
 * messages to objects (the billboard callback, trigger hits) and calling Frames until a polled
 * condition holds. Every logged error, exception or assert is counted, and that count decides the
 * exit code.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene, waits on the wait page for the ad SDK's billboard, plays a run in which
/// a weapon pickup is shot and collected and a bomb kills a wave of enemies until one touches the player,
/// shows the results, starts a second run, and prints what the scripts do.
/// </summary>
public static class Program
{
    /// <summary>
    /// Advances the engine by count fixed steps of 1/30 s, so Frames(30) is one simulated second
    /// and Frames(60) is two, whatever the wall-clock speed.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(1f / 30f);
            // The short sleep yields the main thread between frames, so work on other threads,
            // such as the local server's listener loop, can progress while a polling loop waits on
            // it.
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Builds a bare object whose name and tag are both the given tag and returns its box collider,
    /// so it can be passed as the other collider of an OnTriggerEnter message.
    /// </summary>
    static Collider Tagged(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        return go.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Returns 0 when nothing of type Error, Exception or Assert was logged during the session, and
    /// 1 otherwise.
    /// </summary>
    public static int Main(string[] args)
    {
        int errors = 0;
        // Subscribed before the scene is built, so failures raised while its objects wake are
        // counted too.
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
            {
                errors++;
            }
        };

        // Seeded so that each start plays the same run.
        UnityEngine.Random.InitState(7);
        // A new GUID folder per start means the save data always begins empty; it is deleted
        // recursively at the end.
        string dataPath = Path.Combine(Path.GetTempPath(), "llama-example-" + Guid.NewGuid().ToString("N"));
        LocalServer server = new LocalServer();
        // Set before the scene is built, so the online checker's first request to /online gets a
        // 200 with body "ok" instead of a 404.
        server.Pages["/online"] = "ok";
        Scene scene = Scene.Build(dataPath, server.Url);
        cMasterManager master = cMasterManager.GetInstance();
        cGameManager game = master.m_GameManager;
        cUIManager ui = master.m_UIManager;
        Engine.Frame(0f);
        Console.WriteLine("Woke in state " + game.GetState() + ": wait page " + ui.IsPageActive(cPage.ePage.WAIT_FOR_VELRORO_SCREEN)
            + ", please-wait popup " + ui.IsPageActive(cPage.ePage.PLEASE_WAIT_POPUP) + "; next free gift in " + master.m_FreeGiftManager.GetTimeTillNextFreeGift() + " s");

        // The ad SDK shows its billboard once the online check has answered.
        while (!server.HasAnswered("/online"))
        {
            Frames(1);
        }
        Frames(3);
        // The page object is found by name because Scene.Page names each page after its enum
        // value; the message carries the billboard's name as its argument.
        GameObject.Find("WAIT_FOR_VELRORO_SCREEN").SendMessage("BillboardShowing", "more_nick_click");
        Console.WriteLine("Billboard showing: please-wait popup " + ui.IsPageActive(cPage.ePage.PLEASE_WAIT_POPUP) + ", transition page " + ui.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Frames(60);
        Console.WriteLine("Then: state " + game.GetState() + ", title page " + ui.IsPageActive(cPage.ePage.TITLE_SCREEN)
            + ", transition page " + ui.IsPageActive(cPage.ePage.TRANSITION_SCREEN));

        // The title's play button.
        game.StartState(cGameManager.eState.PLAYING, true);
        Frames(30);
        Console.WriteLine("Run started in " + master.m_EnvironmentManager.GetCurrentEnvironment().name + ": state " + game.GetState() + ", llama dead " + scene.Llama.IsDead());
        while (!scene.WeaponPickup.gameObject.activeSelf)
        {
            Frames(1);
        }
        Console.WriteLine("A weapon box of " + scene.WeaponPickup.GetWeaponType() + " crosses the screen");
        Frames(10);
        // The first trigger is a projectile, the second the player's own collider; the message
        // order is what breaks the box before it is collected.
        scene.WeaponPickup.SendMessage("OnTriggerEnter", Tagged("PlayerProjectile"));
        Console.WriteLine("Shot: the box breaks into a star");
        scene.WeaponPickup.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
        Frames(1);
        Console.WriteLine("Collected " + scene.WeaponPickup.GetWeaponType() + ": the player's spit weapon is " + scene.Player.GetWeaponScript().GetWeaponType()
            + ", weapon name page " + ui.IsPageActive(cPage.ePage.WEAPON_NAME_SCREEN));

        // A wave of enemies comes in; the bomb's blast meets all but the last.
        Collider[] wave = new Collider[30];
        for (int i = 0; i < wave.Length; i++)
        {
            // Thirty copies of the scene's enemy are made under the same parent, so they all share
            // its tag and collider.
            wave[i] = UnityEngine.Object.Instantiate(scene.Enemy.gameObject, scene.Enemy.transform.parent).GetComponent<Collider>();
        }
        while (!scene.BombPickup.gameObject.activeSelf)
        {
            Frames(1);
        }
        scene.BombPickup.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
        // Only the first 29 enemies are sent into the blast; the last is kept alive to touch the
        // player afterwards.
        for (int i = 0; i < wave.Length - 1; i++)
        {
            scene.BombPickup.SendMessage("OnTriggerEnter", wave[i]);
        }
        // Killed enemies are counted as the wave's clones whose objects are now inactive.
        Console.WriteLine("A bomb box collected: its blast kills " + Array.FindAll(wave, c => !c.gameObject.activeSelf).Length + " enemies, score " + game.GetScore()
            + ", boss battle " + master.m_EnemyManager.GetCurrentBossBattle().m_BossType);
        Frames(5);
        scene.Player.SendMessage("OnTriggerEnter", wave[wave.Length - 1]);
        Console.WriteLine("An enemy touches the player: the llama dies");
        while (game.GetState() != cGameManager.eState.RESULTS)
        {
            Frames(1);
        }
        Frames(20);
        Console.WriteLine("Results: score shown " + ui.m_ResultsScreen.m_ScoreText.text + ", llama pod bar " + ui.m_ResultsScreen.m_LlamaPodProgressBar.sizeDelta.x
            + " (the pod tutorial's bar), high-score table's last entry " + cSaveDataComponent_HighScores.GetInstance().GetHighScore(9));
        Frames(60);
        Console.WriteLine("Then: state " + game.GetState() + ", coins " + cSaveDataComponent_Player.GetInstance().GetCurrency());

        // The play button.
        game.StartState(cGameManager.eState.PLAYING, true);
        Frames(30);
        Console.WriteLine("Second run: state " + game.GetState() + ", llama dead " + scene.Llama.IsDead() + ", llama with the character manager " + (scene.Llama.transform.parent == master.m_CharacterManager.transform));
        Frames(60);
        Console.WriteLine("Still playing: " + (game.GetState() == cGameManager.eState.PLAYING) + ", score " + game.GetScore());

        Engine.Reset();
        server.Dispose();
        // Removes the save files that both runs wrote, after the engine has been reset and the
        // server closed.
        Directory.Delete(dataPath, true);
        Console.WriteLine("Errors logged: " + errors);
        // The exit code lets a caller tell a clean session from one that logged errors.
        return errors == 0 ? 0 : 1;
    }
}
