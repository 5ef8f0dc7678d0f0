// What the UI prefabs hold beside their scripts and the blank placeholders lack: the lists, the inner layout and the
// serialized values that the code reads, laid out on the prefabs once, as the game's prefabs hold them.
using System.Linq;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public static class UIPrefabs
{
    public static void LayOut()
    {
        // the store page's cell prefabs, each holding its kind
        StorePageLS store = Resources.Load<StorePageLS>(Constant.UIPagesPath + "StorePageLS");
        store._goldcell.GetComponent<StoreItemCell>()._thistype = StoreItemTypeNew.Gold;
        store._dimondcell.GetComponent<StoreItemCell>()._thistype = StoreItemTypeNew.Dimond;
        store._libaocell.GetComponent<StoreItemCell>()._thistype = StoreItemTypeNew.Gift;

        // a task cell's progress bar sits in its own frame, which the cell hides once the task is done
        TaskCell cell = Resources.Load<TaskCell>(Constant.UIWidgetsPath + "TaskCell");
        cell.TaskPro.transform.SetParent(Children<RectTransform>(cell, 1)[0], false);

        // the sign-in's seven days, each day's background holding its mark images
        Sign7PopPage sign = Resources.Load<Sign7PopPage>(Constant.UIPopPagesPath + "Sign7PopPage");
        sign._sign7items = Widgets<Sign7ItemWidget>(sign, 7);
        foreach (Sign7ItemWidget day in sign._sign7items)
        {
            Children<Image>(day._imgBg, 3);
        }

        // the wheel's eight slots
        LuckeyTurntablePopPage wheel = Resources.Load<LuckeyTurntablePopPage>(Constant.UIPopPagesPath + "LuckeyTurntablePopPage");
        wheel.items.AddRange(Widgets<LuckeyTurntableItem>(wheel, 8));

        // the prefab "ActivityAwardShowPage" carries the class AwardGetInfo: the sign-in's reward view, a slot a reward
        AwardGetInfo award = Resources.Load<AwardGetInfo>(Constant.UIPopPagesPath + "ActivityAwardShowPage");
        award.alaiw = Widgets<AllGameAwardItemWidgets>(award, 6);

        // the prefab "VIPGameClubPage" carries the class VipGameClubPage, its tab texts, plans and tags
        VipGameClubPage vip = Resources.Load<VipGameClubPage>(Constant.UIPopPagesPath + "VIPGameClubPage");
        vip.VipText = Children<Text>(vip, 2);
        vip.VipEnter = Children<Transform>(vip, 4).Select(t => t.gameObject).ToArray();
        vip._tags = Children<Transform>(vip, 4).Select(t => t.gameObject).ToArray();

        // the settings' language list, hidden until its button opens it: an entry per language, holding its name and
        // its check mark (shown on the chosen one)
        SettingPage setting = Resources.Load<SettingPage>(Constant.UIPopPagesPath + "SettingPage");
        setting._LangugeObj.SetActive(false);
        foreach (Transform entry in Children<Transform>(setting._LangugeObj.transform, 9))
        {
            Children<Text>(entry, 1);
            Children<Transform>(entry, 1)[0].gameObject.SetActive(false);
            setting._yuyan.Add(entry.gameObject);
        }
        // its sound and music switches, each with its on and off labels; its buttons (_btn 1 and 2: contact us and
        // WeChat, which the pay switch shows) with their icon and colour; the sensitivity slider's range
        Children<Label>(setting._opSp, 2);
        Children<Label>(setting._opMusic, 2);
        setting._btn = Children<Image>(setting, 3);
        setting._btnicon = new Sprite[] { new Sprite() };
        setting._btncolor = new Color[] { Color.white };
        setting._sensitivit.maxValue = 0.03f;

        // the CDK page's failure texts, hidden until a failure shows one
        CDKExchangePopPage cdk = Resources.Load<CDKExchangePopPage>(Constant.UIPopPagesPath + "CDKExchangePopPage");
        cdk.faileds.AddRange(Children<Text>(cdk, 3));
        cdk.faileds.ForEach(t => t.gameObject.SetActive(false));

        // the lack-of-money page's three offers
        StorePopupLackMoney lack = Resources.Load<StorePopupLackMoney>(Constant.UIPopPagesPath + "StorePopupLackMoney");
        typeof(StorePopupLackMoney).GetField("mItems", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(lack, Widgets<StorePopupLackMoney_Item>(lack, 3));

        // the gift page's offer panels: each amount and the discount sit in their own box, which the panel hides
        PackagePopPage gifts = Resources.Load<PackagePopPage>(Constant.UIPopPagesPath + "PackagePopPage");
        foreach (GameObject panel in new[] { gifts.One, gifts.two_4, gifts.five, gifts.Six, gifts.Seven, gifts.Sixteen })
        {
            Packagelweight offer = panel.GetComponent<Packagelweight>();
            foreach (Text text in new[] { offer.CoinText, offer.JewelText, offer.Discount })
            {
                text.transform.SetParent(Children<Transform>(offer, 1)[0], false);
            }
        }

        // the level-up view, made at the root, shows on its own canvas
        Resources.Load<UserLevelUpView>(Constant.UIWidgetsPath + "UserLevelUpView").gameObject.AddComponent<Canvas>();

        // the achievements list: its vertical scroll content, an achievement row as cell, its sizes
        UITableView table = Resources.Load<GameObject>(Constant.UIPopPagesPath + "AchievementPopPage").GetComponentInChildren<UITableView>();
        table.scrollRect.content = Children<RectTransform>(table.scrollRect, 1)[0];
        table.scrollRect.horizontal = false;
        table.cellPrefab = Resources.Load<AchievementsItem>(Constant.UIWidgetsPath + "AchievementsItem").gameObject;
        table.padding = new CellPadding();
        table.cellSize = new Vector2(600f, 100f);
        table.rectTransform.sizeDelta = new Vector2(600f, 400f);
    }

    // count blank objects carrying T laid under the prefab, as the prefab's own lists hold them
    internal static T[] Children<T>(Component prefab, int count) where T : Component
    {
        T[] children = new T[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(typeof(T).Name + i);
            go.transform.SetParent(prefab.transform, false);
            children[i] = go.GetComponent<T>() ?? go.AddComponent<T>();
        }
        return children;
    }

    // count instances of the widget prefab of class T laid under the prefab
    internal static T[] Widgets<T>(Component prefab, int count) where T : Component
    {
        T[] widgets = new T[count];
        for (int i = 0; i < count; i++)
        {
            widgets[i] = Object.Instantiate(Resources.Load<T>(Constant.UIWidgetsPath + typeof(T).Name));
            widgets[i].transform.SetParent(prefab.transform, false);
        }
        return widgets;
    }
}
