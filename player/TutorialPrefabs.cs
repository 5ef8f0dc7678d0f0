// The tutorial's overlay prefabs (Prefabs/Tutorial/...) laid out as the game's prefabs hold them: an overlay per
// step, each with its inner hint masks and its button (wired to TutorialExcute.NextStep in the game's prefab, so
// clicked in the form `click PATH NextStep`; a sub-tutorial's button ends it).
using UnityEngine;
using UnityEngine.UI;

public static class TutorialPrefabs
{
    // the overlay prefabs of the tutorial's phases, and the most steps any of them shows
    private static readonly string[] Overlays = { "TutorialShoot", "TutorialEquipWeapon", "TutorialHeartbeat", "TutorialUpgradeWeaponPart", "TutorialSkill", "TutorialBattle", "TutorialSkillSecond", "TutorialSkillThird", "TutorialReward", "TutorialBlackListMode", "TutorialBodyArmor", "TutorialBulletFull", "TutorialBulletFullSc", "TutorialWind", "TutorialWindSc" };
    private const int Steps = 8;

    // the sub-tutorials' overlays, of one step
    private static readonly string[] SubOverlays = { "TutorialEp", "SubTutorialReward", "SubTutorialBlackListMode", "SubTutorialDelayUpgrade" };

    public static void LayOut()
    {
        foreach (string name in Overlays)
        {
            LayOutOverlay(name, Steps);
        }
        foreach (string name in SubOverlays)
        {
            LayOutOverlay(name, 1)[0].AddComponent<TutorialSubEvent>();
        }

        // the battle HUD's bottom row, which the battle phases show and hook: its fire and reload buttons are the HUD's own;
        // the indicator's timer sits in its own frame, which a stage without a time limit hides
        PVEUIManager ui = Resources.Load<PVEUIManager>("Prefabs/Pve/BattleUI_PVE");
        ui.indicator.timmer.transform.SetParent(Scenes.Child(ui.indicator.gameObject, "timmerFrame").transform, false);
        BattleControl control = ui.control;
        // the crosshair on show is the scope's (a sniper's bolt cycle stops its animation), not a blank one
        Object.DestroyImmediate(ui.crosshairMng.currCrosshair.gameObject, true);
        ui.crosshairMng.currCrosshair = ui.crosshairMng.GetComponentInChildren<Crosshair_Snipe>();
        // the soldier's view hangs from his rig's root bone, which is turned a quarter about x; the shooting lesson sets
        // the view's own turn back to its rest against that bone
        Transform view = Resources.Load<AIPlayer>("Characters/Prefabs/Soldier_PVE").GetComponentInChildren<PVECameraController>().transform;
        Transform bone = Scenes.Child(view.parent.gameObject, "Bip001").transform;
        bone.localEulerAngles = new Vector3(-90f, 0f, 0f);
        view.SetParent(bone, false);
        view.localEulerAngles = new Vector3(90f, 0f, 0f);
        // the scope slider and the fire button as the prefab holds them: a slider that is no button, a button that is no
        // slider (the lessons hook whichever of these an object holds)
        control.SniperSlider = Replace(control.SniperSlider.gameObject).AddComponent<Slider>();
        control.Fire = Replace(control.Fire.gameObject).AddComponent<Button>();
        control.bottom = control.transform.Find("bottom").gameObject.AddComponent<BattleBottom>();
        control.bottom.btn_Fire = control.Fire;
        control.bottom.btn_Reload = control.reloadBt;
        control.bottom.node_Skill = Scenes.Child(control.bottom.gameObject, "node_Skill");
    }

    // a laid-out object in the blank one's place
    private static GameObject Replace(GameObject blank)
    {
        GameObject go = new GameObject(blank.name);
        go.transform.SetParent(blank.transform.parent, false);
        go.transform.SetSiblingIndex(blank.transform.GetSiblingIndex());
        Object.DestroyImmediate(blank, true);
        return go;
    }

    // the overlay's steps; answers the button of each
    private static GameObject[] LayOutOverlay(string name, int steps)
    {
        TutorialExcute overlay = Resources.Load<TutorialExcute>("Prefabs/Tutorial/" + name);
        overlay.gameObject.AddComponent<Canvas>();
        overlay.TutorialStep = new GameObject[steps];
        GameObject[] buttons = new GameObject[steps];
        for (int i = 0; i < steps; i++)
        {
            GameObject step = Scenes.Child(overlay.gameObject, "Step" + i);
            step.AddComponent<TutorialSubExcute>().InTutorialStep = new[] { Scenes.Child(step, "Hint0"), Scenes.Child(step, "Hint1") };
            buttons[i] = Scenes.Child(step, "Button");
            buttons[i].AddComponent<Button>();
            step.SetActive(false);
            overlay.TutorialStep[i] = step;
        }
        return buttons;
    }
}
