/*
 * Drives the daily-task mode button on the survival mode page, whose visibility follows whether
 * target-range mode is open. Clicking it highlights the button and sends close events to the other
 * mode buttons. If the target-range weapon is not yet downloaded, the click also starts the
 * download and blocks the fight button until it ends. Update refreshes a countdown label and the
 * download progress bar each frame. The close event and disabling the object both return the
 * button to its unselected look.
 */
using System;
using DG.Tweening;
using FrameWork.HotUpdate;
using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


public class DaliyTaskModelCtrl : MonoBehaviour
{
    public Material material;
    public Text TimeValue;

    public GameObject Xuanzhong;
    public Image BG;
    private UpdateTime updateTime;

    public Color IconWhite;
    public Color IconBlack;
    public Image Icon;

    public Button fightBtn;
    public Button downloadBtn;
    public Slider curSlider;
    public Text curProgress;
    FrameWork.HotUpdate.MultiDownloader downloader;
    /// <summary>
    /// The show handler is registered in Awake so it keeps listening while IsShwo hides this object.
    /// Other handlers are registered in OnEnable.
    /// </summary>
    private void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_DaliyTaskModelIsShow, IsShwo);
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_DaliyTaskModelIsShow, IsShwo);
    }

    private void OnEnable()
    {
        // Registered only while enabled, so a hidden button does not react to the close event;
        // OnDisable also resets the look so it reappears unselected.
        EventDispatcher.RegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);
        CloseDaliyTask();
    }

    void Start()
    {
        CloseDaliyTask();
    }

    void Update()
    {
        // The countdown only refreshes while the label has text; once no time range is found the
        // label is cleared and later frames skip it.
        if (TimeValue.text != string.Empty)
        {
            updateTime = FrameWork.Singleton<StageManager>.Instance.GetTargetRangeTime();
            if (updateTime != null)
            {
                TimeValue.text = StaticVoidCtrl.ConvertTime(updateTime.GetOverTime());
            }
            else
            {
                TimeValue.text = string.Empty;
            }
        }
        if (downloader != null && !downloader.isAllDownloadComplete)
        {
            if (downloader.TotalProgress != 0)
            {
                curSlider.value = downloader.TotalProgress;
                // Progress is a fraction shown with two decimals, so 0.4567 appears as 45.67%;
                // zero progress shows an empty label.
                curProgress.text = (downloader.TotalProgress*100).ToString("f2") + "%";
            }
            else
            {
                curSlider.value = 0;
                curProgress.text = string.Empty;
            }

        }
        
    }

    public void ClickDaliyTask()
    {
        Xuanzhong.SetActive(true);
        Icon.color = IconWhite;

        BG.material = null;
        transform.localScale = Vector3.one * 1.1f;
        // Tells the other mode buttons to close, including the black-list button through
        // UI_SurvivalModePage_BlackListClose.
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDaliyTaskEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);

        WeaponData _data = WeaponData.GetTargetRangeWeaponData();
        if (!_data.IsWeaponDownloaded())
        {
            _data.RegistrationDownLoadComplete(DownloadEnd);
            downloader = _data.StartWeaponDown();
            fightBtn.interactable = false;
            downloadBtn.gameObject.SetActive(true);
        }
    }

    void DownloadEnd(string obj)
    {
        // The fight button becomes usable again only when the last countdown lookup in Update
        // found no time range; the download button hides either way.
        if (updateTime == null)
        {
            fightBtn.interactable = true;
        }
        downloadBtn.gameObject.SetActive(false);
    }
    void Downloading(string obj)
    {
        if (float.Parse(obj) != 0)
        {
            curSlider.value = Convert.ToInt64(obj);
            curProgress.text = (Convert.ToInt64(obj) * 100).ToString("f2") + "%";
        }
        else
        {
            curSlider.value = 0;
            curProgress.text = string.Empty;
        }



    }
    public void CloseDaliyTask()
    {
        Xuanzhong.SetActive(false);
        // Unselected look: the stored material, dark icon color and 70% scale, against 110% scale
        // with no material when clicked.
        BG.material = material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }


    object[] CloseClick(bool b,params object[] obj)
    {
        CloseDaliyTask();

        return null;
    }
    object[] IsShwo(bool hasCallBack, object[] options)
    {
        if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.TargetRange))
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
