// The scenes' root objects, laid out as the game's scenes hold them: only the objects that the code looks up by
// name or that start the scene. The player and the tests register the same builders.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    public const string Boot = "Boot";

    public static void Register()
    {
        Engine.RegisterScene(Boot, () => new GameObject("Booter").AddComponent<Booter>());
        Engine.RegisterScene("UIScene", BuildUIScene);
        Engine.RegisterScene("Loading", () => BuildLoading(false));
        Engine.RegisterScene("LeaveGame", () => BuildLoading(true));
        BattleScenes.Register();
        UIPrefabs.LayOut();
        ArmoryPrefabs.LayOut();
        StagePrefabs.LayOut();
        TutorialPrefabs.LayOut();
        // the calls that the prefabs' buttons make, as `click PATH METHOD` names them
        Engine.ButtonCalls.UnionWith(new[]
        {
            "PopSign7PopPage", "OnClickOk", "OnClickClose", "PopLuckeyTurntablePopPage", "OnBtnPlayClicked", "OpenCDKExchange",
            "ContactUs", "OpenWeChatPopPage", "OnClickMusic", "AttackBtnClicked", "GoSurvivalModePage", "CloseTaskShow",
            "ClickReward", "ClickDaliyTask", "ClickBlackList", "EnterBlacklist", "EnterGame", "OnClickMoDoubleTask", "ClickThread",
            "ShopJewelPage", "OnClick", "NextStep", "GoSelectLevelPage", "set_value", "OnClickOK", "GoWeaponSystemPage",
            "OnBuyBtnClick", "ReplaceBtnClicked", "partbtn", "OnUpgradeBtn"
        });
    }

    private static void BuildUIScene()
    {
        GameObject canvasRoot = new GameObject("UIRoot");
        GameObject mainUIRoot = Child(canvasRoot, "MainUIRoot");
        mainUIRoot.AddComponent<Canvas>();
        mainUIRoot.AddComponent<UISceneRoot>();
        Child(mainUIRoot, "PopUI");
        Child(mainUIRoot, "TutorialUI");
        GameObject topMenu = Child(mainUIRoot, "TopMenu");
        Child(topMenu, "Up");
        Child(topMenu, "Down");
        Child(mainUIRoot, "mask").AddComponent<Image>();
        Child(canvasRoot, "mask").AddComponent<Image>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    private static void BuildLoading(bool leaving)
    {
        LoadingPage page = new GameObject("LoadingPage").AddComponent<LoadingPage>();
        page.gameObject.AddComponent<AudioSource>();
        page.isLeavingGameScene = leaving;
        page.bgImg = Child(page.gameObject, "bgImg").AddComponent<Image>();
        page.BgTips = Child(page.gameObject, "BgTips").AddComponent<Label>();
        page.Name = Child(page.gameObject, "Name").AddComponent<Text>();
        page.NewIcon = Child(page.gameObject, "NewIcon").AddComponent<Image>();
        page.item = new GameObject[3];
        for (int i = 0; i < page.item.Length; i++)
        {
            page.item[i] = Child(page.gameObject, LoadingItemIds[i]);
            page.item[i].SetActive(false);
        }
    }

    // PurchaseItem ids of the three items a loading screen may show.
    private static readonly string[] LoadingItemIds = { "1", "2", "3" };

    internal static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
