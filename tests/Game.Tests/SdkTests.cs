/*
 * Drives the game's pay, advert, gift-code and cloud-save flows without a phone. A hook on
 * AndroidJavaObject.OnCall records each Java call as text, and the tests then play the Java side's
 * answers through the GameBoot.Java callbacks. Gold and diamonds are read straight from the player
 * money table before and after each answer, so a test can show that nothing is credited until the
 * right answer arrives. xUnit builds a new instance for each test, so the constructor installs the
 * hook every time and Dispose removes it. Dispose also clears pop-ups and leaves the store, so the
 * next test starts from a normal page.
 */
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Outset;
using SDK;
using UnityEngine;
using Xunit;

/// <summary>
/// The SDK jobs through the Java bridge stand-in: the test sees each Java call through
/// AndroidJavaObject.OnCall and answers, where it must, as the Java side does, through UACommunication.
/// </summary>
public class SdkTests : IDisposable
{
    /// <summary>
    /// Each entry is the member name followed by its arguments joined with commas, as in
    /// "pay(diamond_1,60 diamonds,60 diamonds,6)"; the tests match on Last() or Contains.
    /// </summary>
    private readonly List<string> _java = new List<string>();
    /// <summary>
    /// Holds the bytes last sent to SaveGameDataToServer, decoded with the default encoding; the
    /// cloud load test hands them back to DownloadRecordFileSuccessCallBack.
    /// </summary>
    private string _cloud;

    public SdkTests()
    {
        GameBoot.Boot();
        // Set after the boot, so the list holds only the calls that this test causes.
        AndroidJavaObject.OnCall = (cls, member, args) =>
        {
            if (member == "SaveGameDataToServer")
            {
                // Only the save call's first argument is kept, and the cast expects a byte array
                // there.
                _cloud = System.Text.Encoding.Default.GetString((byte[])args[0]);
            }
            _java.Add(member + "(" + string.Join(",", args.Select(a => Convert.ToString(a))) + ")");
            // Every Java call gets null back; the Java side's real answers come only when a test
            // calls GameBoot.Java.
            return null;
        };
    }

    // Each test closes its pop-ups and leaves the store through its back button.
    public void Dispose()
    {
        // Cleared first, so the calls made during cleanup are not recorded.
        AndroidJavaObject.OnCall = null;
        // The loop is capped at ten closes, so a pop-up that stays on the stack cannot loop
        // forever.
        for (int i = 0; i < 10 && PageManager.Instance.HasPopPage(); i++)
        {
            PageManager.Instance.GetTopStackPopPage().Close();
        }
        if (PageManager.Instance.GetCurPageName() == "StorePageLS")
        {
            PageManager.Instance.Back();
        }
        Engine.RunFrames(2);
    }

    private static int[] Money()
    {
        // Takes the first row of the money table; an empty table makes the [0] index throw.
        var row = FrameWork.Singleton<DBManager>.Instance.execute("select gold, diamond from " + Constant.tbl_player_money)[0];
        // Returns gold then diamonds; Assert.Equal compares these arrays element by element.
        return new[] { Convert.ToInt32(row["gold"]), Convert.ToInt32(row["diamond"]) };
    }

    // The main page's store buttons (ShopCoinPage/ShopJewelPage) go to the store's tab; from another
    // page the test makes the same call.
    private static StorePageLS OpenStore(int tab)
    {
        GameMainPage main = UnityEngine.Object.FindObjectOfType<GameMainPage>();
        // The main page's buttons are used only while it is the current page; tab 0 picks coins
        // and any other tab picks jewels.
        if (PageManager.Instance.GetCurPageName() == "GameMainPage" && main != null)
        {
            if (tab == 0)
            {
                main.ShopCoinPage();
            }
            else
            {
                main.ShopJewelPage();
            }
        }
        else
        {
            PageManager.Instance.GoPage("StorePageLS", tab);
        }
        Engine.RunFrames(5);
        Assert.Equal("StorePageLS", PageManager.Instance.GetCurPageName());
        return UnityEngine.Object.FindObjectOfType<StorePageLS>();
    }

    private static void ClearFirstBuy(Recharge r)
    {
        // The first-buy mark is a module status row whose type is 10000 plus the pack id, so pack
        // 3 uses 10003; deleting it makes the next paid buy count as a first buy.
        FrameWork.Singleton<DBManager>.Instance.execute("delete from " + Constant.tbl_player_module_status + " where type = ?", 10000 + r.id);
    }

    [Fact]
    public void AStorePackIsCreditedOnlyOnThePaidAnswerAndDoubledOnItsFirstBuy()
    {
        Recharge pack = DAO<Recharge>.GetAllInfos("Recharge").Find(r => r.google_play == "diamond_1");
        ClearFirstBuy(pack);
        StorePageLS store = OpenStore(1);
        // The cell is chosen by its reward label matching the pack's diamond count.
        StoreItemCell cell = store.Domin.GetComponentsInChildren<StoreItemCell>(true).First(c => c._Reward.text == pack.diamond.ToString());
        int[] before = Money();

        // The pay switch is asked first; once the Java side answers it, the pack goes to Java pay.
        cell.OnClick();
        Assert.Contains("isPaySwich(pay_estimate)", _java);
        Assert.Equal("pay(diamond_1,60 diamonds,60 diamonds,6)", _java.Last());
        // Thirty frames and then an unpaid answer both leave the money unchanged.
        Engine.RunFrames(30);
        Assert.Equal(before, Money());
        GameBoot.Java.PurchaseCallBack("false");
        Assert.Equal(before, Money());

        // Paid: the first buy of the sku is doubled and recorded, the next one is not.
        cell.OnClick();
        // A paid answer has the form true|order|sku.
        GameBoot.Java.PurchaseCallBack("true|order1|diamond_1");
        // If the pack holds 60 diamonds, the first buy adds 120 and the second adds 60, a total of
        // 180, which is three times the pack.
        Assert.Equal(before[1] + 2 * pack.diamond, Money()[1]);
        Assert.False(module_state.Instance.GetFirstSku("diamond_1"));
        cell.OnClick();
        GameBoot.Java.PurchaseCallBack("true|order2|diamond_1");
        Assert.Equal(before[1] + 3 * pack.diamond, Money()[1]);
        Assert.Equal(before[0], Money()[0]);
    }

    [Fact]
    public void AnUnpaidAnswerTakesTheWaitViewAwayAndTheBackKeyThenLeavesTheStore()
    {
        GameBoot.ToMainPage();
        StorePageLS store = OpenStore(1);
        int[] before = Money();
        // the key would go to a pop-up first: those left by earlier tests are taken away
        while (PageManager.Instance.HasPopPage())
        {
            PopPageBase pop = PageManager.Instance.GetTopStackPopPage();
            PageManager.Instance.PopPopPage(pop);
            if (pop != null)
            {
                UnityEngine.Object.Destroy(pop.gameObject);
            }
        }

        // the phone answers unpaid on the next frame, after the back key held in it is swallowed
        store.Domin.GetComponentsInChildren<StoreItemCell>()[0].OnClick();
        Assert.StartsWith("pay(", _java.Last());
        Assert.True(HudManager.Instance.WaitViewIsShow());
        // The first Escape is swallowed while the wait view is up; the second one leaves the
        // store.
        GameBoot.Type("key Escape\nframes 30");
        Assert.False(HudManager.Instance.WaitViewIsShow());
        Assert.Equal("StorePageLS", PageManager.Instance.GetCurPageName());
        GameBoot.Type("key Escape\nframes 30");
        Assert.NotEqual("StorePageLS", PageManager.Instance.GetCurPageName());
        Assert.Equal(before, Money());
    }

    [Fact]
    public void APackHandedBackAtThePayCheckIsCreditedWithItsOwnContentsNotAFailedBuysPack()
    {
        promotion pack = DAO<promotion>.GetAllInfos("promotion").Find(p => p.product_id == "pack_2");
        StorePageLS store = OpenStore(0);
        // An unpaid buy comes first; the pay check later answers with pack_2, which is a different
        // pack.
        store.COIN.GetComponentsInChildren<StoreItemCell>(true)[0].OnClick();
        GameBoot.Java.PurchaseCallBack("false");
        int[] before = Money();

        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.CheckPay();
        Assert.Equal("payCheck()", _java.Last());
        GameBoot.Java.PurchaseCallBack("true|order4|pack_2");
        // its prop is LootItem package 1: 10 to 49 gold at random and 1 diamond
        int gold = before[0] + StaticVoidCtrl.MaxChapterAwardInt(pack.gold);
        Assert.InRange(Money()[0], gold + 10, gold + 49);
        Assert.Equal(before[1] + pack.diamond + 1, Money()[1]);
        Assert.NotEmpty(FrameWork.Singleton<DBManager>.Instance.execute("select * from " + Constant.tbl_player_weapon + " where weapon_id = ?", pack.weapon));
    }

    [Fact]
    public void AVipCardIsGrantedOnlyThroughTheSubscriptionAnswer()
    {
        var controller = FrameWork.Commercialization.VipController.Instance;
        VipType oldCard = controller.currentCard.type;
        PlayerModuleStatus old = UserRoleManager.Instance.GetPlayerModuleStatus(702);
        // Keeps module 702's two values, or null if it has no row, so the finally block can put
        // them back.
        int[] oldStatus = old == null ? null : new[] { old.int1, old.int2 };
        int oldEp = UserRoleManager.Instance.userRoleInfo.srvData.ep;
        try
        {
            controller.Subscribe(VipType.Month);
            Assert.Contains("pay(25,Month card,Month card,30)", _java);
            Engine.RunFrames(30);
            Assert.Equal(oldCard, controller.currentCard.type);

            // Product ids 24 to 27 are the subscriptions: the card's handler writes the card and its start.
            GameBoot.Java.PurchaseCallBack("true|order3|25");
            Assert.True(controller.CheckVipState());
            Assert.Equal(VipType.Month, controller.currentCard.type);
        }
        finally
        {
            // If module 702 had no row before, the row that AddModule writes here is then deleted.
            module_state.Instance.AddModule(702, oldStatus ?? new[] { 0, 0 });
            if (oldStatus == null)
            {
                FrameWork.Singleton<DBManager>.Instance.execute("delete from " + Constant.tbl_player_module_status + " where type = 702");
            }
            controller.SendMessageToController(oldCard);
            // the energy cap and the energy as they were, as the card's end recomputes them
            var pid = new Dictionary<string, string> { { "pid", "39" } };
            AddAndSubEpService.Instance.AddTotalEp(pid, data => { });
            // The amount is the old energy minus the current energy; with 20 before and 25 now, it
            // is -5.
            pid["num"] = (oldEp - UserRoleManager.Instance.userRoleInfo.srvData.ep).ToString();
            AddAndSubEpService.Instance.AddAndSubEp(pid, data => { });
        }
    }

    [Fact]
    public void AShopVideoPaysOnlyAfterTheAdvertiseAnswerAndStartsItsCooldown()
    {
        // Clearing the cooldown key and the advert count lets the video cell show.
        PlayerPrefs.DeleteKey("ShopDiamondAdvertiseCD");
        AdvertisingManager.Instance.adLimitCount = 0;
        StorePageLS store = OpenStore(1);
        store.Show(3);
        StoreItemCell video = store.VideoObj[1].GetComponent<StoreItemCell>();
        Assert.True(video.gameObject.activeSelf);
        Advertising ad = DAO<Advertising>.GetById(10);
        int[] before = Money();

        video.PlayDimVideo();
        Assert.Equal("showRewardAd(Diamond,shop)", _java.Last());
        Engine.RunFrames(30);
        // An unpaid answer neither pays nor starts the cooldown.
        GameBoot.Java.OnAdvertise("false|Diamond");
        Assert.Equal(before, Money());
        Assert.False(PlayerPrefs.HasKey("ShopDiamondAdvertiseCD"));

        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // the stamp is written under one phone language and read under another
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            GameBoot.Java.OnAdvertise("true|Diamond");
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.InRange(AdvertisingManager.Instance.ShopDiamondAdvertiseCD, 0, 60);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(new[] { before[0] + ad.gold, before[1] + ad.gem }, Money());
        Assert.True(PlayerPrefs.HasKey("ShopDiamondAdvertiseCD"));
        Assert.Equal(1, AdvertisingManager.Instance.adLimitCount);
        // A second paid answer during the cooldown adds nothing.
        GameBoot.Java.OnAdvertise("true|Diamond");
        Assert.Equal(new[] { before[0] + ad.gold, before[1] + ad.gem }, Money());
    }

    [Fact]
    public void ACdkCodeGrantsItsProductOnlyOnTheSuccessAnswer()
    {
        Recharge pack = DAO<Recharge>.GetAllInfos("Recharge").Find(r => r.product_id == "gold_1");
        PageManager.Instance.PopPage("SettingPage");
        Engine.RunFrames(5);
        UnityEngine.Object.FindObjectOfType<SettingPage>().OpenCDKExchange();
        Engine.RunFrames(5);
        CDKExchangePopPage page = UnityEngine.Object.FindObjectOfType<CDKExchangePopPage>();
        int[] before = Money();

        page.inputField.text = "GIFT2024";
        // The typed code goes to Java as the setCDKEY argument.
        page.OnExchangeClicked();
        Assert.Equal("setCDKEY(GIFT2024)", _java.Last());
        Engine.RunFrames(30);
        Assert.Equal(before, Money());

        // Only the success answer, carrying the product id, grants the gold.
        GameBoot.Java.CDKExchangeSuccess("gold_1");
        Assert.Equal(before[0] + StaticVoidCtrl.MaxChapterAwardInt(pack.gold), Money()[0]);
    }

    [Fact]
    public void AManualCloudLoadRestoresTheSavedRecordsThroughDataManager()
    {
        int[] saved = Money();
        // The save's bytes land in _cloud through the hook; the 1000 gold added afterwards is what
        // the load has to undo.
        CloudSaveService.Instance.ManualSaveDate();
        Assert.StartsWith("SaveGameDataToServer(", _java.Last());
        DGAddService.Instance.AddReward(1000, 5, awards => { });
        Assert.Equal(saved[0] + 1000, Money()[0]);

        CloudSaveService.Instance.LoadDate();
        Assert.Equal("GetGameDataFromServer()", _java.Last());
        // Replaying the saved bytes restores both the money table and the server data's gold.
        GameBoot.Java.DownloadRecordFileSuccessCallBack(_cloud);
        Assert.Equal(saved, Money());
        Assert.Equal(saved[0], UserRoleManager.Instance.userRoleInfo.srvData.gold);
    }

    [Fact]
    public void AManualCloudSaveThatSucceedsSaysSoAndTurnsAutoSaveOn()
    {
        // the main page offers the manual save only while auto-save is off
        CloudSaveService.Instance._IsAutoSave = false;
        CloudSaveService.Instance.ManualSaveDate();
        Assert.StartsWith("SaveGameDataToServer(", _java.Last());

        GameBoot.Java.SaveFileSuccessCallBack("ok");
        Assert.True(PageManager.Instance.HasPopPage());
        Assert.True(CloudSaveService.Instance._IsAutoSave);
    }
}
