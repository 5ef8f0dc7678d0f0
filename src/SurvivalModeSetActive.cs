/*
 * Applies the lock state to the survival page: the right-side lock panels, the power requirement,
 * the start button, and the current chapter panel's UnLock overlay and download button. Init runs
 * on UiLockRefresh; it takes the child of Scr at the chapter index and caches that panel's UnLock
 * and DownLoad objects. UILock and UIUNLock act on those cached objects, so Init must run first,
 * as StageMSChangeCtrl.OnEnable ensures by sending the refresh before the lock event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SurvivalModeSetActive : MonoBehaviour
{
    public GameObject RightLock;
    public GameObject RightNoLock;

    GameObject UnLock;
    public GameObject CurrentBg;
    public Transform Scr;
    public GameObject StageDownloadBtn;
    public GameObject NeedPower;
    public Button StartButton;
    public Button RightDownloadBtn;
    private int chapter;
    private Slider curSlider;
    private Text curText;
    private Dictionary<ClickMode, object[]> ObjDic = new Dictionary<ClickMode, object[]>();
    
    void OnEnable()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, UILock);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, UIUNLock);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, Init);
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, UILock);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, UIUNLock);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, Init);
    }

    private object[] Init(bool hasCallBack, object[] options)
    {
        if (options[0] != null)
        {
            chapter = (int)options[0];
            // The chapter number is used directly as a child index, so chapter n uses child n of
            // Scr.
            CurrentBg = Scr.GetChild(chapter).gameObject;
            StageMSChangeCtrl StageMSCC = CurrentBg.GetComponent<StageMSChangeCtrl>();
            UnLock = StageMSCC.UnLock;
            StageDownloadBtn = StageMSCC.DownLoad.gameObject;
        }
        return null;
    }

    private object[] UILock(bool hasCallBack, object[] options)
    {
        UnLock.SetActive(true);
        // The bool payload decides whether the download button stays visible while locked.
        StageDownloadBtn.SetActive((bool)options[0]);

        RightLock.SetActive(true);
        RightNoLock.SetActive(false);
        NeedPower.SetActive(false);
        // Disabling the Button component keeps it visible but stops it from responding to clicks.
        StartButton.enabled = false;
        return null;
    }

    private object[] UIUNLock(bool hasCallBack, object[] options)
    {
        UnLock.SetActive(false);

        // A null options array, as sent by StageMSChangeCtrl.DownloadEnd, hides the download
        // button. Chapter 1 always hides it, and any other chapter follows the bool payload.
        if (options != null)
        {
            bool showbtn = (bool)options[0];
            if (chapter == 1)
            {
                StageDownloadBtn.SetActive(false);
            }
            else
            {
                StageDownloadBtn.SetActive((bool)options[0]);
            }
        }
        else {
            StageDownloadBtn.SetActive(false);
        }

        RightLock.SetActive(false);
        RightNoLock.SetActive(true);
        NeedPower.SetActive(true);
        StartButton.enabled = true;
        return null;
    }
    

}
