/*
 * Team-mode difficulty page: the arrow handlers step a page index and broadcast each new index as
 * a boss-level change, and create opens "HousePage".
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

/// <summary>
/// 团队模式难度选择界面
/// </summary>
public class CooperationModePage : PageBase
{
    private int curPageIndex = 1;

    public override void Init(params object[] options)
    {
        base.Init(options);
    }

    public void OnLeftbtn()
    {
        // Nothing bounds the index, so left presses can take it to 0 or below.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_BossLevel_Change, curPageIndex - 1);
        curPageIndex -= 1;
    }

    public void OnRight()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_BossLevel_Change, curPageIndex + 1);
        curPageIndex += 1;
    }

    public void CreateHouseBtn()
    {
        PageManager.Instance.GoPage("HousePage");
    }
}
