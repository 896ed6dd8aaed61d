/*
 * Test base class that gives every test its own save folder named with a GUID, sends Console
 * output into output so tests can check logged lines, and fixes the random seed to 7 so rolls
 * repeat. Dispose restores the console and removes the folder. Tests run one at a time because the
 * console and the game's static state are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example host on an empty save folder, in the main menu, and drives it with the
/// commands a player types.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Host.Start(folder);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The Exists check avoids an exception when no folder was created, and the recursive
        // delete also removes the save files.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    protected static GameController Game => GameController.Instance;

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static void Load(int buildIndex)
    {
        // LoadScene only finishes on the next frame, so one frame is run before the caller sees
        // the new scene.
        SceneManager.LoadScene(buildIndex);
        Run("frames 1");
    }

    protected static void Endless() => Run("click Menu StartEndlessMode", "frames 2");

    /// <summary>
    /// The frame after release lets the weapon handle the button going up.
    /// </summary>
    protected static void Fire(int frames = 1) => Run("hold Fire", "frames " + frames, "release Fire", "frames 1");
}
