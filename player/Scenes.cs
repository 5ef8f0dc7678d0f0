// The scenes' root objects, laid out as the game's scenes hold them: only the objects that the code looks up by
// name or that start the scene. The player and the tests register the same builders.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    /// <summary>
    /// Boot is the only scene name kept as a constant. The other scenes are registered under string
    /// literals, so any code that loads them has to spell those names exactly the same way.
    /// </summary>
    public const string Boot = "Boot";

    /// <summary>
    /// Every builder is passed as a delegate, so no scene objects exist until Engine runs a
    /// builder. Register itself creates only the registrations and the ButtonCalls entries.
    /// </summary>
    public static void Register()
    {
        // The Boot scene is one object named "Booter" that carries a Booter component. Because the
        // lambda is deferred, that object is created only when the scene is built.
        Engine.RegisterScene(Boot, () => new GameObject("Booter").AddComponent<Booter>());
        Engine.RegisterScene("UIScene", BuildUIScene);
        // Loading and LeaveGame build the same objects. The only difference is the flag that
        // BuildLoading copies into LoadingPage.isLeavingGameScene: false here and true for
        // LeaveGame.
        Engine.RegisterScene("Loading", () => BuildLoading(false));
        Engine.RegisterScene("LeaveGame", () => BuildLoading(true));
        BattleScenes.Register();
        UIPrefabs.LayOut();
        ArmoryPrefabs.LayOut();
        StagePrefabs.LayOut();
        TutorialPrefabs.LayOut();
        // the calls that the prefabs' buttons and fields make, as `click PATH METHOD` names them: a class, then its methods.
        // Left out: the debug credits (GameMainPage.AddMoney, addDiamond) and what code calls when a purchase, an ad or a
        // Java reply succeeds (VipGameClubPage.Chenggong, AtmPage.BuyCallBack, PopTiliPage.LookVideoCallBack, CDKExchangePopPage.SetVIP)
        foreach (string calls in new[]
        {
            "GameMainPage AttackBtnClicked BuyShengDan CloseJierilibao OnEnterDisCountInfoPage OnEnterWeaponInfoPage OpenJieRilibao PageBtnClicked PlayVideo PopAtm PopEvaluatePopPage PopLuckeyTurntablePopPage PopMissionPage PopNextDayGift PopSign7PopPage Share ShopCoinPage ShopJewelPage Sign7Preview StarBoxBtnClicked SyncData TempAchieveBtnClick poplibao",
            "PopPageBase Close",
            "Sign7PopPage GoShop OnClickClose OnClickOk",
            "SignPage OnClickDiamondSign OnClickSign OnClose OnSignAcc",
            "SignRewardItem0 OnClick",
            "SignRewardItem1 OnClick",
            "SignAwardDetail CloseBtnClicked",
            "AwardGetInfo OnClickCancel OnClickClose7 OnClickDoubleReward",
            "DailyLoginGetPop doubleGiftClickTime sigleGiftClickTime",
            "LuckeyTurntablePopPage OnBtnPlayClicked",
            "SettingPage AddValue ChangeLanguge ChangeYinXiao CloseYinsi ContactUs DeleValue Login OnClickAbout OnClickClose OnClickLogout OnClickMovie OnClickMusic OnClickSwitchServer OnSensitivitChange OpenCDKExchange OpenLangurege OpenWeChatPopPage PopYinsi Restore SyncData TextClose",
            "CDKExchangePopPage OnExchangeClicked",
            "AboutUsPopPage OnEmailClicked OnPhoneClicked OnQQClicked OpenWeChatPopPage",
            "WeChatPopPage OnWeChatClicked",
            "EvaluatePopPage EvaluateGame",
            "TopupGiftPopPage OnClickClose OnClickGo",
            "TopupGiftWidget OnClickGo",
            "VideoRandomPopPage PlayVideo",
            "UserInfoWidget OnClicked",
            "RoleInfoWidget BaseInfoBtnClicked DetailInfoBtnClicked",
            "PlayerInfoPage BackBtnClicked EnterBtnClicked",
            "StartPage OnNextPage",
            "LoginWidget LoginBtnClicked RegistBtnClicked ReturnBtnClicked",
            "WeaponDisplayPage ChangeBulletcClick ClickDeleteVideoBtn CloseDeleteVideoBtn CloseVipTaskobj EnterMission GoPropPage GoStore GoSurvivalModePage GoUpgrade GoWeaponSystemPage OpenThreeVip OpenVipTaskobj PlayVideoRandom Poplibao",
            "WeaponSystemPage backbtn ChangeBulletType ChangeSGBulletClick ClickWeaponModel EnterWeaponModel GoVip OnBuyBtnClick OnLeftBtnClick OnLeftPress OnRightBtnClick OnRightPress partbtn ReplaceBtnClicked ShopJewelPage ShopPage ShotGunBtnClick SnipeBtnClick",
            "WeaponCell OnthisBtnClick",
            "WeaponPartInfoPage backbtn ChangePartInfo InfoClose InfoOpen NowLevelUp OnUpgradeBtn partinfobtn PlayVideo ShopJewelPage ShopPage",
            "TimeLevelUp BuyLevelUp",
            "PartInfoPage Closebtn",
            "WeaponDescPopPage closebtn",
            "DisCountWeaponPopPage ClickBuy",
            "WeaponDescountPopPage Buy CloseThis",
            "UpgradeEquipWidget BtnClicked",
            "CommandoAideView OnChangeSlotIndex",
            "StorePopPage GoVip Show",
            "StorePageLS GoVip Show",
            "StoreItemCell BuyLibao OnClick PlayCoinVideo PlayDimVideo",
            "StorePopupLackMoney_Item OnClick",
            "StoreItem OnclickBuyButton",
            "StoreItemsSubPage SubWidgetBtnClicked",
            "StoreGiftItem BuyBtnClicked ItemClicked",
            "StoreBoxItem BuyBtnClicked ItemClicked",
            "StoreAideItem BuyBtnClicked ItemClicked",
            "StoreSubWeapon BuyBtnClicked ItemClicked",
            "StoreConsumableItem BuyBtnClicked ItemClicked",
            "StoreWeaponItem BuyBtnClicked FBShare GoogleComment ItemClicked shareFaceBook",
            "StoreDailyItem BuyBtnClicked OnClickDetails",
            "StoreFragmentItem Buy OnClickDetails",
            "ComponentItem ItemClicked",
            "FragmentItem ItemClicked",
            "FineWeaponCardWidget BuyOneBtnClicked BuyTenBtnClicked DescBtnClicked",
            "StoreWeaponDetailPopPage BuyBtnClicked CloseBtnClicked GoogleComment OnSliderValueChanged",
            "StoreGiftDetailPopPage BuyBtnClicked CloseBtnClicked",
            "StoreWeaponPreViewPopPage CloseBtnClicked",
            "StoreGetWeaponPopPage EquipBtnClicked OkBtnClicked",
            "StoreGetAwardPopPage BuyBtnClicked OkBtnClicked",
            "StoreGetBoxPopPage BuyBtnClicked OkBtnClicked PlayBox",
            "StoreGetGiftPackPopPage BuyBtnClicked OkBtnClicked",
            "Packagelweight BuyLibao BuyPropLibao EpMaxLibao",
            "PackagePopPage ClickInfo CloseBtn NotSure OnCancleClick",
            "VipGameClubPage BuyBtnClick FreeBtnShow MonthBtnShow WeekBtnShow YearBtnShow",
            "FreeVipPopPage_One GoFreeVipPopPage_Two",
            "FreeVipPopPage_Two BuyVip MonthBtn WeekBtn YearBtn",
            "BuyFreeVip Buy",
            "VipTaskObj Buy CloseClick",
            "AtmPage Buy BuyAtm PageClose",
            "PopTiliPage BuyTiLi GoVip LookVideo",
            "PropPage ChangeBtnclick DeleteBtnClicked EquipedBtnClick OnBuyBtnClick OnClickMinus OnClickPlus OnDownBtn OnMinusPress OnPlusPress OnUpBtn OnValueChange PlayVideo PopBuyProp PopEquipPage PopReplacePage ShopJewelPage ShopPage",
            "BagBuyPopPage OnBuyBtnClick OnClickMinus OnClickPlus OnMinusPress OnPlusPress",
            "ItemWeight ThisClick",
            "EquipPopPage ClickItem1 ClickItem2",
            "ReplacePage LeftBtnClick OnClickClose RightBtnClick",
            "SlidingBox OnLeftBtnClick OnLeftPress OnRightBtnClick OnRightPress",
            "WeponInBag WeaponChangeOKClick",
            "SubWeaponInBag WeaponChangeOKClick",
            "MissionPage OnClickClose OnDailyButtonClick OnMainButtonClick",
            "MissPage OnClickClose",
            "TaskCell OnClickFinish OnClickGoTo",
            "AchievementsItem OnClickItem",
            "AchievementsPopPage DoubleRewardClick OnClickOk PopItemReward",
            "AchievementPopPage CloseBtnClick",
            "TopMenuMissionWidget OnClickMission",
            "SurvivalModePage PlayVideo",
            "RewardModeCtrl ClickReward",
            "DaliyTaskModelCtrl ClickDaliyTask CloseDaliyTask",
            "BlackListModeCtrl ClickBlackList",
            "BlacklistModel EnterBlacklist",
            "EnterBackList Close EnterGame",
            "MoDoubleKill CloseDaliyTask OnClickMoDoubleTask",
            "MasterMissionModeCtrl ClickThread",
            "MSClicked ClickLibao Clicked OpenOrClose RewardClicked",
            "StageMSChangeCtrl Clicklibao",
            "StageAniCtrl ValueChange",
            "LevelInfoWidget AttackBtnClicked EnterBattlePushGift",
            "DaliyTaskLevelInfo AttackBtnClicked",
            "DoubleLevelInfo AttackBtnClicked",
            "RewardModel AttackBtnClicked",
            "LevelPartWidget EnterLevelInfo LevelBtnClicked",
            "LevelWidget LevelBtnClicked",
            "PowerNotEnoughPopPage CloseBtnClick EnterBtnClick LevelUpBtnClick",
            "CooperationModePage CreateHouseBtn OnLeftbtn OnRight",
            "BattleIndicator CloseTaskShow",
            "PVEUIManager ClosePause GoSelectLevelPage ShowPause",
            "PausePage OnClickAbort OnClickContinue PauseBtn SetingClick",
            "GVEPausePage OnClickAdd OnClickDec OnContinueBtnClicked OnExitBtnClicked OnSliderValueChanged",
            "WinPage ATMEnter OnClickAgain OnClickOK OnClickTaskReward PlayVideo",
            "WinResultPage OnReturnGame",
            "LevelUpPage OnClick",
            "UserLevelUpView OnClickClose OnClicked UpLevelAD",
            "TutorialExcute NextStep",
            "Slider set_value",
            "InputField set_text"
        })
        {
            // Each string holds a class name followed by that class's method names, separated by
            // single spaces. For example, "SignRewardItem0 OnClick" splits into
            // ["SignRewardItem0", "OnClick"].
            string[] names = calls.Split(' ');
            // The loop starts at 1 because names[0] is the class name. A string that held only a
            // class name would add nothing.
            for (int i = 1; i < names.Length; i++)
            {
                // Each entry is the class and method joined by a dot. "SignRewardItem0 OnClick"
                // becomes "SignRewardItem0.OnClick", and "Slider set_value" becomes
                // "Slider.set_value". With a doubled space, Split would produce an empty name and
                // the entry would end in a bare dot, so the strings must use single spaces.
                Engine.ButtonCalls.Add(names[0] + "." + names[i]);
            }
        }
    }

    /// <summary>
    /// Builds a hierarchy of UIRoot, then MainUIRoot, then PopUI, TutorialUI, TopMenu (with Up and
    /// Down) and mask. Children are created in this order, so their sibling order under MainUIRoot
    /// matches it. Unity draws later UI siblings over earlier ones.
    /// </summary>
    private static void BuildUIScene()
    {
        GameObject canvasRoot = new GameObject("UIRoot");
        GameObject mainUIRoot = Child(canvasRoot, "MainUIRoot");
        mainUIRoot.AddComponent<Canvas>();
        // AddComponent runs a component's Awake at once. Any Awake in UISceneRoot therefore sees
        // the Canvas but none of the children created below, while its Start runs after the whole
        // tree exists.
        mainUIRoot.AddComponent<UISceneRoot>();
        Child(mainUIRoot, "PopUI");
        Child(mainUIRoot, "TutorialUI");
        GameObject topMenu = Child(mainUIRoot, "TopMenu");
        Child(topMenu, "Up");
        Child(topMenu, "Down");
        // Two objects are named "mask": one under MainUIRoot and one directly under UIRoot. A
        // lookup by that name alone can reach either one, so code that finds them needs the
        // parent's path.
        Child(mainUIRoot, "mask").AddComponent<Image>();
        Child(canvasRoot, "mask").AddComponent<Image>();
        // Unity UI receives pointer and click events only through an EventSystem. Without this
        // object, the prefabs' buttons would get no input.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// LoadingPage is added before any of its fields are set. Its Awake, if it has one, therefore
    /// runs with these fields still unassigned, and only later callbacks see the values written
    /// here.
    /// </summary>
    private static void BuildLoading(bool leaving)
    {
        LoadingPage page = new GameObject("LoadingPage").AddComponent<LoadingPage>();
        page.gameObject.AddComponent<AudioSource>();
        page.isLeavingGameScene = leaving;
        page.bgImg = Child(page.gameObject, "bgImg").AddComponent<Image>();
        page.BgTips = Child(page.gameObject, "BgTips").AddComponent<Label>();
        page.Name = Child(page.gameObject, "Name").AddComponent<Text>();
        page.NewIcon = Child(page.gameObject, "NewIcon").AddComponent<Image>();
        // page.item always gets exactly three slots, each filled from LoadingItemIds[i]. If
        // LoadingItemIds were shortened, this loop would throw an IndexOutOfRangeException. If it
        // were lengthened, the extra ids would be ignored.
        page.item = new GameObject[3];
        for (int i = 0; i < page.item.Length; i++)
        {
            page.item[i] = Child(page.gameObject, LoadingItemIds[i]);
            // All three item objects start inactive. Nothing in this builder turns any of them on.
            page.item[i].SetActive(false);
        }
    }

    // PurchaseItem ids of the three items a loading screen may show.
    private static readonly string[] LoadingItemIds = { "1", "2", "3" };

    /// <summary>
    /// This is the helper behind every child object in the scene builders. Passing false to
    /// SetParent keeps the new object's local position, rotation and scale at their defaults under
    /// the parent, rather than keeping its world placement.
    /// </summary>
    internal static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
