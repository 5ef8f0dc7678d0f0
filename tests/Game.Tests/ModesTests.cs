namespace Game.Tests;

using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using Xunit;

/// <summary>
/// The stage map's chapter panel and mode buttons, the next stage after a win, the side modes and a boss
/// stage, each through the game's own handlers. The player lays out the map (player/StagePrefabs.cs) and the
/// levels' waves (player/BattleScenes.cs).
/// </summary>
public class ModesTests : IDisposable
{
    // Each test leaves the game in the UI scene.
    public void Dispose()
    {
        GameBoot.LeaveBattle();
    }

    // a player who has won no stage yet
    private static void NoStageWon()
    {
        GameBoot.Boot();
        Singleton<DBManager>.Instance.execute("delete from player_stage_level");
        StageManager.Instance.InitStageResultData();
    }

    // the chapter panel's button of a mode, shown or not
    private static T ModeButton<T>(SurvivalModePage map) where T : Component
    {
        return map.Sac.trans[map.Sac.chaper - 1].GetComponentInChildren<T>(true);
    }

    // frames until the battle's enemies are out and its mission intro is closed with its button
    private static void InBattle()
    {
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance != null && Pawn.AlivedPawns.Count > 0, 900));
        PVEUIManager.Instance.indicator.CloseTaskShow();
        Engine.RunFrames(2);
    }

    // the fire button, a press a second, until every enemy has fallen; then back on the stage map
    private static void WinAndBackOnTheMap()
    {
        for (int i = 0; i < 40 && Pawn.AlivedPawns.Count > 0; i++)
        {
            PVEUIManager.Instance.control.Fire.onClick.Invoke();
            GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 0, 30);
        }
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.GetCurPageName() == "SurvivalModePage", 900));
    }

    // the stage map's start button on its stage panel
    private static void PlayTheMainStage(SurvivalModePage map)
    {
        map.infowidget.AttackBtnClicked();
        InBattle();
        WinAndBackOnTheMap();
    }

    [Fact]
    public void AfterWinningTheFirstStageTheMapOffersTheNextAndItPlays()
    {
        NoStageWon();
        SurvivalModePage map = GameBoot.ToStageMap();
        Assert.Equal(100101, map.infowidget.sl.id);

        PlayTheMainStage(map);
        map = GameBoot.ToStageMap();

        Assert.Equal(100102, map.infowidget.sl.id);
        map.infowidget.AttackBtnClicked();
        InBattle();
        Assert.Equal(100102, SectionManager.Instance.CurLevelId);
    }

    [Fact]
    public void TheRewardModeIsHiddenUntilItsStageIsWonThenItsButtonPlaysIt()
    {
        NoStageWon();
        // its stage is 1-3: 1-1 and 1-2 already won, as the tutorial's battles leave them
        foreach (int won in new[] { 100101, 100102 })
        {
            Singleton<DBManager>.Instance.execute("insert into player_stage_level (player_id, stage_level_id, status, times) values (?, ?, 1, 1)",
                Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, won);
        }
        StageManager.Instance.InitStageResultData();
        SurvivalModePage map = GameBoot.ToStageMap();
        Assert.False(ModeButton<RewardModeCtrl>(map).gameObject.activeInHierarchy);

        PlayTheMainStage(map);
        map = GameBoot.ToStageMap();
        RewardModeCtrl reward = ModeButton<RewardModeCtrl>(map);
        Assert.True(reward.gameObject.activeInHierarchy);
        reward.ClickReward();
        Assert.True(map.Rm.gameObject.activeInHierarchy);
        int gold = GameBoot.Player.gold;
        map.Rm.StartButton.onClick.Invoke();
        InBattle();

        Assert.Equal(GlobalMiscData.GameMode.RewardMode, GlobalMiscData.Instance._gameMode);
        WinAndBackOnTheMap();
        Assert.True(GameBoot.Player.gold > gold);
    }

    [Fact]
    public void TheMasterMissionToggleLeadsBackFromASideModeToTheMainLine()
    {
        SurvivalModePage map = GameBoot.ToStageMap();
        ModeButton<DaliyTaskModelCtrl>(map).ClickDaliyTask();
        Assert.True(map.taskLevelInfo.gameObject.activeSelf);
        MasterMissionModeCtrl master = ModeButton<MasterMissionModeCtrl>(map);
        Assert.False(master.IsOn.activeSelf);

        master.ClickThread();

        Assert.True(master.IsOn.activeSelf);
        Assert.False(map.taskLevelInfo.gameObject.activeSelf);
        Assert.True(map.infowidget.gameObject.activeSelf);
    }

    [Fact]
    public void AStageWhoseMissionIsTheCaptainSpawnsHimBesideTheWave()
    {
        SurvivalModePage map = GameBoot.ToStageMap();
        map.infowidget.sl = DAO<StageLevel>.GetById(100105);

        map.infowidget.AttackBtnClicked();

        Assert.True(GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 2, 900));
        Assert.Contains(Pawn.AlivedPawns, p => p.ConfigData.tag == 2);
    }

    [Fact]
    public void TheTargetRangeIsPlayedToItsEndWithTheTrialSniperAndOffersIt()
    {
        SurvivalModePage map = GameBoot.ToStageMap();
        if (!StageManager.Instance.IsStageLevelWin(100101))
        {
            PlayTheMainStage(map);
            map = GameBoot.ToStageMap();
        }
        DaliyTaskModelCtrl range = ModeButton<DaliyTaskModelCtrl>(map);
        Assert.True(range.gameObject.activeInHierarchy);
        range.ClickDaliyTask();
        map.taskLevelInfo.StartButton.onClick.Invoke();
        InBattle();
        Assert.Equal(GlobalMiscData.GameMode.TargetRange, GlobalMiscData.Instance._gameMode);
        int stageId = SectionManager.Instance.CurLevelId;
        // the discount offer comes for a trial weapon the player lacks (an earlier test may have bought it)
        bool owned = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) != null;

        for (int i = 0; i < 40 && Pawn.AlivedPawns.Count > 0; i++)
        {
            PVEUIManager.Instance.control.Fire.onClick.Invoke();
            GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 0, 30);
        }

        Assert.Equal(!owned, GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<WeaponDescountPopPage>() != null, 300));
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.GetCurPageName() == "SurvivalModePage", 900));
        Assert.True(StageManager.Instance.IsStageLevelWin(stageId));
    }

    [Fact]
    public void TheWeaponsPagesShotgunTabSellsItsShotgunForGoldAndItsAmmoButtonSwitchesItsBullets()
    {
        GameBoot.ToMainPage();
        // the shotgun's price in gold, given as a cloud restore would
        CustomAddG.Instance.CustomAdd(new Dictionary<string, string> { { "playerId", GameBoot.Player.id.ToString() }, { "Money", "2000" }, { "MoneyType", "gold" } }, d => { });
        PageManager.Instance.GoPage("WeaponSystemPage");
        Engine.RunFrames(60);
        WeaponSystemPage page = UnityEngine.Object.FindObjectOfType<WeaponSystemPage>();

        page.ShotGunBtnClick(0);
        page.ShotgunContent.GetComponentInChildren<WeaponCell>().OnthisBtnClick();
        Assert.Equal(101521, page.ShowWeaponId);
        int gold = GameBoot.Player.gold;
        page.OnBuyBtnClick();

        Assert.Equal(gold - DAO<PurchaseItem>.GetById(101521).price, GameBoot.Player.gold);
        WeaponData shotgun = StorageManager.Instance.GetWeaponData(101521);
        Assert.NotNull(shotgun);
        page.ChangeSGBulletClick();
        BulletType bullets = shotgun._BulletType;
        page.ChangeSGBulletClick();
        Assert.NotEqual(bullets, shotgun._BulletType);
    }

    [Fact]
    public void TheDoubleKillModeOpensWithTheRewardStageWonAndOffersAMultipleModeStage()
    {
        // the tests' player copied with the reward stage won, which opens the mode
        GameBoot.ToMainPage();
        int rewardStage = (int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode);
        bool won = StageManager.Instance.IsStageLevelWin(rewardStage);
        if (!won)
        {
            Singleton<DBManager>.Instance.execute("insert into player_stage_level (player_id, stage_level_id, status, times) values (39, ?, 1, 1)", rewardStage);
        }
        string data = GameBoot.CopyOfTheData("doublekill");
        if (!won)
        {
            Singleton<DBManager>.Instance.execute("delete from player_stage_level where stage_level_id = ?", rewardStage);
        }

        string output = GameBoot.Play(data, "frames 300", "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100",
            "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/button GoSurvivalModePage", "frames 60", "click MoDoubleKill OnClickMoDoubleTask", "frames 30", "show");
        Assert.Contains("DoubleKillInfo", output);
        Assert.DoesNotContain("Exception", output);
        // the panel's stage, kept as the chapter's pick: multiple-mode stages carry the id prefix 5
        Assert.Matches(@"\tMultipStagelevel1\t5\d{5}\r?\n", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "PlayerPrefs.txt")));
    }
}
