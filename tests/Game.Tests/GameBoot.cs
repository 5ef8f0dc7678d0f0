namespace Game.Tests;

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Boots the game in-process once per test run, through the player's own scene builders, as the start does.
/// </summary>
public static class GameBoot
{
    private static bool _booted;

    public static void Boot()
    {
        if (_booted)
        {
            return;
        }
        _booted = true;
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Scenes.Register();
        Engine.LoadScene(Scenes.Boot);
        RunUntil(() => PageManager.Instance.GetCurPageName() == "GameMainPage", 900);
    }

    /// <summary>Runs frames until done answers true; answers whether it did within maxFrames.</summary>
    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            Engine.Frame();
        }
        return done();
    }
}
