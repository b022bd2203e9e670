using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene, brings up the title state through the transition, runs frames and
/// prints what the scripts do.
/// </summary>
public static class Program
{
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

        string dataPath = Path.Combine(Path.GetTempPath(), "llama-example-" + Guid.NewGuid().ToString("N"));
        Scene scene = Scene.Build(dataPath);
        cMasterManager master = cMasterManager.GetInstance();
        Engine.Frame(0f);
        Console.WriteLine("State: " + master.m_GameManager.GetState());

        master.m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN, true);
        Console.WriteLine("Transition page up: " + master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        for (int frame = 1; frame <= 90; frame++)
        {
            Engine.Frame(1f / 30f);
            if (frame % 15 == 0)
            {
                Console.WriteLine("Frame " + frame + ": state " + master.m_GameManager.GetState()
                    + ", title page " + master.m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN)
                    + ", transition page " + master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN)
                    + ", next gift in " + master.m_FreeGiftManager.GetTimeTillNextFreeGift() + " s");
            }
        }

        master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        for (int frame = 1; frame <= 180; frame++)
        {
            Engine.Frame(1f / 30f);
        }
        Console.WriteLine("Playing: weapon pickup active " + scene.WeaponPickup.gameObject.activeSelf
            + ", bomb pickup active " + scene.BombPickup.gameObject.activeSelf
            + ", player weapon " + master.m_CharacterManager.m_CharacterController.GetWeaponScript().GetWeaponType()
            + ", environment " + master.m_EnvironmentManager.GetCurrentEnvironment().name);

        Engine.Reset();
        Directory.Delete(dataPath, true);
        Console.WriteLine("Errors logged: " + errors);
        return errors == 0 ? 0 : 1;
    }
}
