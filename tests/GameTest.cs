/*
 * Base of the tests: a fresh host with its own save folder for each test, the example's scenes
 * registered, and no exception logged by the game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    static GameTest() { Scenes.Register(); }

    protected GameTest() { Host.Reset(dataPath); }

    /// <summary>A new run of the program on the same saved data.</summary>
    protected void Restart() { Host.Reset(dataPath); }

    protected static bool Logged(string line) { return Host.Log.Contains(line); }

    protected static int Count(string line) { return Host.Log.Count(l => l == line); }

    public void Dispose()
    {
        Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
        Directory.Delete(dataPath, true);
    }
}
