// Helpers for the tests: a fresh world a test, the example's scenes, frames and lookups.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    protected const float Frame = 1f / 60f;
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "parkour-tests-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveFolder))
            Directory.Delete(saveFolder, true);
    }

    protected static GameManager Manager { get { return GameManager.managerInstance; } }

    /// <summary>Loads the scene at the end of a frame and runs one more frame, so that Start has run.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Wait(2 * Frame);
    }

    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
            Engine.RunFrame(Frame);
    }

    protected static GameObject Find(string path) { return Program.Find(path); }

    protected static T Get<T>(string path) { return Program.Find(path).GetComponent<T>(); }
}
