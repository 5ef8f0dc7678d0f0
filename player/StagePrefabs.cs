// What the stage map's prefabs hold beside their scripts and the blank placeholders lack: the chapter carousel with
// its templates and mode buttons, and the blacklist page's stage items, laid out on the prefabs once.
using System.Linq;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public static class StagePrefabs
{
    public static void LayOut()
    {
        // the chapter carousel: the indicators' parent holds its template and a frame, the panels' parent the
        // chapter panel template that the carousel copies for each of its eight chapters
        StageAniCtrl carousel = Resources.Load<SurvivalModePage>(Constant.UIPagesPath + "SurvivalModePage").Sac;
        carousel.GridObj.AddComponent<Image>();
        carousel.GridObj.transform.SetParent(carousel.GridPrent, false);
        carousel.GridObj.SetActive(false);
        UIPrefabs.Children<Transform>(carousel.GridPrent, 1);
        for (int i = 1; i <= 8; i++)
        {
            carousel.ChapterName.Add("chapter0" + i);
        }
        StageMSChangeCtrl chapter = Resources.Load<StageMSChangeCtrl>(Constant.UIWidgetsPath + "StageMSChangeCtrl");
        chapter.transform.SetParent(carousel.ChapterParent, false);
        chapter.gameObject.SetActive(false);
        carousel.ChapterObj = chapter.gameObject;

        // the chapter panel's mode buttons: the main line, reward, double kill, and its blacklist and target range
        // buttons carrying their scripts
        ModeButton<MasterMissionModeCtrl>(chapter);
        ModeButton<RewardModeCtrl>(chapter);
        ModeButton<MoDoubleKill>(chapter);
        chapter.BlackListObj.AddComponent<Button>();
        // (the blacklist button marks each of the chapter's five blacklist stages won)
        BlackListModeCtrl blacklistButton = chapter.BlackListObj.GetComponent<BlackListModeCtrl>();
        blacklistButton.BlickListLevelNum = UIPrefabs.Children<Transform>(blacklistButton, 5).Select(t => t.gameObject).ToArray();
        chapter.DaliyTaskObj.AddComponent<Button>();
        chapter.DaliyTaskObj.GetComponent<DaliyTaskModelCtrl>();

        // the blacklist page: an item for each of a chapter's five blacklist stages
        EnterBackList blacklist = Resources.Load<EnterBackList>(Constant.UIPagesPath + "EnterBlackList");
        blacklist._blackitem.AddRange(UIPrefabs.Widgets<BlackItem>(blacklist.Content, 5));
    }

    // a mode button prefab of class T, with its Button, laid under the chapter panel
    private static void ModeButton<T>(Component chapter) where T : Component
    {
        T button = Resources.Load<T>(Constant.UIWidgetsPath + typeof(T).Name);
        button.gameObject.AddComponent<Button>();
        button.transform.SetParent(chapter.transform, false);
    }
}
