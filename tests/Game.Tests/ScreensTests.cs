/*
 * Tests the store, equipping, timed part upgrades, energy, skill slots and main-page buttons. They
 * call the game's services directly or type commands that GameBoot.Type runs as the player program
 * would. Money is set through CustomAddG as differences from the cached player, so the database
 * and the cache both follow. Tests that change the primary weapon or the skill slots set them back
 * afterwards, because every test shares player 39.
 */
namespace Game.Tests;

using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this is null for a pop-up that is closed or
    /// was never opened.
    /// </summary>
    private static GameObject PopUp(string name)
    {
        return GameObject.Find("MainUIRoot/PopUI/" + name);
    }

    // Sets the player's money as a cloud restore would, through the game's own sync.
    private static void SetMoney(int gold, int diamond)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("playerId", GameBoot.Player.id.ToString());
        // Sends the difference from the current amount. For example, holding 3000 gold with a
        // target of 5000 sends 2000, and holding more than the target sends a negative number.
        data.Add("Money", (gold - GameBoot.Player.gold).ToString());
        data.Add("MoneyType", "gold");
        CustomAddG.Instance.CustomAdd(data, d => { }, null, null);
        // The same dictionary is reused; only the amount and the money type change for the diamond
        // call.
        data["Money"] = (diamond - GameBoot.Player.diamond).ToString();
        data["MoneyType"] = "diamond";
        CustomAddG.Instance.CustomAdd(data, d => { }, null, null);
    }

    private static StoreWeaponItem WeaponItem(int goodsId)
    {
        GameObject prefab = Resources.Load<GameObject>("ABPath/Prefabs/UI/Widgets/StoreWeaponItem");
        // Builds a store cell from the prefab, so that its buy handler runs just as it does in the
        // store list.
        StoreWeaponItem item = UnityEngine.Object.Instantiate(prefab).GetComponent<StoreWeaponItem>();
        item.Init(goodsId, 0);
        return item;
    }

    // Typed commands, as the player program reads them; answers what they printed. Exceptions are logged.
    private static string Type(List<string> exceptions, params string[] commands)
    {
        // Only entries of the Exception type are collected, and only their message text.
        Application.LogCallback log = (condition, stack, type) =>
        {
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        };
        // The handler is attached only while the commands run, so log entries from other steps are
        // not collected.
        Application.logMessageReceived += log;
        string output = GameBoot.Type(commands);
        Application.logMessageReceived -= log;
        return output;
    }

    [Fact]
    public void BuyingAWeaponWithGoldSpendsTheGoldAndAddsTheWeapon()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);

        WeaponItem(102022).BuyBtnClicked();

        // 5000 minus 3000 left means weapon 102022 costs 2000 gold.
        Assert.Equal(3000, GameBoot.Player.gold);
        Assert.NotNull(Singleton<StorageManager>.Instance.GetWeaponData(102022));
        Assert.NotNull(PopUp("StoreGetWeaponPopPage"));
    }

    [Fact]
    public void BuyingWithoutTheMoneyOpensTheNotEnoughDialogAndSpendsNothing()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);
        // Counted first, so the check below needs exactly one new dialog whatever was already
        // open.
        int dialogs = UnityEngine.Object.FindObjectsOfType<SimplePopView>().Length;

        WeaponItem(102322).BuyBtnClicked();

        Assert.Equal(dialogs + 1, UnityEngine.Object.FindObjectsOfType<SimplePopView>().Length);
        // The diamonds stay at 100, so the refused purchase took nothing.
        Assert.Equal(100, GameBoot.Player.diamond);
        Assert.Null(Singleton<StorageManager>.Instance.GetWeaponData(102322));
    }

    [Fact]
    public void EquippingAnOwnedWeaponMakesItThePrimary()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);
        // Buys the weapon only when it is not already owned.
        if (Singleton<StorageManager>.Instance.GetWeaponData(101022) == null)
        {
            Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(101022, 1, false, 1, a => { }, null);
        }

        Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponEquipState.Primary, 101022, () => { }, null);

        Assert.Equal(101022, GameBoot.Player.primary);
        // primary is quoted because it is an SQL keyword.
        var rows = Singleton<DBManager>.Instance.execute("select \"primary\" from player_force where player_id=39");
        Assert.Equal(101022, Convert.ToInt32(rows[0]["primary"]));
        // Sets 101021 back as the primary weapon, which other tests expect.
        Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponEquipState.Primary, 101021, () => { }, null);
        Assert.Equal(101021, GameBoot.Player.primary);
    }

    [Fact]
    public void ATimedPartUpgradeRaisesThePartWhenItsTimeIsUpOrAtOnceForGems()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);
        WeaponPartUpgradeManager upgrades = Singleton<WeaponPartUpgradeManager>.Instance;
        // Part 1 reads lv_rof and any other part reads lv_ammo.
        Func<int, int> level = part => Convert.ToInt32(Singleton<DBManager>.Instance.execute("select lv_rof, lv_ammo from player_weapon where id=101021")[0][part == 1 ? "lv_rof" : "lv_ammo"]);
        Func<int, Dictionary<string, string>> request = part => new Dictionary<string, string>
        {
            { "pid", "39" }, { "id", "101021" }, { "part", part.ToString() }, { "CostType", "0" }, { "NeedJewel", "0" }
        };
        int rof = level(1);
        int ammo = level(2);

        // as WeaponPartInfoPage.OnUpgradeBtn(0): pays the gold and starts the timer
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(request(1), d => { });
        PartUpgradeItem item = upgrades.GetInfo(1010211);
        Assert.NotNull(item);
        // Waits up to 6000 frames for the timer to run out.
        Assert.True(GameBoot.RunUntil(() => item.CureentState() == UpgradeState.TimeEnd, 30 * 200));
        // as WeaponPartInfoPage.NowLevelUp once the time is up
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(request(1), d => { });
        Assert.Equal(rof + 1, level(1));
        // Completing the upgrade raises lv_rof by one and marks the item completed.
        Assert.Equal(UpgradeState.CompletedUpgrade, item.CureentState());

        // as TimeLevelUp.BuyLevelUp: finishing early costs gems and raises the part now
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(request(2), d => { });
        PartUpgradeItem next = upgrades.GetInfo(1010212);
        // Read before the purchase, because finishing early spends exactly this many gems.
        int gems = next.CureentConsumGem();
        int diamond = GameBoot.Player.diamond;
        // on the part page, as WeaponDisplayPage.GoUpgrade opens it
        PageManager.Instance.GoPage("Weaponpartinfopage", 101021, null);
        Engine.RunFrames(30);
        TimeLevelUp speedUp = UnityEngine.Object.FindObjectOfType<WeaponPartInfoPage>()._TimeLevelUp;
        // Binds the speed-up to the second part's running upgrade before it is bought.
        speedUp.Reafash(next);
        speedUp.BuyLevelUp();
        PageManager.Instance.Back();
        Engine.RunFrames(30);
        Assert.Equal(ammo + 1, level(2));
        Assert.Equal(diamond - gems, GameBoot.Player.diamond);
        // After both upgrades no item is left running.
        Assert.Null(upgrades.PartUpgradeItemList.Find(p => p.CureentState() == UpgradeState.Processing));
    }

    [Fact]
    public void BuyingEpWithDiamondsFillsTheEp()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);
        // Takes 10 energy away, so the purchase has something to fill.
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", "39" }, { "num", "-10" } }, d => { });
        PlayerPrefs.SetFloat("IsFirstBuyEP", 1f);

        PopTiliPage page = (PopTiliPage)Singleton<PageManager>.Instance.PopPage("PopTiliPage");
        page.BuyTiLi();

        // FullEp (static value 3) costs 30 diamonds and fills the ep to EnergyMax (static value 1), 30
        Assert.Equal(30, GameBoot.Player.ep);
        // 100 minus the 30-diamond price leaves 70.
        Assert.Equal(70, GameBoot.Player.diamond);
    }

    [Fact]
    public void TheReplacePopUpsRightButtonPutsTheItemInTheSecondSkillSlot()
    {
        GameBoot.Boot();
        SetMoney(5000, 100);
        // The item must be owned before it can be put in a slot.
        if (!Singleton<StorageManager>.Instance.consumableDict.ContainsKey(303))
        {
            Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(303, 1, false, 1, a => { }, null);
        }

        // as PropPage.PopReplacePage with a third item while both slots are full
        ReplacePage page = (ReplacePage)Singleton<PageManager>.Instance.PopPage("ReplacePage", 303, 1);
        // The right button fills the second slot and leaves the first one as it was.
        page.RightBtnClick();

        Assert.Equal(301, GameBoot.Player.primarySkill);
        Assert.Equal(303, GameBoot.Player.secondarySkill);
        // Puts 301 back in slot 1 and 302 in slot 2, as the other tests expect.
        Singleton<StorageManager>.Instance.ReqItemSkillChange(301, GameBoot.Player.id, 1, 1, () => { }, null);
        Singleton<StorageManager>.Instance.ReqItemSkillChange(302, GameBoot.Player.id, 2, 1, () => { }, null);
        page.Close();
    }

    [Fact]
    public void TheThirdPropIsChosenOnThePropsPageBoughtEquippedAndTakenOff()
    {
        GameBoot.ToMainPage();
        SetMoney(5000, 100);
        List<string> exceptions = new List<string>();
        const string props = "click UIRoot/MainUIRoot/PropPage(Clone)";
        // Counts 0 when the flashbang is not owned.
        Func<int> flashbangs = () => Singleton<StorageManager>.Instance.consumableDict.TryGetValue(303, out PropInfo p) ? p.count : 0;
        int count = flashbangs();

        // from the armory to the props page; the flashbang is the third cell
        Type(exceptions, "click UIRoot/MainUIRoot/GameMainPage(Clone)/button AttackBtnClicked", "frames 100",
            "click UIRoot/MainUIRoot/WeaponDisplayPage(Clone)/_3Dshow GoPropPage", "frames 60",
            props + "/_sbox/slidBoxContent/prefabs(Clone)[3] ThisClick", props + "/BuyBtn PopBuyProp", "frames 30",
            props + "/Equipbtn PopEquipPage", "click UIRoot/MainUIRoot/PopUI/EquipPopPage ClickItem1", "frames 30");
        // One flashbang costs 300 gold: 5000 minus 300 is 4700.
        Assert.Equal(4700, GameBoot.Player.gold);
        Assert.Equal(count + 1, flashbangs());
        Assert.Equal(303, GameBoot.Player.primarySkill);

        // After the pop-up is closed, deleting empties the first slot, which then reads 0.
        Type(exceptions, "click UIRoot/MainUIRoot/PopUI/EquipPopPage Close", props + "/DeleteBtn DeleteBtnClicked");
        Assert.Equal(0, GameBoot.Player.primarySkill);
        Assert.Empty(exceptions);
        // the grenade back in the first slot, as the other tests find it
        Singleton<StorageManager>.Instance.ReqItemSkillChange(301, GameBoot.Player.id, 1, 1, () => { }, null);
    }

    [Fact]
    public void TheFreeVipOfferIsLeftThroughItsSecondPage()
    {
        GameBoot.ToMainPage();
        List<string> exceptions = new List<string>();
        // as the armory pops it on the first visit after 1-4's win
        Singleton<PageManager>.Instance.PopPage("FreeVipPopPage_One");

        string output = Type(exceptions, "click UIRoot/MainUIRoot/PopUI/FreeVipPopPage_One GoFreeVipPopPage_Two", "frames 5",
            "click UIRoot/MainUIRoot/PopUI/FreeVipPopPage_Two Close", "frames 5");

        // The echoed click shows the first page's handler opened the second page.
        Assert.Contains("click: UIRoot/MainUIRoot/PopUI/FreeVipPopPage_Two\n", output);
        Assert.Null(PopUp("FreeVipPopPage_One"));
        Assert.Null(PopUp("FreeVipPopPage_Two"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheMainPagesOtherButtonsRunWithoutAnException()
    {
        GameBoot.ToMainPage();
        List<string> exceptions = new List<string>();
        const string main = "click UIRoot/MainUIRoot/GameMainPage(Clone) ";

        // Sends nine clicks in all, with the mission tab last.
        string output = Type(exceptions, main + "OnEnterDisCountInfoPage", main + "poplibao 8", main + "BuyShengDan",
            main + "PopNextDayGift", main + "PlayVideo", main + "PopEvaluatePopPage", main + "Share", main + "SyncData",
            main + "PageBtnClicked 3", "frames 30");

        // Splitting on the echo line gives one more piece than the number of echoes, so 9 means
        // every click reached the main page.
        Assert.Equal(9, output.Split("click: UIRoot/MainUIRoot/GameMainPage(Clone)\n").Length - 1);
        Assert.Empty(exceptions);
        // Tab 3 of the main page opens the mission page.
        Assert.Equal("MissionPage", Singleton<PageManager>.Instance.GetCurPageName());
        // Removes whatever dialogs the clicks opened, then goes back to the main page for later
        // tests.
        foreach (PopPageBase pop in UnityEngine.Object.FindObjectsOfType<PopPageBase>())
        {
            UnityEngine.Object.Destroy(pop.gameObject);
        }
        GameBoot.ToMainPage();
    }
}
