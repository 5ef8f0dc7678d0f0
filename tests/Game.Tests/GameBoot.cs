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

    /// <summary>The page that was open, and whether it was active, once the boot had run.</summary>
    public static string PageAfterBoot;
    public static bool PageActiveAfterBoot;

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
        PageAfterBoot = PageManager.Instance.GetCurPageName();
        PageActiveAfterBoot = PageManager.Instance.CurActivePage != null && PageManager.Instance.CurActivePage.gameObject.activeInHierarchy;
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
