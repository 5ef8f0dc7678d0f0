/*
 * Drives the game's screens through their own handlers and services, then checks money, database
 * rows and the scene's objects. Most tests start from MainPage. They change state with SQL on
 * player 39's rows through Db, and where a screen reads the in-memory player they set that too, as
 * with GameBoot.Player.gold or srvData.diamond. Engine.Frame and RunFrames advance the game so
 * that coroutines run and destroyed objects go. The class has no Dispose, so each test cleans up
 * at the end of its own body, usually with CloseDialogs. Later tests pick pop-ups with
 * FindObjectsOfType(...).Last(), so leftovers from an earlier test could be picked instead.
 */
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork;
using FrameWork.Commercialization;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Daily tasks, sign-in, lucky wheel, VIP, ATM, settings, clearing data, the quit dialog, the level-up
/// view, a timed part upgrade and the armory, each through the game's own handlers. The player lays out what the blank placeholder
/// prefabs lack (player/UIPrefabs.cs).
/// </summary>
public class Screens2Tests
{
    /// <summary>
    /// Every SQL statement in this class goes through this singleton and names player 39 directly.
    /// </summary>
    private static DBManager Db => Singleton<DBManager>.Instance;

    /// <summary>
    /// Takes the status of the first matching row. In ADailyTaskAwardIsPaidOnce the row is set to 2
    /// before the claim and is expected to be 3 after it.
    /// </summary>
    private static int TaskStatus(int taskId)
    {
        return Convert.ToInt32(Db.execute("select status from player_daily_task where task_id = ?", taskId)[0]["status"]);
    }

    private static GameMainPage MainPage()
    {
        // The page must be reached first, or FindObjectOfType has no GameMainPage to return.
        GameBoot.ToMainPage();
        return UnityEngine.Object.FindObjectOfType<GameMainPage>();
    }

    // closes every dialog, and the wait view a purchase leaves up (billing never answers) through
    // its own reset, which needs the view shown
    private static void CloseDialogs()
    {
        // Shows the wait view first so that HideWaitViewFull always has a shown view to reset,
        // even when no purchase left one up.
        HudManager.Instance.PopWaitView();
        HudManager.Instance.HideWaitViewFull();
        foreach (PopPageBase pop in UnityEngine.Object.FindObjectsOfType<PopPageBase>())
        {
            UnityEngine.Object.Destroy(pop.gameObject);
        }
        // Destroy takes effect at the end of a frame, so this frame removes the pop-ups before the
        // next FindObjectsOfType runs.
        Engine.Frame();
    }

    [Fact]
    public void ADailyTaskAwardIsPaidOnce()
    {
        GameMainPage main = MainPage();
        // Makes task 1 ready to claim: status 2 with param3 cleared.
        Db.execute("update player_daily_task set status = 2, param3 = 0 where task_id = 1");
        int gold = GameBoot.Money("gold");

        // Opens the task list, where each TaskCell is named by its task id, so "1" is task 1.
        main.PageBtnClicked((int)GameMainPage.ButtonTag.Mission);
        TaskCell cell = UnityEngine.Object.FindObjectsOfType<TaskCell>().First(c => c.name == "1");
        cell.OnClickFinish();
        Engine.RunFrames(2);

        // Task 1 pays 100 gold, and its row moves to status 3.
        Assert.Equal(gold + 100, GameBoot.Money("gold"));
        Assert.Equal(3, TaskStatus(1));
        // the rebuilt list offers the claimed task again: the service refuses it
        UnityEngine.Object.FindObjectsOfType<TaskCell>().First(c => c.name == "1" && c != cell).OnClickFinish();
        Assert.Equal(gold + 100, GameBoot.Money("gold"));
        // Back from the mission page must land on GameMainPage, showing the page stack is intact
        // after the claims.
        PageManager.Instance.Back();
        Assert.Equal("GameMainPage", PageManager.Instance.GetCurPageName());
        CloseDialogs();
    }

    [Fact]
    public void TheFirstLoginOfADayRebuildsTheDailyTasksAlsoAfterNewYear()
    {
        // Only boots the game; no page is needed because the login service is called directly.
        GameBoot.Boot();
        int today = DateTime.UtcNow.DayOfYear;
        var login = new Dictionary<string, string> { { "pid", "39" } };
        Db.execute("update player_daily_task set status = 3 where task_id = 1");

        // A login on the day already stored leaves claimed task 1 at status 3, so this call does
        // not count as a new day.
        LastloginServer.Instance.LastLoginLocation(login, null);
        Assert.Equal(3, TaskStatus(1));

        // last logged in late last year: a larger day of the year
        Db.execute("update player set last_login = ? where id = 39", today == 366 ? 365 : 366);
        LastloginServer.Instance.LastLoginLocation(login, null);
        Assert.Equal(1, TaskStatus(1));
        Assert.Equal(today, Convert.ToInt32(Db.execute("select last_login from player where id = 39")[0]["last_login"]));
    }

    [Fact]
    public void TheSevenDaySignInPaysTheDayOnceADay()
    {
        GameMainPage main = MainPage();
        // Deleting both module rows and reloading them puts the sign-in back at an unclaimed first
        // day.
        Db.execute("delete from player_module_status where type in (?, ?)", (int)eModuleStatusType.SignInfo, (int)eModuleStatusType.AcAwardInfo);
        UserRoleManager.Instance.InitPlayerModuleStatus();
        int gold = GameBoot.Money("gold");

        main.PopSign7PopPage();
        Sign7PopPage page = UnityEngine.Object.FindObjectsOfType<Sign7PopPage>().Last();
        page.OnClickOk();
        Engine.RunFrames(2);
        // The first OK of the day pays 500 gold.
        Assert.Equal(gold + 500, GameBoot.Money("gold"));
        // its reward view offers the doubled reward, on the phone's ad switch
        Assert.True(UnityEngine.Object.FindObjectsOfType<AwardGetInfo>().Last().doubleBtn.activeSelf);

        // A second OK on the same day pays nothing; instead a Text shows the localized "sign2"
        // message.
        page.OnClickOk();
        Engine.RunFrames(2);
        Assert.Equal(gold + 500, GameBoot.Money("gold"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == Localization.Instance.GetText("sign2"));
        CloseDialogs();
    }

    [Fact]
    public void ALuckyWheelSpinInCoolDownIsRefusedWithoutDiamonds()
    {
        GameMainPage main = MainPage();
        // Five spins used and a cooldown ending an hour from now put the wheel in its cooldown
        // state.
        SetStatus(Constant.DialTimes, 5);
        SetStatus(Constant.DialCd, ToolUtil.getNowUtcSeconds() + 3600);
        Db.execute("update player_money set diamond = 10 where player_id = 39");
        // Diamonds are set in the database and in memory, so the page and the service both see 10.
        UserRoleManager.Instance.userRoleInfo.srvData.diamond = 10;

        main.PopLuckeyTurntablePopPage();
        LuckeyTurntablePopPage page = UnityEngine.Object.FindObjectsOfType<LuckeyTurntablePopPage>().Last();
        Engine.Frame();
        Assert.True(page.cd.activeSelf);
        page.OnBtnPlayClicked();
        // 150 frames give any spin the page starts time to finish. Afterwards both the 10 diamonds
        // and the 5 spins must be unchanged.
        Engine.RunFrames(150);

        Assert.Equal(10, GameBoot.Money("diamond"));
        Assert.Equal(5, UserRoleManager.Instance.GetPlayerModuleStatus(Constant.DialTimes).int1);
        CloseDialogs();
    }

    private static void SetStatus(int type, int int1)
    {
        // Int_1 carries the value; Int_2 to Int_6 are sent as 0, so every call writes those fields
        // of the row as 0.
        var param = new Dictionary<string, string> { { "pid", "39" }, { "type", type.ToString() }, { "Int_1", int1.ToString() } };
        for (int i = 2; i <= 6; i++)
        {
            param.Add("Int_" + i, "0");
        }
        module_state.Instance.UpdateModule_State(param, data => { });
    }

    [Fact]
    public void AnAchievementsAwardIsPaidOnce()
    {
        GameMainPage main = MainPage();
        // Marks achievement 1 finished: status 2 with progress 5 of 5.
        Db.execute("update player_achivement set status = 2, param1 = 5, param2 = 5 where achive_id = 1");
        int diamond = GameBoot.Money("diamond");

        main.TempAchieveBtnClick();
        Engine.Frame();
        // Takes the newest AchievementPopPage by name, since earlier ones may not be destroyed
        // yet.
        AchievementsItem[] rows = UnityEngine.Object.FindObjectsOfType<PopPageBase>().Last(p => p.name == "AchievementPopPage").GetComponentsInChildren<AchievementsItem>();
        // every row takes the tap; only the finished one claims, once
        foreach (AchievementsItem row in rows.Concat(rows))
        {
            row.OnClickItem();
        }

        // Tapping every row twice still pays 20 diamonds once, and achievement 1 ends at status 3.
        Assert.Equal(diamond + 20, GameBoot.Money("diamond"));
        Assert.Equal(3, Convert.ToInt32(Db.execute("select status from player_achivement where achive_id = 1")[0]["status"]));
        CloseDialogs();
    }

    [Fact]
    public void TheAtmShowsItsLevelAndPaysNothingWithoutPayment()
    {
        GameMainPage main = MainPage();
        int diamond = GameBoot.Money("diamond");

        ATMManager.Instance.PopATM();
        AtmPage page = UnityEngine.Object.FindObjectsOfType<AtmPage>().Last();
        Assert.Equal("300", page._Value.text);
        // The buy goes to billing, so neither the diamonds nor the ATM's 300 gem change, and
        // CloseDialogs clears the wait view it leaves.
        page.BuyAtm();
        Engine.RunFrames(5);

        Assert.Equal(diamond, GameBoot.Money("diamond"));
        Assert.Equal(300, ATMManager.Instance.ATM.gem);
        CloseDialogs();
    }

    [Fact]
    public void ASubTutorialEndsOnItsButtonAndIsNotShownAgain()
    {
        MainPage();
        // the overlay prefab carries its step runner
        Resources.Load<TutorialExcute>("Prefabs/Tutorial/SubTutorialReward");
        SubTutorialManager tutorials = SubTutorialManager.Instance;
        Assert.False(tutorials.IsEndSubTutorial(SubTutorialPhase.SubTutorialReward));
        bool done = false;

        // Starting the phase puts its overlay under TuorialUIRoot. The button event then runs the
        // callback, and the phase counts as ended from then on.
        tutorials.InitSubTutorial(SubTutorialPhase.SubTutorialReward, () => done = true);
        Assert.NotNull(PageManager.Instance.TuorialUIRoot.Find("SubTutorialReward(Clone)"));
        EventDispatcher.SendEvent(TutorialEventType.SubTutorialButtonEvent.ToString());

        Assert.True(done);
        Assert.True(tutorials.IsEndSubTutorial(SubTutorialPhase.SubTutorialReward));
    }

    [Fact]
    public void TheVipPagesOpenAndNoCardIsHeldWithoutPayment()
    {
        MainPage();

        PageManager.Instance.PopPage("VIPGameClubPage");
        PageManager.Instance.PopPage("FreeVipPopPage_One");
        Engine.RunFrames(5);

        VipGameClubPage page = UnityEngine.Object.FindObjectOfType<VipGameClubPage>();
        // With no payment answer, the player is still not a VIP and no module status row of type
        // 702 exists.
        page.BuyBtnClick();
        Engine.RunFrames(5);
        Assert.False(VipController.Instance.isVip);
        Assert.Empty(Db.execute("select * from player_module_status where type = 702"));
        CloseDialogs();
    }

    [Fact]
    public void AChangeOfLanguageChangesTheSettingPagesText()
    {
        MainPage();
        PageManager.Instance.PopPage("SettingPage");
        SettingPage page = UnityEngine.Object.FindObjectsOfType<SettingPage>().Last();
        Label label = page._lbFBTitle;
        // Key "set005" reads "Quit" in language 0 and "退出" in language 1; the label's text follows
        // each switch at once.
        label.Key = "set005";
        Assert.Equal("Quit", label.Text);

        page.ChangeLanguge(1);
        Assert.Equal("退出", label.Text);
        page.ChangeLanguge(0);
        Assert.Equal("Quit", label.Text);
        // Switching back to 0 leaves the stored preference on English for the tests that follow.
        Assert.Equal(0, PlayerPrefs.GetInt("ChangeLanguage"));
        CloseDialogs();
    }

    [Fact]
    public void TheBackKeyOnTheRootPageOpensTheQuitDialog()
    {
        MainPage();
        // with a dialog open the key closes it instead
        CloseDialogs();
        // The script presses Escape and then runs two frames so the dialog can open.
        GameBoot.Type("key Escape\nframes 2");
        SimplePopPage dialog = UnityEngine.Object.FindObjectOfType<SimplePopPage>();
        Assert.NotNull(dialog);
        Assert.Contains(dialog.GetComponentsInChildren<Text>(), t => t.text == "Quit the game?");
        // The dialog is destroyed directly, and one frame lets the destroy take effect.
        UnityEngine.Object.Destroy(dialog.gameObject);
        Engine.Frame();
    }

    [Fact]
    public void ClearingLocalDataResetsThePrefsAndTheDatabase()
    {
        GameBoot.Boot();
        string dbPath = Application.persistentDataPath + "/DB/player.db";
        // The database file is kept in memory, because ClearLocal overwrites it and later tests
        // need player 39's data. The finally block writes it back even if an assertion fails.
        byte[] saved = System.IO.File.ReadAllBytes(dbPath);
        PlayerPrefs.SetInt("TestClear", 1);
        try
        {
            new GameObject("ClearLocalData").AddComponent<ClearLocalData>().ClearLocal();
            Assert.False(PlayerPrefs.HasKey("TestClear"));
            // After clearing, the persistent database must match the shipped copy in streaming
            // assets byte for byte.
            Assert.Equal(System.IO.File.ReadAllBytes(Application.streamingAssetsPath + "/DB/player.db"), System.IO.File.ReadAllBytes(dbPath));
        }
        finally
        {
            System.IO.File.WriteAllBytes(dbPath, saved);
        }
    }

    [Fact]
    public void TheLevelUpViewOfAWinClosesOnItsButton()
    {
        GameBoot.ToStageMap();
        // one exp short of the next level, which the stage's win brings
        Db.execute("update player set exp = ? where id = 39", DAO<ActorUpgrade>.GetById(GameBoot.Player.lv).exp - 1);
        UnityEngine.Object.FindObjectOfType<LevelInfoWidget>().AttackBtnClicked();
        Assert.True(GameBoot.RunUntil(() => PVEUIManager.Instance != null && Pawn.AlivedPawns.Count > 0, 600));
        PVEUIManager.Instance.indicator.CloseTaskShow();
        // Up to 30 shots, ten frames apart, until the level-up view appears or the tries run out.
        for (int i = 0; i < 30 && UnityEngine.Object.FindObjectOfType<UserLevelUpView>() == null; i++)
        {
            PVEUIManager.Instance.control.Fire.onClick.Invoke();
            Engine.RunFrames(10);
        }
        UserLevelUpView view = UnityEngine.Object.FindObjectOfType<UserLevelUpView>();
        Assert.NotNull(view);

        // its button takes the tap once the button's tween has played
        GameBoot.Type("frames 40\nclick UserLevelUpView(Clone)/changBtn");
        // Unity's == treats a destroyed object as null, so this holds once the click has closed
        // the view, even though the reference is still set.
        Assert.True(view == null);
        GameBoot.LeaveBattle();
    }

    [Fact]
    public void ATimedPartUpgradeIsBoughtOnceAndItsLessonClosesOnItsButton()
    {
        MainPage();
        Db.execute("update player_money set gold = 5000 where player_id = 39");
        // Gold is set in both places because the page reads the in-memory player and the purchase
        // writes the database.
        GameBoot.Player.gold = 5000;
        // the third part, as the weapons page's part button opens it
        PageManager.Instance.GoPage("Weaponpartinfopage", 3, 101021, 0);
        Engine.RunFrames(30);
        // Each buy clicks Button0's OnUpgradeBtn with argument 0, then runs ten frames.
        const string buy = "click UIRoot/MainUIRoot/Weaponpartinfopage(Clone)/Button0 OnUpgradeBtn 0\nframes 10\n";
        const string lesson = "UIRoot/MainUIRoot/TutorialUI/SubTutorialDelayUpgrade(Clone)";
        GameBoot.Type(buy);
        int gold = GameBoot.Money("gold");
        // The first buy must have cost gold; that amount is the baseline for the repeated buys.
        Assert.True(gold < 5000);

        // while the timer runs the buy buttons are hidden
        string output = GameBoot.Type(buy + buy + "click " + lesson + "/Step0/Button\nshow " + lesson);
        Assert.Equal(gold, GameBoot.Money("gold"));
        Assert.Contains("click: " + lesson + "/Step0/Button", output);
        // The printed tree ends with the lesson's root and its IOSBang child, the only part still
        // shown.
        Assert.EndsWith("SubTutorialDelayUpgrade(Clone)\n  IOSBang\n", output);
        Assert.True(SubTutorialManager.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade));
        // the upgrade is collected once its time is up; the buy buttons come back, and the page is left
        Assert.True(GameBoot.RunUntil(() => WeaponPartUpgradeManager.Instance.GetInfo(1010213).CureentState() == UpgradeState.TimeEnd, 30 * 400));
        UnityEngine.Object.FindObjectOfType<WeaponPartInfoPage>().NowLevelUp();
        Assert.NotNull(GameObject.Find("UIRoot/MainUIRoot/Weaponpartinfopage(Clone)/Button0"));
        PageManager.Instance.Back();
        Engine.RunFrames(30);
    }

    [Fact]
    public void TheStagesPartPageOpensForAWeaponWithEveryPartAtTheTop()
    {
        MainPage();
        // The weapon is bought only if it is missing, with 5000 gold given first so the purchase
        // can succeed.
        if (Singleton<StorageManager>.Instance.GetWeaponData(101022) == null)
        {
            Db.execute("update player_money set gold = 5000 where player_id = 39");
            GameBoot.Player.gold = 5000;
            Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(101022, 1, false, 1, a => { }, null);
        }
        // every part raised to level 5, as WeaponPartInfoPage.NowLevelUp raises one
        string[] columns = { "lv_rof", "lv_ammo", "lv_precise", "lv_penetrate", "lv_recoil" };
        // Part numbers 1 to 5 index the columns from 0, so part 3 reads lv_precise. The upgrade
        // service is called until that column reads 5.
        for (int part = 1; part <= 5; part++)
        {
            while (Convert.ToInt32(Db.execute("select " + columns[part - 1] + " from player_weapon where id = 101022")[0][columns[part - 1]]) < 5)
            {
                WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(new Dictionary<string, string>
                {
                    { "pid", "39" }, { "id", "101022" }, { "part", part.ToString() }
                }, d => { });
            }
        }

        // as the stage map's part button opens it, with the stage
        PageManager.Instance.GoPage("Weaponpartinfopage", 101022, DAO<StageLevel>.GetById(100101));
        Engine.RunFrames(30);

        Assert.Equal("Weaponpartinfopage", PageManager.Instance.GetCurPageName());
        Assert.NotNull(GameObject.Find("UIRoot/MainUIRoot/Weaponpartinfopage(Clone)"));
        PageManager.Instance.Back();
        Engine.RunFrames(30);
    }

    [Fact]
    public void TheArmoryShowsNoNetworkFaultWhileTheDownloadsAreServed()
    {
        MainPage().AttackBtnClicked();
        // The attack button leads to the armory; 100 frames let its downloads be served before
        // NetworkAnomaly is checked.
        Engine.RunFrames(100);

        Assert.False(UnityEngine.Object.FindObjectOfType<WeaponDisplayPage>().NetworkAnomaly.activeInHierarchy);
    }

    [Fact]
    public void TheSignInShowsTheWeekFromTheDayOfTheFirstStart()
    {
        GameMainPage main = MainPage();

        main.PopSign7PopPage();

        Sign7PopPage page = UnityEngine.Object.FindObjectsOfType<Sign7PopPage>().Last();
        // The expected start is UTC midnight of today in local time, which falls on the previous
        // calendar day in zones behind UTC.
        Assert.Contains(" " + DateTime.UtcNow.Date.ToLocalTime().ToString("MM/dd/yyyy") + " - ", page._lbTime.Text);
        CloseDialogs();
    }

    [Fact]
    public void TheBackKeyClosesTheEnergyPopUpAndOpensNoQuitDialog()
    {
        MainPage();
        CloseDialogs();
        PageManager.Instance.PopPage("PopTiliPage");
        // With the energy pop-up open, Escape closes it and must not also open the quit dialog.
        GameBoot.Type("key Escape\nframes 2");

        Assert.Null(UnityEngine.Object.FindObjectOfType<PopTiliPage>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<SimplePopPage>());
        CloseDialogs();
    }

    [Fact]
    public void ThePropsPageOpensAgainScrolledToTheItemChosenLastAndShowsItChosen()
    {
        MainPage();
        PageManager.Instance.GoPage("PropPage");
        Engine.RunFrames(30);
        // the third cell of the row
        UnityEngine.Object.FindObjectOfType<PropPage>()._sbox.slidBoxContent.transform.GetChild(2).GetComponent<ItemWeight>().ThisClick();
        PageManager.Instance.Back();
        Engine.RunFrames(30);

        PageManager.Instance.GoPage("PropPage");
        Engine.RunFrames(30);
        PropPage page = UnityEngine.Object.FindObjectOfType<PropPage>();
        // Choosing the third cell leaves the reopened scroll view at the middle, a normalized
        // position of 0.5.
        Assert.Equal(0.5f, page.sc.horizontalNormalizedPosition);
        Assert.True(page._sbox.slidBoxContent.transform.GetChild(2).GetComponent<ItemWeight>().Select.gameObject.activeSelf);
        PageManager.Instance.Back();
        Engine.RunFrames(30);
    }

    [Fact]
    public void TheEnergyPopUpOffersNoVipCardToAVipOnceThePaySwitchAnswers()
    {
        MainPage();
        // The current card is kept so it can be restored after the check.
        VipType card = VipController.Instance.currentCard.type;
        // as a held week card makes the player a VIP
        VipController.Instance.SendMessageToController(VipType.Week);
        PopTiliPage page = (PopTiliPage)PageManager.Instance.PopPage("PopTiliPage");
        Engine.RunFrames(5);
        // The result is read before the card is restored, and asserted only afterwards, so a
        // failing check does not leave the week card held.
        bool offered = page._NoVip.activeSelf;
        page.Close();
        VipController.Instance.SendMessageToController(card);

        Assert.False(offered);
    }
}
