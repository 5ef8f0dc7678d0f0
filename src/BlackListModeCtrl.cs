/*
 * Drives the black-list mode button on the survival mode page. A click sends close events to the
 * other mode buttons and highlights this one, while dispatcher events close it, refresh its level
 * markers, and show or hide it depending on whether the mode is open. Handlers are registered in
 * Awake and removed in OnDestroy, so they keep working while IsShwo has the object hidden.
 */
using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class BlackListModeCtrl : MonoBehaviour
{
    public Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public Image Icon;

    public GameObject[] BlickListLevelNum;

    public void ClickBlackList()
    {
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickBlackListEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        BlackListModeEnter();
    }
    private void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose, Close);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListRefreshProgress, BlackListRefreshProgress);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListIsShow, IsShwo);
    }
    
    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose, Close);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListRefreshProgress, BlackListRefreshProgress);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListIsShow, IsShwo);
    }

    object[] Close(bool hasCallBack, object[] options)
    {
        BlackListModeClose();
        return null;
    }

    /// <summary>
    /// Unselected look: the stored material on the background, the dark icon color and 70% scale.
    /// BlackListModeEnter restores full scale with no material.
    /// </summary>
    public void BlackListModeClose()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }

    public void BlackListModeEnter()
    {
        IsOn.SetActive(true);
        BG.material = null;
        Icon.color = IconWhite;
        transform.localScale = Vector3.one;
    }
    object[] BlackListRefreshProgress(bool hasCallBack, object[] options)
    {
        for (int i = 0; i < BlickListLevelNum.Length; i++)
        {
            BlickListLevelNum[i].SetActive(false);
        }
        // Shows the first N markers, where N is the black-list count for the current chapter; with
        // 5 markers and N = 3, markers 0 to 2 show and 3 to 4 stay hidden. N must not exceed the
        // array length.
        for (int i = 0; i < FrameWork.Singleton<StageManager>.Instance.GetBlackByChaper(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID); i++)
        {
            BlickListLevelNum[i].SetActive(true);
        }
        return null;
    }
    object[] IsShwo(bool hasCallBack, object[] options)
    {
        if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.BlackList))
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        return null;
    }
}
