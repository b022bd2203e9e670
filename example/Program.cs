using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene, brings up the title state through the transition, plays a run in
/// which a weapon pickup is shot and collected, shows the results, and prints what the scripts do.
/// </summary>
public static class Program
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(1f / 30f);
            Thread.Sleep(2);
        }
    }

    static Collider Tagged(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        return go.AddComponent<BoxCollider>();
    }

    public static int Main(string[] args)
    {
        int errors = 0;
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
            {
                errors++;
            }
        };

        // Seeded so that each start plays the same run.
        UnityEngine.Random.InitState(7);
        string dataPath = Path.Combine(Path.GetTempPath(), "llama-example-" + Guid.NewGuid().ToString("N"));
        Scene scene = Scene.Build(dataPath);
        cMasterManager master = cMasterManager.GetInstance();
        cGameManager game = master.m_GameManager;
        cUIManager ui = master.m_UIManager;
        Engine.Frame(0f);
        Console.WriteLine("Woke in state " + game.GetState() + "; next free gift in " + master.m_FreeGiftManager.GetTimeTillNextFreeGift() + " s");

        game.StartState(cGameManager.eState.TITLE_SCREEN, true);
        for (int frame = 15; frame <= 60; frame += 15)
        {
            Frames(15);
            Console.WriteLine("Frame " + frame + ": state " + game.GetState() + ", title page " + ui.IsPageActive(cPage.ePage.TITLE_SCREEN)
                + ", transition page " + ui.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        }

        game.StartState(cGameManager.eState.PLAYING, false);
        Console.WriteLine("Run started in " + master.m_EnvironmentManager.GetCurrentEnvironment().name);
        while (!scene.WeaponPickup.gameObject.activeSelf)
        {
            Frames(1);
        }
        Console.WriteLine("A weapon box of " + scene.WeaponPickup.GetWeaponType() + " crosses the screen");
        Frames(10);
        scene.WeaponPickup.SendMessage("OnTriggerEnter", Tagged("PlayerProjectile"));
        Console.WriteLine("Shot: the box breaks into a star");
        scene.WeaponPickup.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
        Frames(1);
        Console.WriteLine("Collected " + scene.WeaponPickup.GetWeaponType() + ": the player's spit weapon is " + scene.Player.GetWeaponScript().GetWeaponType()
            + ", weapon name page " + ui.IsPageActive(cPage.ePage.WEAPON_NAME_SCREEN));

        game.m_Score = 30000;
        cSaveDataComponent_Player.GetInstance().GetSaveData().m_LlamaPodPendingScore = 30000;
        ui.m_ResultsScreen.m_PlayerScore = 30000;
        ui.m_ResultsScreen.m_PlayerScoreUnranked = 30000;
        game.StartState(cGameManager.eState.RESULTS, true);
        Frames(150);
        Console.WriteLine("Results: state " + game.GetState() + ", score shown " + ui.m_ResultsScreen.m_ScoreText.text
            + ", llama pod bar " + ui.m_ResultsScreen.m_LlamaPodProgressBar.sizeDelta.x);
        Frames(60);
        Console.WriteLine("Then: state " + game.GetState() + ", coins " + cSaveDataComponent_Player.GetInstance().GetCurrency());

        Engine.Reset();
        Directory.Delete(dataPath, true);
        Console.WriteLine("Errors logged: " + errors);
        return errors == 0 ? 0 : 1;
    }
}
