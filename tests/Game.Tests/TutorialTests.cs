namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrameWork;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ASpentEpComesBackAfterItsRecoveryTimeAtGameSpeed()
    {
        GameBoot.ToMainPage();
        UserRoleManager roles = Singleton<UserRoleManager>.Instance;
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", GameBoot.Player.id.ToString() }, { "num", "-1" } }, d => { });
        int ep = GameBoot.Player.ep;
        roles.InitEp(null);
        Assert.True(GameBoot.RunUntil(() => roles.IsGetNetTime && roles.IsStartEpTime, 300));

        // each frame is 1/30 s: the countdown's seconds less two pass with the EP still spent
        int frames = (int)((roles.willtime - roles.currnettime) * 30);
        Engine.RunFrames(frames - 60);
        Assert.Equal(ep, GameBoot.Player.ep);
        Engine.RunFrames(120);
        Assert.Equal(ep + 1, GameBoot.Player.ep);
    }

    // The program itself with the typed commands, on a fresh data folder or on the one the last run left; answers what
    // it printed. (The tests' own boot has the tutorial marked done, so a new player is played here.)
    private static string Play(bool fresh, params string[] commands)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests-fresh-" + Environment.ProcessId);
        if (fresh && Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        return GameBoot.Play(data, commands);
    }

    [Fact]
    public void AFreshPlayerPlaysTheTutorialThroughToItsEnd()
    {
        const string lesson = "BattleUI/TutorialShoot(Clone)";
        const string weapons = "UIRoot/MainUIRoot/TutorialUI/TutorialEquipWeapon(Clone)";
        const string shop = "UIRoot/MainUIRoot/WeaponSystemPage(Clone)";
        List<string> commands = new List<string> { "frames 300", "click BattleUI/indicator/TaskShowUIObj CloseTaskShow",
            "click " + lesson + "/Step0/Button NextStep", "frames 10", "click BattleUI/control/SniperSlider set_value 1", "frames 10" };
        // the shooting lesson: the soldier takes aim by himself; headshots until the enemy falls, then the lesson's win
        // page leads to the armory
        for (int i = 0; i < 5; i++)
        {
            commands.AddRange(new[] { "click BattleUI/control/Fire", "frames 60" });
        }
        commands.AddRange(new[] { "click " + lesson + " NextStep", "frames 30", "show BattleUI/BattleUIRoot",
            "click BattleUI/BattleUIRoot/WinPage(Clone)/NextBtn OnClickOK", "frames 300", "show " + weapons,
            // the weapon lesson: to the weapons page, buy the first rifle, equip it, back to the armory
            "click " + weapons + "/Step0/Button NextStep", "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/_3Dshow GoWeaponSystemPage",
            "frames 60", "click " + shop + "/NoBuy OnBuyBtnClick", "frames 60", "click " + shop + "/Unfitted ReplaceBtnClicked",
            "frames 60", "click " + weapons + "/Step4/Button NextStep", "click " + weapons + "/Step5/Button NextStep",
            // the heartbeat lesson comes with the first stage's battle
            "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/button GoSurvivalModePage", "frames 60",
            "click UIRoot/MainUIRoot/SurvivalModePage(Clone)/infowidget/StartButton AttackBtnClicked", "frames 150",
            "show BattleUI", "click BattleUI/indicator/TaskShowUIObj CloseTaskShow" });
        for (int i = 0; i < 5; i++)
        {
            commands.AddRange(new[] { "click BattleUI/control/Fire", "frames 60" });
        }
        commands.Add("frames 300");
        string output = Play(true, commands.ToArray());

        Assert.Contains("LoadScene------------------------------------------2 ：" + GameRoot.TUTORIAL_01, output);
        Assert.Contains("BattleUIRoot\n  WinPage(Clone)\n", output);
        Assert.Contains("TutorialEquipWeapon(Clone)\n  IOSBang\n  Step0\n", output);
        Assert.Contains("  TutorialHeartbeat(Clone)\n", output);
        Assert.DoesNotContain("nothing active", output);

        // started again, the player is no longer new: the heartbeat battle's win saved the next phase in module 300,
        // whose lesson the armory shows; a part upgrade on the weapons page ends it, and the skill lesson comes with the
        // next battle (1-2), the second skill lesson with 1-3 after the stage map's lesson, the reward lesson with its
        // win, the blacklist lesson with 1-4's
        const string parts = "UIRoot/MainUIRoot/TutorialUI/TutorialUpgradeWeaponPart(Clone)";
        const string start = "click UIRoot/MainUIRoot/SurvivalModePage(Clone)/infowidget/StartButton AttackBtnClicked";
        commands = new List<string> { "frames 300", "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100",
            "show UIRoot/MainUIRoot/TutorialUI", "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/_3Dshow GoWeaponSystemPage",
            "frames 60", "click " + shop + "/Image2 partbtn 3", "frames 60",
            "click UIRoot/MainUIRoot/Weaponpartinfopage(Clone)/Button0 OnUpgradeBtn 0", "frames 60",
            "click " + parts + "/Step3/Button NextStep", "frames 60", "click " + parts + "/Step4/Button NextStep" };
        for (int stage = 2; stage <= 4; stage++)
        {
            commands.AddRange(new[] { start, "frames 150", "show BattleUI", "click BattleUI/indicator/TaskShowUIObj CloseTaskShow" });
            for (int i = 0; i < 6; i++)
            {
                commands.AddRange(new[] { "click BattleUI/control/Fire", "frames 60" });
            }
            commands.AddRange(new[] { "frames 300", "show UIRoot/MainUIRoot/TutorialUI" });
        }
        // the blacklist sub-tutorial's button, above the reward lesson, ends both; 1-4's win page leads to the blacklist
        // lesson, which saves the next phase and ends with a tap on the blacklist's button
        commands.Insert(commands.LastIndexOf(start), "click UIRoot/MainUIRoot/TutorialUI/SubTutorialBlackListMode(Clone)/Step0/Button");
        commands.AddRange(new[] { "click NextBtn OnClickOK", "frames 300", "show UIRoot/MainUIRoot/TutorialUI",
            "click BlackListObj ClickBlackList" });
        output = Play(false, commands.ToArray());
        Assert.DoesNotContain(GameRoot.TUTORIAL_01, output);
        Assert.Contains("TutorialUI\n  TutorialUpgradeWeaponPart(Clone)\n", output);
        Assert.Contains("  TutorialSkill(Clone)\n", output);
        Assert.Contains("  TutorialSkillSecond(Clone)\n", output);
        Assert.Contains("  TutorialReward(Clone)\n    IOSBang\n    Step0\n", output);
        Assert.Contains("  TutorialBlackListMode(Clone)\n    IOSBang\n    Step0\n", output);
        Assert.Contains("\"TutorialBodyArmor-", output);

        // started again: 1-5 (its captain takes more shots), the blacklist's five stages (the body armor lesson with
        // the fifth, whose win opens chapter 2), chapter 2's stages 1-5 (the bullet lessons with 2-1 to 2-3) and
        // blacklist, the energy's recovery on the main page, chapter 3 and its blacklist, then 4-1 to 4-3 with the
        // wind lessons, whose end ends the tutorial
        const string map = "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/button GoSurvivalModePage";
        Func<int, int, string[], IEnumerable<string>> battle = (shots, frames, lesson) =>
        {
            List<string> c = new List<string> { "frames 150", "show BattleUI", "click BattleUI/indicator/TaskShowUIObj CloseTaskShow" };
            c.AddRange(lesson);
            for (int i = 0; i < shots; i++)
            {
                c.AddRange(new[] { "click BattleUI/control/Fire", "frames " + frames });
            }
            c.AddRange(new[] { "frames 300", "click NextBtn OnClickOK", "frames 300" });
            return c;
        };
        Func<string[], IEnumerable<string>> blacklist = lesson => new[] { map, "frames 100", "click BlackListObj ClickBlackList",
            "frames 30", "click UIRoot/MainUIRoot/SurvivalModePage(Clone)/blacklistmodel/StartButton EnterBlacklist", "frames 250",
            "click EnterBtn EnterGame" }.Concat(battle(8, 60, lesson));
        Func<IEnumerable<string>> mainStage = () => new[] { map, "frames 100", start }.Concat(battle(8, 60, new string[0]));
        commands = new List<string> { "frames 300", "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100",
            map, "frames 100", start };
        commands.AddRange(battle(45, 30, new string[0]));
        commands.AddRange(new[] { "click Sign7PopPage OnClickClose", "frames 30" });
        for (int i = 1; i <= 5; i++)
        {
            commands.AddRange(blacklist(i < 5 ? new string[0] : new[] { "click BattleUI/TutorialBodyArmor(Clone)/Step0/Button NextStep" }));
        }
        for (int chapter = 2; chapter <= 3; chapter++)
        {
            for (int i = 0; i < 5; i++)
            {
                commands.AddRange(mainStage());
            }
            if (chapter == 2)
            {
                commands.AddRange(new[] { "click UIRoot/MainUIRoot/TopMenu/TopMenu(Clone)/back", "frames 140000",
                    "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100" });
            }
            for (int i = 0; i < 5; i++)
            {
                commands.AddRange(blacklist(new string[0]));
            }
        }
        for (int i = 0; i < 3; i++)
        {
            commands.AddRange(mainStage());
        }
        output = Play(false, commands.ToArray());
        Assert.Contains("  TutorialBodyArmor(Clone)\n", output);
        Assert.Contains("  TutorialBulletFull(Clone)\n", output);
        Assert.Contains("  TutorialBulletFullSc(Clone)\n", output);
        Assert.Contains("  TutorialWind(Clone)\n", output);
        Assert.Contains("  TutorialWindSc(Clone)\n", output);
        Assert.Contains("TaskStageName \"Stage 4-3\"", output);
        Assert.DoesNotContain("LosePage", output);

        // the last lesson saved the tutorial's end: started again, no lesson is looked for
        output = Play(false, "frames 300", "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100", map,
            "frames 100", "show TutorialManager");
        Assert.Contains("show: nothing active at 'TutorialManager'", output);
    }

    [Fact]
    public void AMenuLessonInPlaceWhenABattleStartsLeavesThePagesAfterTheBattleWorking()
    {
        GameBoot.Boot();
        List<string> stacks = new List<string>();
        Application.LogCallback log = (condition, stack, type) => stacks.Add(type == LogType.Exception ? stack : "");
        Application.logMessageReceived += log;
        // the two battles' ep, given back at the end
        int ep = GameBoot.Player.ep;
        Dictionary<string, string> pid = new Dictionary<string, string> { { "pid", "39" }, { "num", "2" } };
        AddAndSubEpService.Instance.AddAndSubEp(pid, d => { });
        // a menu lesson's phase, as a start after the battle that saved it has it before the armory shows the lesson
        foreach (TutorialPhase phase in new[] { TutorialPhase.TutorialEquipWeapon, TutorialPhase.TutorialUpgradeWeaponPart })
        {
            GameBoot.ToStageMap();
            GlobalMiscData.TutorialPhase = phase;
            UnityEngine.Object.FindObjectOfType<LevelInfoWidget>().AttackBtnClicked();
            // the battle starts the phase's lesson
            Assert.True(GameBoot.RunUntil(() => TutorialManager.UIInstance != null && TutorialManager.UIInstance.Phases != null, 900));
            GlobalMiscData.TutorialPhase = TutorialPhase.End;
            Assert.True(GameBoot.LeaveBattle());
        }
        Application.logMessageReceived -= log;
        pid["num"] = (ep - GameBoot.Player.ep).ToString();
        AddAndSubEpService.Instance.AddAndSubEp(pid, d => { });

        Assert.DoesNotContain(stacks, s => s.Contains("OnChangePage"));
    }
}
