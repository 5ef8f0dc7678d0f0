/*
 * Team page whose btn_player child button sends the page manager back one page.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 队伍界面
/// </summary>
public class TeamPage : MonoBehaviour
{
    private Button _testBtn;

    void Awake()
    {
        _testBtn = transform.Find("btn_player").GetComponent<Button>();
        _testBtn.onClick.AddListener(btnClicked);
    }

    private void btnClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.Back();
    }
}
