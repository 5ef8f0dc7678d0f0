/*
 * One chapter panel of the survival mode stage selector. On enable it broadcasts a lock or unlock
 * event for its chapter, based on StageManager's unlock state and whether the chapter's assets are
 * downloaded, downloading or queued. It also binds its download callbacks to StageManager, so
 * progress, completion, failure and recovery drive its own download widgets. Enter and RefashUI
 * choose which background, daily-task, tutorial and download-state objects are shown. Update polls
 * StageManager's shared chapter download object every frame to move the slider and the percent
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using System;
using FrameWork;
using FrameWork.HotUpdate;
using LitJson;

public class StageMSChangeCtrl : MonoBehaviour
{
    public GameObject UnLock;
    public Image StageBg;
    /// <summary>
    /// Chapter number of this panel. It builds the asset key ("chapter" + number), the sprite names
    /// and the PlayerPrefs keys, and it is sent as the payload of UiLockRefresh.
    /// </summary>
    public int chaper;
    public GameObject jiaoxue;
    public Text ChpterLock;
    public Image Unlockimage;
    /// <summary>
    /// Pool of background sprites searched by name in Start. If no name matches, List.Find returns
    /// null and the images lose their sprite.
    /// </summary>
    public List<Sprite> sp = new List<Sprite>();
    public List<Sprite> Unlocksp = new List<Sprite>();
    public Image[] bg;
    private float downloadedCount = 0;           //已下载文件数量 
    private int curProgress = 0;                 //当前执行任务进度
    private string downloadAssetName = string.Empty;
    private string progressData;
    private float sectionSize = 0;              //已下载大小
    private bool IsComplete = false;
    public GameObject DaliyTaskObj;
    public GameObject BlackListObj;
    public GameObject Video;
    public Button DownLoad;
    public GameObject DownText;
    public GameObject DownLoding;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;
    public GameObject NetworkAnomaly;

    public Action<string> OnDownLoading;
    private bool downloadComplete = false;
    public Label TopText;
    public Label RightText;
    public Label RightComingSoon;
    public GameObject ComingSoon;

    bool IsShowNewChaper = false;

    void OnEnable()
    {
        // Registered here and removed in OnDisable, so refresh events reach the panel only while
        // it is active.
        EventDispatcher.RegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
        EventDispatcher.RegEvent("StageMSChangeCtrl_RefashRaycast", RefashRaycast);

        bool isSectionNew = StageManager.Instance.CheckNewChapterUnLocked(chaper);
        

        // Asset key used by the download checks, e.g. chapter 3 gives "chapter3".
        bool IsDownload = HUtils.IsDownloaded("chapter" + chaper);
        bool IsDownloadingAsset = DownloadMgr.Instance.IsDownloadingAsset("chapter" + chaper);
        bool IsWillDownloadAsset = DownloadMgr.Instance.IsWillDownloadAsset("chapter" + chaper);
        
        // When the chapter is already downloading or queued, the progress group replaces the
        // download button, so reopening the panel mid-download keeps progress visible.
        if (IsDownloadingAsset || IsWillDownloadAsset)
        {
            DownText.gameObject.SetActive(false);
            DownLoad.gameObject.SetActive(false);
            DownLoding.gameObject.SetActive(true);
        }

        Debug.Log("chaper: " + chaper);

        // This must be sent before the lock or unlock event below. SurvivalModeSetActive uses this
        // payload as a child index to pick the UnLock overlay and download button that the
        // following event toggles.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, chaper);

        // Case table: not unlocked sends UiLock(false), locked with no download button. Unlocked
        // and downloaded, or chapter 1, sends UiUnLock(false). Unlocked but not downloaded sends
        // UiLock(true), locked with the download button shown.
        if (!isSectionNew)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, false);
        }
        else
        {
            if (IsDownload || chaper == 1)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, false);
            }
            else
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, true);
            }
        }
        // The static value is used as a stage id; the daily task entry appears only after that
        // stage is won.
        int DaliTaskMode = (int)StaticValueManager.Instance.GetStaticValue(StaticType.DaliTaskMode);
        if (StageManager.Instance.IsStageLevelWin(DaliTaskMode))
        {
            DaliyTaskObj.SetActive(true);
        }
        else
        {
            DaliyTaskObj.SetActive(false);
        }
        // Callbacks are removed before the chapter switch and added again after it, so each enable
        // leaves this panel bound once to StageManager's download notifications.
        StageManager.Instance.UnRegistrationDownLoad(Downloading);
        StageManager.Instance.UnRegistrationDownLoadComplete(DownloadEnd);
        StageManager.Instance.UnRegistrationDownLoadFaill(DownLoadFaill);
        StageManager.Instance.UnRegistrationDownLoadNormal(DownLoadNormal);

        StageManager.Instance.ChangeCurrentChapter(chaper);

        StageManager.Instance.RegistrationDownLoadComplete(DownloadEnd);
        StageManager.Instance.RegistrationDownLoad(Downloading);
        StageManager.Instance.RegistrationDownLoadFaill(DownLoadFaill);
        StageManager.Instance.RegistrationDownLoadNormal(DownLoadNormal);

        StageManager.Instance.MainStageEvent();

        ShowBlackListBtn();


        // Coming-soon state needs both conditions. For example, with MaxChapterNum 5, chapter 6
        // shows the "mp30" text and the coming-soon objects once stage 200405 is won; every other
        // case uses "mp25".
        if (StageManager.Instance.IsBlackStageWin(200405) && chaper >= StageManager.Instance.MaxChapterNum + 1)
        {
            TopText.Text = Localization.Instance.GetText("mp30");
            RightComingSoon.gameObject.SetActive(true);
            RightText.gameObject.SetActive(false);
            ComingSoon.SetActive(true);
        }
        else
        {
            TopText.Text = Localization.Instance.GetText("mp25");
            RightText.Text = Localization.Instance.GetText("mp25");
            RightComingSoon.gameObject.SetActive(false);
            RightText.gameObject.SetActive(true);
            ComingSoon.SetActive(false);
        }

    }

    /// <summary>
    /// Recovery callback that shows the slider again and hides the network warning. It does nothing
    /// unless both references are assigned.
    /// </summary>
    private void DownLoadNormal(string obj)
    {
        if (DownLodingSlider != null && NetworkAnomaly != null)
        {
            DownLodingSlider.gameObject.SetActive(true);
            NetworkAnomaly.SetActive(false);
        }
    }

    /// <summary>
    /// Failure callback that swaps the slider for the network warning, under the same null check.
    /// </summary>
    private void DownLoadFaill(string obj)
    {
        if (DownLodingSlider != null && NetworkAnomaly != null)
        {
            DownLodingSlider.gameObject.SetActive(false);
            NetworkAnomaly.SetActive(true);
        }
    }

    /// <summary>
    /// Sets visibility in three passes, and later passes override earlier ones. First, chapters
    /// past the newest unlocked hide the background and daily task. Second, the unread-section rule
    /// may show the background again. Third, chapters past MaxChapterNum always hide it. RefashUI
    /// runs last.
    /// </summary>
    public void Enter()
    {

        if (chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            StageBg.gameObject.SetActive(false);
            DaliyTaskObj.SetActive(false);
        }
        else
        {
            StageBg.gameObject.SetActive(true);
            int DaliyTask = (int)StaticValueManager.Instance.GetStaticValue(StaticType.DaliTaskMode);
            if (StageManager.Instance.IsStageLevelWin(DaliyTask))
            {
                DaliyTaskObj.SetActive(true);
            }
            else
            {
                DaliyTaskObj.SetActive(false);
            }
            
        }

        // Applies only to locked chapters other than 1, and only once chapter 2 is unlocked. The
        // background shows while the PlayerPrefs flag is still its default 0; for example, chapter
        // 3 reads "Section_03".
        IsShowNewChaper = StageManager.Instance.CheckNewChapterUnLocked(2);
        if (IsShowNewChaper && chaper != 1 && gameObject.activeSelf
            && StageManager.Instance.GetNewestChapterUnLocked() < chaper)
        {
            bool IsNewSection = false;
            int IsRead = PlayerPrefs.GetInt("Section_0" + chaper, 0);
            if (IsRead == 0)
            {
                IsNewSection = true;
            }
            if (IsNewSection)
            {
                StageBg.gameObject.SetActive(true);
            }
            else
            {
                StageBg.gameObject.SetActive(false);
            }
            
        }

        // Beyond the last chapter the background is always hidden. The lock label depends on
        // whether stage 200205 is won.
        if (chaper > StageManager.Instance.MaxChapterNum)
        {
            StageBg.gameObject.SetActive(false);
            bool check = StageManager.Instance.IsStageLevelWin(200205);
            if (check)
            {
                ChpterLock.text = Localization.Instance.GetText("mp30");
            }
            else
            {
                ChpterLock.text = Localization.Instance.GetText("mp25");
            }
        }
        
        RefashUI();

    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
        EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashRaycast", RefashRaycast);
    }

    object[] RefashRaycast(bool hasCallback, object[] options)
    {


        return null;
    }

    /// <summary>
    /// The click listener is added in Start rather than OnEnable; Start runs once per component, so
    /// re-enabling does not stack listeners.
    /// </summary>
    void Start()
    {

        DownLoad.onClick.AddListener(DownLadOnClick);

        for (int i = 0; i < bg.Length; i++)
        {
            // Every image in bg receives the same sprite, e.g. "UI_xuanguanBG2" for chapter 2.
            bg[i].sprite = sp.Find(p => p.name == "UI_xuanguanBG" + chaper.ToString());
        }

        Unlockimage.sprite = Unlocksp.Find(p => p.name == "Last_ChapterBG0" + chaper.ToString());
    }

    void Update()
    {
        // TotalProgress is a fraction; for example, 0.456 × 100 formatted "F0" shows "46%". At
        // exactly 0 the percent text is hidden instead.
        if (StageManager.Instance.GetChapterDownLoad() != null)
        {
            DownLodingSlider.value = StageManager.Instance.GetChapterDownLoad().TotalProgress;
            if (StageManager.Instance.GetChapterDownLoad().TotalProgress == 0)
            {
                CurrentDownLodingNum.gameObject.SetActive(false);
            }
            else
            {
                CurrentDownLodingNum.gameObject.SetActive(true);
                CurrentDownLodingNum.text = string.Format("{0}%", (StageManager.Instance.GetChapterDownLoad().TotalProgress * 100).ToString("F0"));
            }
        }
    }

    /// <summary>
    /// Event adapter for "StageMSChangeCtrl_RefashUI"; it returns null because no reply is sent.
    /// </summary>
    private object[] _RefashUI(bool hasCallback, object[] options)
    {
        RefashUI();
        return null;
    }
    public void RefashUI()
    {
        // The tutorial branch needs all of the following: chapter 2 unlocked, this panel is not
        // chapter 1, the panel is active, it is the newest unlocked chapter, and the hot update
        // flag is set.
        IsShowNewChaper = StageManager.Instance.CheckNewChapterUnLocked(2);
        if (IsShowNewChaper && chaper != 1 && gameObject.activeSelf
            && StageManager.Instance.GetNewestChapterUnLocked() == chaper && CommonConstants.isHotUpdata)
        {
            // The tutorial object and Changedata run only on the page's first entry. IsFirstEnter
            // is cleared even when jiaoxue is null, so later refreshes skip the tutorial.
            if (jiaoxue != null && SurvivalModePage.IsFirstEnter)
            {
                jiaoxue.SetActive(true);
                Changedata();
            }
            SurvivalModePage.IsFirstEnter = false;
            LoadHeatRenewal();
        }

        // With no chapter download object yet, the page counts as not downloading, as in Update
        // and Downloading.
        if (StageManager.Instance.GetChapterDownLoad() == null || !StageManager.Instance.GetChapterDownLoad().isDownloading)
        {
            DownText.SetActive(true);
            DownLoding.SetActive(false);
        }
        else
        {
            DownText.SetActive(false);
            DownLoding.SetActive(true);
        }
    }

    /// <summary>
    /// Saves the module status record of type 101 for the current player. Without a record it sends
    /// a new one with Int_1..Int_5 = 0 and Int_6 = 1. Otherwise it resends Int_1..Int_5 unchanged
    /// and Int_6 plus one, e.g. 2 becomes "3". The response callback is empty, so the reply changes
    /// nothing here.
    /// </summary>
    public void Changedata()
    {
        T_PlayerMouduleStatus info = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", UserRoleManager.Instance.userRoleInfo.srvData.id, "type", 101);

        if (info == null)
        {
            //save
            Dictionary<string, string> parameter31 = new Dictionary<string, string>();
            parameter31.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            parameter31.Add("type", "101");
            parameter31.Add("Int_1", "0");
            parameter31.Add("Int_2", "0");
            parameter31.Add("Int_3", "0");
            parameter31.Add("Int_4", "0");
            parameter31.Add("Int_5", "0");
            parameter31.Add("Int_6", "1");

            module_state.Instance.UpdateModule_State(parameter31, (JsonData date) =>
            {

            }, null, null);
        }
        else
        {
            //save
            Dictionary<string, string> parameter31 = new Dictionary<string, string>();
            parameter31.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            parameter31.Add("type", "101");
            parameter31.Add("Int_1", info.Int1.ToString());
            parameter31.Add("Int_2", info.Int2.ToString());
            parameter31.Add("Int_3", info.Int3.ToString());
            parameter31.Add("Int_4", info.Int4.ToString());
            parameter31.Add("Int_5", info.Int5.ToString());
            parameter31.Add("Int_6", (info.Int6 + 1).ToString());

            module_state.Instance.UpdateModule_State(parameter31, (JsonData date) =>
            {

            }, null, null);
        }

    }
    public void Close()
    {
        // Returns early when no tutorial object is assigned.
        if (jiaoxue == null)
        {
            return;
        }
        jiaoxue.SetActive(false);
    }



    public void LoadHeatRenewal()
    {
        string taskId = "Section" + chaper;
    }

    private void OnAllComplete()
    {
        // Hides the progress group and sets the PlayerPrefs key "Section" + chapter to 1.
        DownLoding.SetActive(false);
        PlayerPrefs.SetInt("Section" + chaper, 1);
    }

    private void OnComplete(string obj)
    {
        curProgress++;
    }

    private void OnProgress(string obj)
    {
        progressData = obj;
    }

    public void Clicklibao()
    {
        EventDispatcher.SendEvent("PackagePopPage_OpenInfo");
    }

    private void DownLadOnClick()
    {
        // StageManager calls the callback when the download starts, and the panel then swaps the
        // button text for the progress group.
        StageManager.Instance.StartChapterForID(OnClickDownloadEnd);
    }

    private void OnClickDownloadEnd()
    {
        DownText.SetActive(false);
        DownLoding.SetActive(true);
    }

    /// <summary>
    /// Progress callback from StageManager, with the same formula as Update. Unlike Update, it
    /// leaves the text visible at 0.
    /// </summary>
    private void Downloading(string obj)
    {
        if (StageManager.Instance.GetChapterDownLoad() != null)
        {
            DownLodingSlider.value = StageManager.Instance.GetChapterDownLoad().TotalProgress;
            CurrentDownLodingNum.text = string.Format("{0}%", (StageManager.Instance.GetChapterDownLoad().TotalProgress * 100).ToString("F0"));

        }
    }

    private void DownloadEnd(string obj)
    {
        // A null payload makes SurvivalModeSetActive hide the download button while unlocking.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, null);
    }

    public void ShowBlackListBtn()
    {

        // Only chapter 2 has this rule. The blacklist button is hidden until stage 100203 is won;
        // this method never shows it.
        if (chaper == 2)
        {
            if (!StageManager.Instance.IsStageLevelWin(100203) && BlackListObj != null)
            {
                BlackListObj.SetActive(false);
            }

        }
    }

}
