namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using FrameWork;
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
            // an earlier test may have left the UI scene loaded but not yet entered
            RunUntil(() => Engine.CurrentScene != "UIScene" || PageManager.Instance.IsInUIScene, 600);
            return;
        }
        _booted = true;
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        // the chapter and weapon downloads that pages start come from the test files
        Environment.SetEnvironmentVariable("GAME_DOWNLOAD_URL", new Uri(Path.Combine(AppContext.BaseDirectory, "DownloadServer") + "/").AbsoluteUri);
        Scenes.Register();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, TutorialDone);
        Engine.LoadScene(Scenes.Boot);
        RunUntil(() => PageManager.Instance.GetCurPageName() == "GameMainPage", 900);
        PageAfterBoot = PageManager.Instance.GetCurPageName();
        PageActiveAfterBoot = PageManager.Instance.CurActivePage != null && PageManager.Instance.CurActivePage.gameObject.activeInHierarchy;
        // the first weapon, which the tutorial has a new player buy and equip
        Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(101021, 1, false, 1, a => { }, null);
        Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponEquipState.Primary, 101021, () => { }, null);
    }

    // Before the player's data is loaded, marks the tutorial done through the game's own module 300 save, so that
    // the tests start from the main page (TutorialTests plays the tutorial from a fresh start in its own run).
    private static object[] TutorialDone(bool hasCallback, params object[] options)
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, TutorialDone);
        Dictionary<string, string> data = new Dictionary<string, string>
        {
            { "pid", Singleton<DBManager>.Instance.execute("select id from player")[0]["id"].ToString() },
            { "type", "300" }, { "Int_1", ((int)TutorialPhase.End).ToString() }, { "Int_2", "0" }, { "Int_3", "0" },
            { "Int_4", "0" }, { "Int_5", "0" }, { "Int_6", "0" }
        };
        module_state.Instance.UpdateModule_State(data, d => { });
        return null;
    }

    /// <summary>
    /// Back down the page stack to the main page, as the back button goes, from wherever an earlier test left it
    /// (a page revisited by GoPage keeps its old place in the stack).
    /// </summary>
    public static void ToMainPage()
    {
        Boot();
        System.Reflection.FieldInfo stack = typeof(PageManager).GetField("_pageStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        System.Collections.IList pages = (System.Collections.IList)stack.GetValue(PageManager.Instance);
        for (int i = 0; i < 10 && pages.Count > 1 && ((PageManager.PageData)pages[pages.Count - 1]).name != "GameMainPage"; i++)
        {
            PageManager.Instance.Back();
            Engine.RunFrames(30);
        }
        PageManager.Instance.GoPage("GameMainPage");
        Engine.RunFrames(30);
    }

    /// <summary>The player's row as the game holds it.</summary>
    public static UserRoleSrvData Player
    {
        get { return Singleton<UserRoleManager>.Instance.userRoleInfo.srvData; }
    }

    /// <summary>The game's receiver of the Java side's replies.</summary>
    public static SDK.UACommunication Java
    {
        get { return GameObject.Find("UACommunication").GetComponent<SDK.UACommunication>(); }
    }

    /// <summary>The player's money of a player_money column, as stored.</summary>
    public static int Money(string column)
    {
        return Convert.ToInt32(Singleton<DBManager>.Instance.execute("select " + column + " from player_money where player_id = 39")[0][column]);
    }

    /// <summary>Out of a battle by the HUD's way back, until the UI scene is entered.</summary>
    public static bool LeaveBattle()
    {
        if (PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.GoSelectLevelPage();
        }
        return RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.IsInUIScene, 900);
    }

    /// <summary>The stage map, entered afresh (its page lays out its chapter panel and mode buttons on entry).</summary>
    public static SurvivalModePage ToStageMap()
    {
        Boot();
        Xunit.Assert.True(LeaveBattle());
        PageManager.Instance.GoPage("SurvivalModePage");
        Engine.RunFrames(30);
        return UnityEngine.Object.FindObjectOfType<SurvivalModePage>();
    }

    /// <summary>Typed commands in this process, as the player program reads them; answers what they printed.</summary>
    public static string Type(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Engine.RunCommands(new StringReader(string.Join("\n", commands)), output);
        return output.ToString();
    }

    /// <summary>A copy of the tests' player data (the tutorial done), under the name given, for the program to start on.</summary>
    public static string CopyOfTheData(string name)
    {
        string copy = Path.Combine(Path.GetTempPath(), "game-tests-" + name + "-" + Environment.ProcessId);
        if (Directory.Exists(copy))
        {
            Directory.Delete(copy, true);
        }
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(copy, Path.GetRelativePath(Application.persistentDataPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        return copy;
    }

    /// <summary>The program itself with the typed commands, started on the data folder; answers what it printed.</summary>
    public static string Play(string data, params string[] commands)
    {
        System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + typeof(Scenes).Assembly.Location + "\"");
        start.WorkingDirectory = AppContext.BaseDirectory;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.Environment["GAME_DATA_PATH"] = data;
        // the weapon files that the armory fetches come from the test files
        start.Environment["GAME_DOWNLOAD_URL"] = new Uri(Path.Combine(AppContext.BaseDirectory, "DownloadServer") + "/").AbsoluteUri;
        using (System.Diagnostics.Process program = System.Diagnostics.Process.Start(start))
        {
            program.StandardInput.Write(string.Join("\n", commands) + "\n");
            program.StandardInput.Close();
            string output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            return output;
        }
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
