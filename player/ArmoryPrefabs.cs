// What the armory, weapon, prop and store prefabs hold beside their scripts and the blank placeholders lack, laid
// out on the prefabs once, as the game's prefabs hold them.
using Outset;
using UnityEngine;
using UnityEngine.UI;

public static class ArmoryPrefabs
{
    public static void LayOut()
    {
        // the main page's attack button: the icons that turn one after another
        GameMainPage main = Resources.Load<GameMainPage>(Constant.UIPagesPath + "GameMainPage");
        main._rotate = UIPrefabs.Children<Transform>(main, 2);

        // the armory: the equipped weapon's stat rows, its bolt/semi-auto marks, the mission button's red dot
        // (its second child) and the turning icons
        WeaponDisplayPage armory = Resources.Load<WeaponDisplayPage>(Constant.UIPagesPath + "WeaponDisplayPage");
        armory._weaponpro = StatRows(armory, 10);
        armory._Bolt = UIPrefabs.Children<Image>(armory, 2);
        UIPrefabs.Children<Transform>(armory._MissBtn, 2);
        armory._rotate = UIPrefabs.Children<Transform>(armory, 2);
        // the network fault's notice, hidden until a download fails
        armory.NetworkAnomaly.SetActive(false);
        // the weapon on show, a button to the weapons page
        armory._3Dshow = BattleScenes.Replace(armory._3Dshow.gameObject).AddComponent<RawImage>();
        armory._3Dshow.gameObject.AddComponent<Button>();

        // the weapons page: its sniper/shotgun tab marks, the weapon's stat rows, its part red dots
        WeaponSystemPage weapons = Resources.Load<WeaponSystemPage>(Constant.UIPagesPath + "WeaponSystemPage");
        weapons.signs = Objects(weapons, 2);
        weapons.WeaponPro = StatRows(weapons, 10);
        weapons.partred = UIPrefabs.Children<Image>(weapons, Parts);
        // each part's button, which holds its red dot
        foreach (Image red in weapons.partred)
        {
            red.gameObject.AddComponent<Button>();
        }
        weapons._Bolt = UIPrefabs.Children<Image>(weapons, 2);
        // its buy and equip buttons
        weapons.NoBuy = BattleScenes.Replace(weapons.NoBuy);
        weapons.NoBuy.AddComponent<Button>();
        weapons.Unfitted = BattleScenes.Replace(weapons.Unfitted);
        weapons.Unfitted.AddComponent<Button>();
        // its weapon cell prefabs (assets, not parts of the page): the red count sits in its own circle, which
        // the cell hides
        weapons.weaponItemPrefabs = CellPrefab("WeaponCell");
        weapons.vipWeaponItemPrefabs = CellPrefab("VipWeaponCell");
        // its cell lists: the snipers' and the shotguns' scroll contents
        weapons.WeaponSv = weapons.weaponConten.transform;
        weapons.WeaponSt = weapons.ShotgunContent.transform;

        // the part page (prefab "Weaponpartinfopage"): per part its highlight, upgrade label and red dot, the
        // weapon's stat rows, the timer and buy rows, and the prices each in a row inside a box the page shows
        WeaponPartInfoPage parts = Resources.Load<WeaponPartInfoPage>(Constant.UIPagesPath + "Weaponpartinfopage");
        parts.HightLight = Objects(parts, Parts);
        parts.Leveluptext.AddRange(UIPrefabs.Children<Text>(parts, Parts));
        parts.partred = UIPrefabs.Children<Image>(parts, Parts);
        parts.WeaponPro = StatRows(parts, 10);
        parts.NextLeveTime = UIPrefabs.Children<Text>(parts, 1);
        parts.leveuptexts = UIPrefabs.Children<Text>(parts, 1);
        parts.LeveupTilp = Objects(parts, 1);
        // its buy buttons, which it hides (objs) while a part's timer runs
        parts.BuyBtn = UIPrefabs.Children<Button>(parts, 2);
        parts.objs = System.Array.ConvertAll(parts.BuyBtn, b => b.gameObject);
        InBox(parts, parts.MoneyText);
        InBox(parts, parts.JewelText);
        // the part timer's rows that give way to its finish-now button
        parts._TimeLevelUp.levelup = Objects(parts._TimeLevelUp, 1);
        TimeLevelUp timer = Resources.Load<TimeLevelUp>(Constant.UIWidgetsPath + "TimeLevelUp");
        timer.levelup = Objects(timer, 1);

        // the props page: the price's gold and diamond icons, the two skill slots' icons and counts
        PropPage props = Resources.Load<PropPage>(Constant.UIPagesPath + "PropPage");
        props.CoinOrJewel = new Sprite[] { new Sprite { name = "Gold" }, new Sprite { name = "Jewel" } };
        props.images = UIPrefabs.Children<Image>(props, 2);
        props.PropNum = UIPrefabs.Children<Text>(props, 2);
        // the equip pop-up's two slot buttons
        EquipPopPage equip = Resources.Load<EquipPopPage>(Constant.UIPopPagesPath + "EquipPopPage");
        equip.btn = UIPrefabs.Children<Button>(equip, 2);

        // the 3D preview rig: the shown weapon models hang on a stand inside its turning root, whose Animator
        // plays the weapon's show
        GameObject rig = Resources.Load<GameObject>(Constant.UIWidgetsPath + "Player3D");
        Scenes.Child(rig.transform.Find("WeaponModel/RotateRoot").gameObject, "WeaponStand").AddComponent<Animator>();
    }

    private static GameObject CellPrefab(string name)
    {
        WeaponCell cell = Resources.Load<WeaponCell>(Constant.UIWidgetsPath + name);
        cell.RedNumber.transform.SetParent(UIPrefabs.Children<Transform>(cell, 1)[0], false);
        return cell.gameObject;
    }

    // the weapon parts (slots 1-5)
    private const int Parts = 5;

    // puts the text in a row inside a box under the prefab
    private static void InBox(Component prefab, Component text)
    {
        Transform box = UIPrefabs.Children<Transform>(prefab, 1)[0];
        Transform row = UIPrefabs.Children<Transform>(box, 1)[0];
        text.transform.SetParent(row, false);
    }

    // a weapon's stat rows, one for each stat (Number 0-8) and the power (Number 9)
    private static WeaponSystemPro[] StatRows(Component prefab, int count)
    {
        WeaponSystemPro[] rows = UIPrefabs.Widgets<WeaponSystemPro>(prefab, count);
        for (int i = 0; i < count; i++)
        {
            rows[i].Number = i;
        }
        return rows;
    }

    private static GameObject[] Objects(Component prefab, int count)
    {
        Transform[] children = UIPrefabs.Children<Transform>(prefab, count);
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = children[i].gameObject;
        }
        return objects;
    }
}
