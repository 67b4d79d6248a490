/*
 * Sets up the xUnit tests, run one at a time: GameTest resets the engine and points saves at a new
 * temporary folder, forwards scene, frame and command calls to the host, and clears up afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, with its own save folder, as a new player would.
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Clear();
        Application.persistentDataPath = data;
        DataPath.isLoaded = false;
        Debug.quiet = true;
    }

    protected void Start(string scene) { Host.Program.Start(scene); }
    protected void Frames(int n) { Host.Program.Frames(n); }
    protected string Do(string command) { return Host.Program.Command(command); }

    public void Dispose()
    {
        Engine.Clear();
        // A folder the test never created throws DirectoryNotFoundException, an IOException, so it
        // is skipped.
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}
