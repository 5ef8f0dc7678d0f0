/*
 * Shows or hides every Image in the cross array together by toggling each one's GameObject; the
 * panel object itself stays active either way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主要用于抢夺战BOSS的UI的显示面板--包
/// </summary>
public class BossUIPanel : MonoBehaviour {

    public Image[] cross;

	void Start ()
    {
	
	}

    public void HidePanel()
    {
        for (int i = 0; i < cross.Length; i++)
        {
            cross[i].gameObject.SetActive(false);
        }
    }

    public void ShowPanel()
    {
        for (int i = 0; i < cross.Length; i++)
        {
            cross[i].gameObject.SetActive(true);
        }
    }

}
