using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a player does: the scenes that example/ builds, in a save folder of the test's own.
public abstract class Play : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Application.persistentDataPath = dir;
        Launch();
    }

    // A new run of the program on the same save folder.
    protected static void Launch(Action beforeFirstFrame = null)
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        beforeFirstFrame?.Invoke();
        Engine.Frames(3);
    }

    protected static string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Commands.Execute));
    }

    // Picks the mode and starts the level by its button; with ads, the level draws the one-in-three interstitial.
    protected static void StartLevel(string mode, int level, bool ads = false)
    {
        Do("GameMode Mode" + mode);
        if (ads)
        {
            int seed = 0;
            do
            {
                UnityEngine.Random.InitState(++seed);
            }
            while (UnityEngine.Random.Range(0, 3) != 1);
            UnityEngine.Random.InitState(seed);
        }
        Do((mode == "MultiArea" ? "Multi" : mode) + "/" + level + " StartLevel");
    }

    protected static string Logged(params string[] lines)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do(lines);
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    protected static int Money => PersistentData.instance && !Garage.instance ? PersistentData.instance.playerMoney : Garage.instance.PlayerMoney;

    public void Dispose()
    {
        Engine.Reset();
        Time.timeScale = 1;
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }
}
