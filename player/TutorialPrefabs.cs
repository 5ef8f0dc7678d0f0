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
        // the body armor lesson and the timed upgrade's sub-tutorial show no step of their own (their end hides the
        // mask): their prefabs open on their first
        Resources.Load<TutorialExcute>("Prefabs/Tutorial/TutorialBodyArmor").TutorialStep[0].SetActive(true);
        Resources.Load<TutorialExcute>("Prefabs/Tutorial/SubTutorialDelayUpgrade").TutorialStep[0].SetActive(true);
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
