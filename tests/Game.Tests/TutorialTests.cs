namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FrameWork;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    private static UserRoleSrvData Player
    {
        get { return Singleton<UserRoleManager>.Instance.userRoleInfo.srvData; }
    }

    [Fact]
    public void ASpentEpComesBackAfterItsRecoveryTimeAtGameSpeed()
    {
        GameBoot.ToMainPage();
        UserRoleManager roles = Singleton<UserRoleManager>.Instance;
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", Player.id.ToString() }, { "num", "-1" } }, d => { });
        int ep = Player.ep;
        roles.InitEp(null);
        Assert.True(GameBoot.RunUntil(() => roles.IsGetNetTime && roles.IsStartEpTime, 300));

        // each frame is 1/30 s: the countdown's seconds less two pass with the EP still spent
        int frames = (int)((roles.willtime - roles.currnettime) * 30);
        Engine.RunFrames(frames - 60);
        Assert.Equal(ep, Player.ep);
        Engine.RunFrames(120);
        Assert.Equal(ep + 1, Player.ep);
    }

    private const string Lesson = "BattleUI/TutorialShoot(Clone)";

    // The program itself with the typed commands, on a fresh data folder or on the one the last run left; answers what
    // it printed. (The tests' own boot has the tutorial marked done, so a new player is played here.)
    private static string Play(bool fresh, params string[] commands)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests-fresh-" + Environment.ProcessId);
        if (fresh && Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Scenes).Assembly.Location + "\"");
        start.WorkingDirectory = AppContext.BaseDirectory;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.Environment["GAME_DATA_PATH"] = data;
        using (Process program = Process.Start(start))
        {
            program.StandardInput.Write(string.Join("\n", commands) + "\n");
            program.StandardInput.Close();
            string output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void AFreshPlayerGetsTheShootingLessonThenTheWeaponLesson()
    {
        string output = Play(true, "frames 300", "click BattleUI/indicator/TaskShowUIObj CloseTaskShow", "frames 10", "show " + Lesson,
            "click " + Lesson + "/Step0/Button NextStep", "frames 10", "show " + Lesson,
            "click BattleUI/control/SniperSlider set_value 1", "frames 10", "show " + Lesson,
            "click BattleUI GoSelectLevelPage", "frames 300", "show UIRoot/MainUIRoot/TutorialUI");

        // level 100001 in the tutorial's scene; the lesson's step on show after each tap (the soldier takes aim at the
        // enemy by himself between the first and the second)
        Assert.Contains("LoadScene------------------------------------------2 ：" + GameRoot.TUTORIAL_01, output);
        int step0 = output.IndexOf("\n  Step0\n");
        int step2 = output.IndexOf("\n  Step2\n");
        int step3 = output.IndexOf("\n  Step3\n");
        Assert.True(step0 > 0 && step2 > step0 && step3 > step2, output);
        // back on the weapon page (as the win page leads), the new player's next phase is saved in module 300 and its
        // lesson shows
        Assert.Contains("TutorialUI\n  TutorialEquipWeapon(Clone)\n", output);

        // started again, the player is no longer new: the phase comes from module 300 and the game opens the main page
        output = Play(false, "frames 300", "show UIRoot/MainUIRoot");
        Assert.DoesNotContain(GameRoot.TUTORIAL_01, output);
        Assert.Contains("GameMainPage(Clone)", output);
    }
}
