/*
 * Checks the game's data layer against its SQLite database and the screens built from that data.
 * Tests read rows straight from the database through Sql and compare them with what DBListManager,
 * DAO, services and pages hold or show. Most tests start with GameBoot.Boot or
 * GameBoot.ToMainPage, which boot the game only on first use and otherwise reuse it, so state
 * carries from test to test. Tests that change gold or stage rows undo or keep those changes as
 * noted, and tests that open pages finish with ToMainPage so the next one starts there. Player 39
 * is the tests' player throughout.
 */
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Raw SQL on the game's own DBManager, so a test reads the same database the game writes; each
    /// row comes back as a dictionary keyed by column name.
    /// </summary>
    private static List<Dictionary<string, object>> Sql(string sql)
    {
        return Singleton<DBManager>.Instance.execute(sql);
    }

    [Fact]
    public void DBListManagerLoadsEveryTableWhole()
    {
        GameBoot.Boot();

        // sqlite_master lists every table in the file, and each one must be a key of
        // GameDataObjct; more than 10 keeps an empty database from passing.
        List<Dictionary<string, object>> tables = Sql("SELECT name FROM sqlite_master WHERE type='table'");
        Assert.True(tables.Count > 10);
        foreach (Dictionary<string, object> table in tables)
        {
            string name = table["name"].ToString();
            Assert.True(DBListManager.GameDataObjct.ContainsKey(name), name);
        }
        // the config tables are read whole (the player's tables change after the load)
        foreach (string name in new[] { "StageLevel", "WeaponInfo", "PurchaseItem" })
        {
            // The row count read from SQL must equal the loaded list's count, so a partial load
            // fails here.
            int count = Convert.ToInt32(Sql("select count(*) as n from " + name)[0]["n"]);
            Assert.True(count > 0, name);
            Assert.Equal(count, DBListManager.GameDataObjct[name].Count);
        }
    }

    [Fact]
    public void DAOFindsARecordByIdAndByCondition()
    {
        GameBoot.Boot();

        Dictionary<string, object> row = Sql("select * from StageLevel order by id limit 1")[0];
        StageLevel stage = DAO<StageLevel>.GetById(Convert.ToInt32(row["id"]));
        Assert.Equal(row["scene_name"].ToString(), stage.scene_name);
        Assert.Equal(Convert.ToInt32(row["ep"]), stage.ep);
        // -1 is no id, and the test expects GetById to answer null for it.
        Assert.Null(DAO<StageLevel>.GetById(-1));

        int gold = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", "39");
        Assert.Equal(gold, money.Gold);
        Assert.Null(DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", "-1"));
    }

    [Fact]
    public void AServiceReplyAppliedByDataManagerChangesTheMoneyInTheDatabase()
    {
        GameBoot.Boot();
        int before = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        object announced = null;
        // The handler keeps the event's second option, the announced gold, for the check below.
        EventDispatcher.OnEvent onMoney = (hasCallback, options) =>
        {
            announced = options[1];
            return null;
        };
        EventDispatcher.RegEvent(UIEventKeyDef.Change_Money, onMoney);

        Singleton<ChangeMoneyService>.Instance.ChangeGold(250);
        // Unregistered before the gold is read back, so the handler sees only this change.
        EventDispatcher.UnRegEvent(UIEventKeyDef.Change_Money, onMoney);
        int after = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        // The 250 is given back before the asserts, so a failing assert still leaves the stored
        // gold as it was.
        Singleton<ChangeMoneyService>.Instance.ChangeGold(-250);

        Assert.Equal(before + 250, after);
        Assert.Equal(before + 250, announced);
    }

    // a shown text that is a text key (a word with digits or underscores, e.g. "Equip024", "lansq_exp"): Localization
    // answers a key it lacks with the key itself
    private static void AssertNoKeyShown()
    {
        // A letter, then lowercase letters, digits or underscores, with at least one lowercase and
        // one digit or underscore: "Equip024" matches, while "Hello" (no digit) and "OK"
        // (uppercase after the first letter) do not.
        Regex key = new Regex("^(?=.*[a-z])(?=.*[0-9_])[A-Za-z][a-z0-9_]*$");
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Text>(), t => key.IsMatch(t.text));
    }

    [Fact]
    public void TheMainScreensShowTextsNotKeys()
    {
        GameBoot.ToMainPage();
        GameMainPage main = UnityEngine.Object.FindObjectOfType<GameMainPage>();
        // the holiday offer's discount: "{0} OFF" with the percentage
        Assert.EndsWith("% OFF", main.ZheKou.text);
        AssertNoKeyShown();
        // Two frames run after each page or pop-up opens, before its texts are checked.
        main.PopSign7PopPage();
        Engine.RunFrames(2);
        AssertNoKeyShown();
        GameBoot.ToMainPage();
        PageManager.Instance.GoPage("StorePageLS", 1);
        Engine.RunFrames(2);
        AssertNoKeyShown();
        GameBoot.ToStageMap();
        AssertNoKeyShown();
        GameBoot.ToMainPage();
    }

    [Fact]
    public void TheFirstTwoGiftPacksShowTheirDiscount()
    {
        GameBoot.ToMainPage();
        // $0.99 for $2, $4.99 for $10: the "was" price (promotion.Initial) in dollars that the discount divides by (a
        // pack whose weapon the player owns closes itself at once)
        PackagePopPage one = (PackagePopPage)PageManager.Instance.PopPage("PackagePopPage", 1);
        // 1 − 0.99/2 saves 50.5% and 1 − 4.99/10 saves 50.1%; the test expects both packs to read
        // 51%.
        Assert.Equal("51% OFF", one.One.GetComponent<Packagelweight>().Discount.text);
        PackagePopPage two = (PackagePopPage)PageManager.Instance.PopPage("PackagePopPage", 2);
        Assert.Equal("51% OFF", two.two_4.GetComponent<Packagelweight>().Discount.text);
        GameBoot.ToMainPage();
    }

    [Fact]
    public void TheTargetRangesOfferPricesTheTrialWeaponByTheHeadshots()
    {
        GameBoot.ToMainPage();
        // as the target range's end pops it: 2 to 5 headshots take its second discount, 5 tenths of the price
        Singleton<SectionManager>.Instance.SetSubLevelId(400101);
        TempWeaponData range = new TempWeaponData { TempWeapondata = WeaponData.GetTargetRangeWeaponData(), Headshot = 3 };
        WeaponDescountPopPage page = (WeaponDescountPopPage)PageManager.Instance.PopPage("WeaponDescountPopPage", range);
        // Integer division: a price of 999 is expected as 499.
        Assert.Equal(DAO<PurchaseItem>.GetById(range.TempWeapondata.weaponInfo.id).price / 2, int.Parse(page.Xianjia.text));
        Assert.Equal("50% OFF", page.Zhnekou.text);
        GameBoot.ToMainPage();
    }

    [Fact]
    public void BuyingAGrenadeOnThePropsPageLeavesTheMedkitInTheSecondSlot()
    {
        GameBoot.ToMainPage();
        // 200 gold so the grenade can be afforded; it is not taken back.
        Singleton<ChangeMoneyService>.Instance.ChangeGold(200);
        PageManager.Instance.GoPage("PropPage");
        Engine.RunFrames(2);
        PropPage page = UnityEngine.Object.FindObjectOfType<PropPage>();
        // 301 is chosen on the page and then bought.
        page.RefreshUi(301);
        page.PopBuyProp();

        Assert.Equal(new[] { 301, 302 }, new[] { GameBoot.Player.primarySkill, GameBoot.Player.secondarySkill });
        Assert.Equal(2, Singleton<StorageManager>.Instance.consumableDict[302].equiped);
        GameBoot.ToMainPage();
    }

    [Fact]
    public void WithChapterTwoOpenTheLuckyWheelOpensAndSpins()
    {
        GameBoot.ToMainPage();
        // the tests' player copied with chapter 1's fifth blacklist stage won, which opens chapter 2
        Sql("insert into player_gve_stage (player_id, stage_id, count) values (39, 200105, 1)");
        string data = GameBoot.CopyOfTheData("chapter2");
        Sql("delete from player_gve_stage where stage_id = 200105");

        // A separate process on the copied data: 300 frames to reach the main page, open the
        // wheel, spin, 200 frames, then print the texts under PopUI.
        string output = GameBoot.Play(data, "frames 300", "click UIRoot/MainUIRoot/GameMainPage(Clone) PopLuckeyTurntablePopPage",
            "click LuckeyTurntablePopPage OnBtnPlayClicked", "frames 200", "show MainUIRoot/PopUI");
        // the next chapter's activity weapon (s_type 4, chapter 3) is the wheel's weapon prize
        Assert.Contains("text \"" + Localization.Instance.GetText("weapon_103023") + "\"", output);
        // The child process prints exceptions into its output, and any one of them fails the test.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ExpWonAtTheTopLevelLeavesThePlayerThereWithNoExp()
    {
        GameBoot.Boot();
        T_Player player = DAO<T_Player>.GetInfoWithCondition(Constant.tbl_player, "id", 39);
        // The top level is taken as the count of ActorUpgrade rows.
        int top = DAO<ActorUpgrade>.GetAllInfos("ActorUpgrade").Count;
        player.Level = top;
        player.Exp = 0;

        // Exactly the top level's exp is added, and addExp must answer 0.
        Assert.Equal(0, player.addExp(DAO<ActorUpgrade>.GetById(top).exp, new List<T_PlayerAchivement>()));
        Assert.Equal(top, player.Level);
        Assert.Equal(0, player.Exp);
    }

    [Fact]
    public void AWeaponWithNoPartsYetHasItsOwnClipReloadAndFireRate()
    {
        GameBoot.Boot();
        // a player_weapon row with the table's default part levels, 0
        WeaponData weapon = new WeaponData();
        // Six zeros in widgets mean that no part is fitted yet.
        weapon.Init(new WeaponSrvData { weapon_id = 102022, lv = 1, star = 1, rev_id = 1011, widgets = new int[6] });

        Assert.Equal(weapon.weaponInfo.clip, weapon.ammo.Value);
        Assert.Equal(weapon.weaponInfo.reload_time, weapon.reload.Value);
        Assert.Equal(weapon.weaponInfo.fire_speed, weapon.shotsPerSec.Value);
        // the parts page's preview of slot 1's first part: the weapon's clip and that part's growth
        WeaponPartInfo part = DAO<WeaponPartInfo>.GetById(weapon.weaponInfo.id * 100 + 11);
        Assert.Equal(weapon.weaponInfo.clip + part.clip_growth, weapon.CalcWeaponUpGradePor(weapon.weaponInfo, 5, 1));
    }
}
