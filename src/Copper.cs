/*
 * Click handler that switches the page manager to "TeamPage".
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

/// <summary>
/// 团队模式进入界面
/// </summary>
public class Copper : WidgetBase
{
    private Button _Btn;
    public void TeamEnter(Button btn)
    {
        PageManager.Instance.GoPage("TeamPage");
    }
}
