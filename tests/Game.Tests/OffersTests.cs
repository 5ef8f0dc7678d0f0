/*
 * The constructor boots the game and subscribes OnLog, so every Unity exception logged during a
 * test lands in _exceptions. Dispose unsubscribes, then destroys pop-ups, leaves any battle and
 * returns to the main page. Most tests call page handlers directly and answer the Java side by
 * hand through GameBoot.Java. The restart tests instead run a copy of the data twice through
 * GameBoot.Play and read the printed output. Database rows changed with Db.execute are not put
 * back, so later tests see them.
 */
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrameWork;
using Outset;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings, CDK and lack-of-money pages, the gift offers, the level achievements and the daily tasks, through
/// the game's own handlers; the Java side answers through UACommunication.
/// </summary>
public class OffersTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this list holds only the current test's
    /// exceptions.
    /// </summary>
    private readonly List<string> _exceptions = new List<string>();

    public OffersTests()
    {
        GameBoot.Boot();
        Application.logMessageReceived += OnLog;
    }

    // Each test closes its pop-ups and leaves the game on its main page.
    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        CloseDialogs();
    }

    private static void CloseDialogs()
    {
        foreach (PopPageBase pop in UnityEngine.Object.FindObjectsOfType<PopPageBase>())
        {
            // Unity's Destroy takes effect at the end of the frame, not at once.
            UnityEngine.Object.Destroy(pop.gameObject);
        }
        GameBoot.LeaveBattle();
        GameBoot.ToMainPage();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // Only exceptions are kept, not error logs.
        if (type == LogType.Exception)
        {
            _exceptions.Add(condition);
        }
    }

    private static DBManager Db => Singleton<DBManager>.Instance;

    private static T Pop<T>(string name, params object[] options) where T : Component
    {
        PageManager.Instance.PopPage(name, options);
        Engine.RunFrames(2);
        // After two frames, the last T that FindObjectsOfType returns is taken as the page just
        // opened.
        return UnityEngine.Object.FindObjectsOfType<T>().Last();
    }

    private static Text[] Texts(Component page)
    {
        // Passing true includes texts on inactive children.
        return page.GetComponentsInChildren<Text>(true);
    }

    [Fact]
    public void TheSettingsPageOpensWithItsSwitchesAndTheReplyOfThePaySwitchShowsItsButtons()
    {
        GameBoot.ToMainPage();
        SettingPage page = Pop<SettingPage>("SettingPage");

        Assert.Empty(_exceptions);
        // the default sensitivity 0.02 of the slider's 0..0.03
        Assert.Equal("66%", page.sensitivittext.text);
        // the Java side answers the kefu and wechat switches on
        Assert.True(page._btn[1].gameObject.activeSelf);
        Assert.True(page._btn[2].gameObject.activeSelf);
    }

    [Fact]
    public void ACdkFailureShowsItsReasonForAMoment()
    {
        GameBoot.ToMainPage();
        CDKExchangePopPage page = Pop<CDKExchangePopPage>("CDKExchangePopPage");
        page.inputField.text = "NOSUCHCODE";
        page.OnExchangeClicked();

        // Stands in for the Java side's failure reply. The "err:" prefix does not appear in the
        // shown text.
        GameBoot.Java.CDKExchangeFail("err:Invalid code");
        Assert.Equal("Invalid code", page.faileds[0].text);
        Assert.True(page.faileds[0].gameObject.activeSelf);
        Engine.RunFrames(60);
        // After 60 frames the reason is hidden again.
        Assert.False(page.faileds[0].gameObject.activeSelf);
    }

    [Fact]
    public void LackingGoldOffersTheGoldPacks()
    {
        GameBoot.ToMainPage();
        // Asks for 10000 gold more than the player has.
        HudManager.Instance.PopMoneyNotEnough(GameBoot.Money("gold") + 10000, PriceType.Gold);

        StorePopupLackMoney page = UnityEngine.Object.FindObjectsOfType<StorePopupLackMoney>().Last();
        // All texts, inactive ones included. Only those starting with "$" are compared.
        string[] texts = Texts(page).Select(t => t.text).ToArray();
        // the cheapest pack that covers 10000 gold, then the two others
        Assert.Equal(new[] { "$4.99", "$0.99", "$14.99" }, texts.Where(t => t.StartsWith("$")).ToArray());
    }

    [Fact]
    public void TheGiftOffersShowTheirData()
    {
        GameBoot.ToMainPage();
        // unlimited energy for diamonds, the free next-day gift, the "delete video" offer
        PackagePopPage maxEp = Pop<PackagePopPage>("PackagePopPage", 8);
        Assert.True(maxEp.Seven.activeSelf);
        Assert.Contains(Texts(maxEp.Seven.GetComponent<Packagelweight>()), t => t.text == "50");
        PackagePopPage nextDay = Pop<PackagePopPage>("PackagePopPage", 16);
        Assert.True(nextDay.Sixteen.activeSelf);
        Packagelweight gift = nextDay.Sixteen.GetComponent<Packagelweight>();
        Assert.Equal(new[] { "X2000", "X20" }, new[] { gift.CoinText.text, gift.JewelText.text });
        deletevideo noAds = Pop<deletevideo>("deletevideo");
        Assert.Equal(new[] { "X 300", "$4.99" }, new[] { noAds.DimText.text, noAds.RMBText.text });

        // the store's gift tab: a weapon pack
        PageManager.Instance.GoPage("StorePageLS", 2);
        Engine.RunFrames(2);
        // Single throws unless the gift tab holds exactly one item cell.
        StoreItemCell cell = UnityEngine.Object.FindObjectOfType<StorePageLS>().Libao.GetComponentsInChildren<StoreItemCell>(true).Single();
        Assert.Equal("X200", cell.JewelText.text);
        Assert.Empty(_exceptions);
    }

    [Fact]
    public void ReachingLevelTwoMakesTheLevelAchievementClaimableAndItPays()
    {
        GameBoot.ToMainPage();
        // 95 exp plus the stage's 10 gives 105. The assert below shows this reaches level 2.
        Db.execute("update player set level = 1, exp = 95 where id = 39");
        // Resets every achievement of the player to status 1 with param1 1 before the stage ends.
        Db.execute("update player_achivement set status = 1, param1 = 1 where player_id = 39");
        int diamond = GameBoot.Money("diamond");

        // a won stage whose condition pays 10 exp
        var end = new Dictionary<string, string> { { "pid", "39" }, { "id", "100101" }, { "win", "1" }, { "result", "1001011=0|3|1" } };
        StageEndService.Instance.stageEnd(end, data => { });
        // Level 2 must be reached by the time stageEnd returns, without any frames passing.
        Assert.Equal(2, UserRoleManager.Instance.userRoleInfo.srvData.lv);

        UnityEngine.Object.FindObjectOfType<GameMainPage>().TempAchieveBtnClick();
        Engine.Frame();
        // only the level 2 achievement is claimable
        foreach (AchievementsItem row in UnityEngine.Object.FindObjectsOfType<PopPageBase>().Last(p => p.name == "AchievementPopPage").GetComponentsInChildren<AchievementsItem>())
        {
            // Every row is clicked. Only the claimable one pays 20 diamonds and moves to status 3.
            row.OnClickItem();
        }
        Assert.Equal(diamond + 20, GameBoot.Money("diamond"));
        Assert.Equal(3, Convert.ToInt32(Db.execute("select status from player_achivement where achive_id = 1")[0]["status"]));
    }

    [Fact]
    public void ABattlesKillsOfTheTaggedEnemyAdvanceTheKillTargetTaskWhichIsThenClaimed()
    {
        // the daily task 1: kill 3 grunts (tag 1), two of them already
        Db.execute("update player_daily_task set param2 = 2, param3 = 0, status = 1 where task_id = 1");
        GameBoot.ToMainPage();
        PageManager.Instance.GoPage("SurvivalModePage");
        Engine.RunFrames(5);
        UnityEngine.Object.FindObjectOfType<LevelInfoWidget>().AttackBtnClicked();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance != null && Pawn.AlivedPawns.Count > 0, 600));
        PVEUIManager.Instance.indicator.CloseTaskShow();
        // The same fire-until-empty loop as the battle tests.
        for (int i = 0; i < 30 && Pawn.AlivedPawns.Count > 0; i++)
        {
            PVEUIManager.Instance.control.Fire.onClick.Invoke();
            GameBoot.RunUntil(() => Pawn.AlivedPawns.Count == 0, 10);
        }
        Assert.True(GameBoot.RunUntil(() => Engine.CurrentScene == "UIScene" && PageManager.Instance.IsInUIScene, 900));
        // The task's status goes from 1 to 2 once the battle has brought its kill count up to the
        // target.
        Assert.Equal(2, Convert.ToInt32(Db.execute("select status from player_daily_task where task_id = 1")[0]["status"]));

        GameBoot.ToMainPage();
        int gold = GameBoot.Money("gold");
        UnityEngine.Object.FindObjectOfType<GameMainPage>().PageBtnClicked((int)GameMainPage.ButtonTag.Mission);
        UnityEngine.Object.FindObjectsOfType<TaskCell>().First(c => c.name == "1").OnClickFinish();
        // The claim waits on the ad-switch question. Only this answer, given after the click, pays
        // the 100 gold and opens the reward pop-up.
        GameBoot.Java.GetNormalAdSwitch("false|task");
        Assert.Equal(gold + 100, GameBoot.Money("gold"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NewAchievementsPopPage>());
    }

    [Fact]
    public void ARefusedClaimShowsNoReward()
    {
        // the daily task 2, watch an ad, not done yet
        Db.execute("update player_daily_task set param2 = 0, status = 1 where task_id = 2");
        // an earlier claim's question about the ad switch is answered and its reward closed first
        GameBoot.Java.GetNormalAdSwitch("false|task");
        CloseDialogs();
        int gold = GameBoot.Money("gold");
        UnityEngine.Object.FindObjectOfType<GameMainPage>().PageBtnClicked((int)GameMainPage.ButtonTag.Mission);

        UnityEngine.Object.FindObjectsOfType<TaskCell>().First(c => c.name == "2").OnClickFinish();
        // Task 2 is not done, so answering the same question gives no gold and no reward pop-up.
        GameBoot.Java.GetNormalAdSwitch("false|task");
        Assert.Equal(gold, GameBoot.Money("gold"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<NewAchievementsPopPage>());
    }

    [Fact]
    public void TheLuckyWheelsCoolDownSavedOnItsCloseHoldsAfterARestart()
    {
        GameBoot.ToMainPage();
        // twenty spins and no cool-down yet
        module_state.Instance.ResetDialTimes(Constant.DialTimes);
        // Removes the saved cool-down row. The "?" takes Constant.DialCd as its parameter.
        Db.execute("delete from player_module_status where type = ?", Constant.DialCd);
        string data = GameBoot.CopyOfTheData("restart");
        const string wheel = "click UIRoot/MainUIRoot/GameMainPage(Clone) PopLuckeyTurntablePopPage";

        // The first run spins once and closes the wheel. The second run starts the game afresh on
        // the same data and only shows the wheel.
        GameBoot.Play(data, "frames 300", wheel, "frames 5", "click LuckeyTurntablePopPage OnBtnPlayClicked", "frames 200",
            "click LuckeyTurntablePopPage Close");
        string output = GameBoot.Play(data, "frames 300", wheel, "frames 5", "show UIRoot/MainUIRoot/PopUI/LuckeyTurntablePopPage");
        // One of the twenty spins is used.
        Assert.Contains("timesLimited \"(19/20)\"", output);
        // a day's cool-down, counted in real seconds
        Assert.Matches("remainingCdTime \"(23: 59|24: 00):", output);
    }

    [Fact]
    public void TheSoundMusicAndLanguageSetOnTheSettingsPageAreKeptAfterARestart()
    {
        GameBoot.ToMainPage();
        string data = GameBoot.CopyOfTheData("restart");

        // Turns sound and music off, opens the language list, picks its entry 1, then closes the
        // page.
        GameBoot.Play(data, "frames 300", "click UIRoot/MainUIRoot/TopMenu/TopMenu(Clone)/config", "frames 5",
            "click SettingPage/UI_YinXiao ChangeYinXiao", "click SettingPage/UI_Music OnClickMusic", "click SettingPage OpenLangurege",
            "click SettingPage/_LangugeObj/Transform1 ChangeLanguge 1", "click SettingPage OnClickClose");
        // simplified Chinese: the ATM's price in yuan
        string output = GameBoot.Play(data, "frames 300", "click UIRoot/MainUIRoot/TopMenu/TopMenu(Clone)/goldPig", "frames 5",
            "show UIRoot/MainUIRoot/PopUI/AtmPage/_Money");
        Assert.Contains("_Money \"¥", output);
        // PlayerPrefs are saved as key, tab, value. 0 means each switch is off.
        string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
        Assert.Contains("SettingSoundKey\t0", prefs);
        Assert.Contains("SettingMusicKey\t0", prefs);
    }

    [Fact]
    public void AClaimedTasksRewardAndALostStageOfferTheirAdsOnThePhonesAnswer()
    {
        // Task 1 is set as done but unclaimed, with param3 0.
        Db.execute("update player_daily_task set status = 2, param3 = 0 where task_id = 1");
        GameBoot.ToMainPage();
        UnityEngine.Object.FindObjectOfType<GameMainPage>().PageBtnClicked((int)GameMainPage.ButtonTag.Mission);
        // (a cell of an earlier visit takes no second tap)
        foreach (TaskCell cell in UnityEngine.Object.FindObjectsOfType<TaskCell>().Where(c => c.name == "1"))
        {
            cell.OnClickFinish();
        }
        Engine.RunFrames(2);
        // The reward pop-up's double button is shown once the phone's answer arrives.
        Assert.True(UnityEngine.Object.FindObjectOfType<NewAchievementsPopPage>().doubleBtn.activeSelf);

        // a stage lost on its time limit offers the free continue
        GameBoot.ToStageMap().GetComponentInChildren<LevelInfoWidget>().AttackBtnClicked();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance != null && Pawn.AlivedPawns.Count > 0, 600));
        PVEUIManager.Instance.indicator.CloseTaskShow();
        // Up to 2100 frames for the time limit to run out and the lose page to show.
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance.losePage != null && PVEUIManager.Instance.losePage.gameObject.activeInHierarchy, 70 * 30));
        Engine.RunFrames(2);
        Assert.True(PVEUIManager.Instance.losePage.FreeContinue.activeSelf);
    }
}
