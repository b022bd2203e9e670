using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and the example's scene, woken and started, with its own
/// save folder. Logged errors and exceptions are collected.
/// </summary>
[Collection("Engine")]
public abstract class SceneTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "llama-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
    protected Scene Scene;
    protected cMasterManager Master;

    protected SceneTest()
    {
        Engine.Reset();
        cMasterManager.HavePaySuccessGoodId = -1;
        Application.logMessageReceived += OnLog;
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>Builds the scene and runs its first frame (Start).</summary>
    protected void Build(string serverUrl = "http://127.0.0.1:9")
    {
        Scene = Scene.Build(DataPath, serverUrl);
        Master = cMasterManager.GetInstance();
        Engine.Frame(0f);
    }

    protected static void Frames(int count, float deltaTime = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
        }
    }

    /// <summary>Runs frames, a little apart, until done holds (a second at most), as a download needs.</summary>
    protected static void PollUntil(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            System.Threading.Thread.Sleep(5);
            Frames(1);
        }
        Assert.True(done());
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
        {
            Errors.Add(condition + "\n" + stackTrace);
        }
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
