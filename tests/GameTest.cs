using System;
using System.IO;
using GardHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that host/ builds, with a data folder of its own; one at a time, as the engine's state is static.
public abstract class GameTest : IDisposable
{
    protected readonly string data_folder = Path.Combine(Path.GetTempPath(), "gard-test-" + Guid.NewGuid().ToString("N"));
    protected Scene scene;

    protected GameTest()
    {
        Application.persistentDataPath = data_folder;
        scene = new Scene();
    }

    public void Dispose()
    {
        Directory.Delete(data_folder, true);
    }

    // Clicks or types each line as the console does, failing on a line that the host refuses.
    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(scene.Run(line));
        }
    }

    // A new run of the program on the same data folder.
    protected void Restart()
    {
        scene = new Scene();
    }

    protected sct_board board => scene.Script<sct_board>("board");

    protected bool Active(string screen) => scene.canvases[screen].activeSelf;

    protected string Screen => scene.Screen();
}
