namespace Game.Tests;

using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using Xunit;

public class BattleTests : IDisposable
{
    // Each test leaves the game in the UI scene.
    public void Dispose()
    {
        GameBoot.LeaveBattle();
    }

    // The stage map's panel on 1-1 (its left arrow back from the newest stage that earlier tests reached), whose wave
    // is one enemy.
    private static LevelInfoWidget FirstStage()
    {
        GameBoot.ToStageMap();
        LevelInfoWidget widget = UnityEngine.Object.FindObjectOfType<LevelInfoWidget>();
        while (widget.sl.stage_no > 1)
        {
            widget.LeftArrowBtn.onClick.Invoke();
        }
        return widget;
    }

    // The stage widget's attack, as its start button calls it; frames until the wave's enemy is out and
    // the mission intro has been closed with its button.
    private static StageLevel StartStage()
    {
        LevelInfoWidget widget = FirstStage();
        StageLevel stage = widget.sl;
        widget.AttackBtnClicked();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance != null && Pawn.AlivedPawns.Count > 0, 600));
        PVEUIManager.Instance.indicator.CloseTaskShow();
        Engine.RunFrames(2);
        return stage;
    }

    // The battle's fire button, one shot a press, until the wave's enemy falls.
    private static void ShootTheEnemy()
    {
        for (int i = 0; i < 30 && Pawn.AlivedPawns.Count > 0; i++)
        {
            PVEUIManager.Instance.control.Fire.onClick.Invoke();
            GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 0, 10);
        }
    }

    private static ActionController Enemy
    {
        get { return (ActionController)Pawn.AlivedPawns[0]; }
    }

    private static ActionController Soldier
    {
        get { return ActorManager.Instance.LocalPlayer; }
    }

    [Fact]
    public void AttackOnTheStageWidgetSpendsEpAndLoadsTheStagesBattle()
    {
        LevelInfoWidget widget = FirstStage();
        int ep = GameBoot.Player.ep;

        widget.AttackBtnClicked();

        Assert.Equal(ep - 1, GameBoot.Player.ep);
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == widget.sl.scene_name && PVEUIManager.Instance != null, 600));
        Assert.Equal(widget.sl.id, SectionManager.Instance.CurLevelId);
        Assert.NotNull(GameObject.Find("BattleUI"));
        Assert.True(GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 1, 300));
        Assert.False(TaskManager.Instance.GameOverChecked);
    }

    [Fact]
    public void TheKillAllMissionWinsOnlyWhenTheLastEnemyFalls()
    {
        StartStage();
        ActionController enemy = Enemy;
        int hp = enemy.HP;

        PVEUIManager.Instance.control.Fire.onClick.Invoke();
        Engine.RunFrames(10);
        Assert.True(enemy.HP < hp);
        Assert.False(TaskManager.Instance.GameOverChecked);

        ShootTheEnemy();
        Engine.RunFrames(1);

        Assert.False(enemy.IsAlived);
        Assert.True(TaskManager.Instance.GameOverChecked);
        Assert.IsType<TaskKillAll>(TaskManager.CurrentStageTaskList[0]);
        Assert.True(TaskManager.CurrentStageTaskList[0].IsComplete);
    }

    [Fact]
    public void TheLastKillsBulletFlightLeavesTheSoldierStanding()
    {
        StartStage();
        ActionController soldier = Soldier;

        ShootTheEnemy();
        Engine.RunFrames(2);

        Assert.True(TaskManager.Instance.GameOverChecked);
        Assert.True(soldier.gameObject.activeSelf);
    }

    [Fact]
    public void TheTimeLimitLosesTheStageWhileTheEnemyStillStands()
    {
        StartStage();

        Assert.False(GameBoot.RunUntil(() => TaskManager.Instance.GameOverChecked, 10 * 30));
        Assert.True(GameBoot.RunUntil(() => TaskManager.Instance.GameOverChecked, 60 * 30));

        Assert.IsType<TaskTimeReached>(TaskManager.Instance.CurFailtask);
        Assert.True(Enemy.IsAlived);
    }

    [Fact]
    public void WinningRecordsTheStagePaysItsGoldAndExpAndReturnsToTheStageMap()
    {
        StageLevel stage = StartStage();
        // a stage won before pays its gold at the repeat rate
        int reward = StageManager.Instance.IsStageLevelWin(stage.id)
            ? (int)(stage.gold_base * StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate))
            : stage.gold_base;
        int gold = GameBoot.Player.gold;
        int exp = GameBoot.Player.exp;
        int lv = GameBoot.Player.lv;

        ShootTheEnemy();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance == null || PVEUIManager.Instance.winPage.gameObject.activeSelf, 300));

        Assert.True(StageManager.Instance.IsStageLevelWin(stage.id));
        // and a gold a headshot
        Assert.Equal(gold + reward + LevelScoreManager.HeadShootCount, GameBoot.Player.gold);
        Assert.True(GameBoot.Player.exp > exp || GameBoot.Player.lv > lv);
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.GetCurPageName() == "SurvivalModePage", 600));
    }

    [Fact]
    public void APauseDuringTheBattleIsNotCountedInTheStagesTime()
    {
        StartStage();
        PVEUIManager.Instance.control.Pause.onClick.Invoke();
        Engine.RunFrames(90);
        PVEUIManager.Instance.pausePage.OnClickContinue();

        ShootTheEnemy();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance == null || PVEUIManager.Instance.winPage.gameObject.activeSelf, 300));

        // the time the stage's score is reckoned on: the battle's game time, without the pause
        Assert.InRange(PVELevelManager.Instance.GameTime, 0f, Time.time - PVELevelManager.Instance.GameStartTime);
    }

    [Fact]
    public void DyingLosesAndTheRetrySpendsEpToPlayTheStageAgain()
    {
        StageLevel stage = StartStage();
        Soldier.OnHit(Enemy, Soldier.HP + 1, Soldier.transform.position, Vector3.back);
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance.losePage != null && PVEUIManager.Instance.losePage.gameObject.activeInHierarchy, 300));
        Assert.IsType<TaskPlayerDead>(TaskManager.Instance.CurFailtask);
        int ep = GameBoot.Player.ep;

        Engine.RunFrames(2);
        PVEUIManager.Instance.losePage.Retry.onClick.Invoke();

        Assert.Equal(ep - 1, GameBoot.Player.ep);
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "Loading", 120));
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == stage.scene_name && PVEUIManager.Instance != null, 600));
    }

    [Fact]
    public void ThePauseButtonStopsTheBattleAndAbortLeavesForTheArmory()
    {
        StartStage();

        PVEUIManager.Instance.control.Pause.onClick.Invoke();

        Assert.NotNull(PVEUIManager.Instance.pausePage);
        Assert.True(PVEUIManager.Instance.pausePage.gameObject.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);

        PVEUIManager.Instance.pausePage.OnClickAbort();

        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.GetCurPageName() == "WeaponDisplayPage", 600));

        // the next battle's abort: the enemy left standing in the first no longer hears a game end
        List<string> errors = new List<string>();
        Application.LogCallback log = (text, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        StartStage();
        PVEUIManager.Instance.ShowPause();
        Application.logMessageReceived += log;
        PVEUIManager.Instance.pausePage.OnClickAbort();
        Application.logMessageReceived -= log;
        Assert.Empty(errors);
    }

    [Fact]
    public void AFallenEnemyHitAgainDiesOnlyOnce()
    {
        StartStage();
        ActionController enemy = Enemy;
        int deaths = 0;
        EventDispatcher.OnEvent counter = (hasCallback, options) => { if (options[0] == (object)enemy) deaths++; return null; };
        EventDispatcher.RegEvent(EventKeys.OnUnitDead.ToString(), counter);
        ShootTheEnemy();
        Assert.False(enemy.IsAlived);

        // a further bullet into the body
        enemy.OnHit(Soldier, 10, enemy.transform.position, Vector3.forward);
        EventDispatcher.UnRegEvent(EventKeys.OnUnitDead.ToString(), counter);

        Assert.Equal(1, deaths);
    }

    [Fact]
    public void TwoHeadshotKillsInAComboCountAsAHeadshotStreakOfTwo()
    {
        // as PVEGameManager keeps the local player's battle data: a kill that starts the combo, then one inside it
        BattleDataManager data = new BattleDataManager();
        data.ClientData = new BattleData();
        data.ResetCombo(true);
        data.OnPlayerCombo(true);

        Assert.Equal(2, data.ClientData.UserMaxHeadshotCombo);
        Assert.Equal(2, data.MaxCombo);
    }

    [Fact]
    public void TheKillShotsPhasedFlightLeavesAnEnemyShotInTheHeadInItsHeadshotDeath()
    {
        // the ep this battle takes, given back first, as the suite's battles use up the ep
        GameBoot.Boot();
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", "39" }, { "num", "1" } }, d => { });
        StartStage();
        // a gun whose kill shot flies in phases and turns the camera to the target
        Soldier.AIAgent._weaponManager.MasterWeapon._weaponEffect._BulletEffctAniamtion = Resources.Load<BulletFlyEffect_CameraMovePhase>("Prefabs/Effect/BulletFlyPhase").gameObject;
        BotAgent bot = (BotAgent)Enemy.AIAgent;

        ShootTheEnemy();
        // the death state comes when the flight reaches him
        Assert.True(GameBoot.RunUntil(() => bot.StateMech.CurrentState != AI_STATE.Idle, 300));

        Assert.True(bot.IsHeadshot);
        Assert.Equal(AI_STATE.HeadDead, bot.StateMech.CurrentState);
    }
}
