/*
 * Stage-selection page for single-player PVE, plus a small component that spins its object every
 * frame. Init picks the stage to show: the one passed in options, otherwise the last one saved for
 * the enter mode. It then runs PreInit for tutorial flags and the stage level, clears the black
 * mask, asks the free-video ad switch, and initializes the five side panels that OnAwake
 * registers. While the page is enabled, dispatcher events route to the Click* methods, which hide
 * four panels and slide the fifth to ModelPos. Update keeps the free-video button's grey look and
 * countdown current, and TweenExit saves the chosen stage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Spins the object it is attached to at a rate counted per frame, not per second.
/// </summary>
public class ItenRotate : MonoBehaviour
{
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		// Rotate with an axis and an angle turns about the local up axis by 2 degrees per call, so
		// at 60 frames per second this is 120 degrees each second, and the speed changes with
		// frame rate.
		this.transform.Rotate(Vector3.up, 2f);
	}
}

public class SurvivalModePage : PageBase {
    /// <summary>
    /// Static, so it holds across page instances. PreInit sets it to false only when player module
    /// 101 exists and its int6 is above zero.
    /// </summary>
    public static bool IsFirstEnter = true;
    // The mode whose button is selected (MSClicked.num); 0 is the main line.
    public static int EnterModel;
    // Where and how fast a side panel slides out.
    public float MoveX = 1260f;
    public float MoveTime = 0.5f;
	public Text GoldNum;
    /// <summary>
    /// Stage shown by the page. It is set from the Init options or from the last saved selection,
    /// and TweenExit saves it back.
    /// </summary>
    public StageSelect _stageSelected = StageSelect.Default;
    /// <summary>
    /// Level looked up from _stageSelected in PreInit; the first-no-coin-reward tutorial check
    /// reads it.
    /// </summary>
    Outset.StageLevel _stageLevel;
    /// <summary>
    /// Overlay that PreInit hides and hands to every StageMSChangeCtrl. Init shows it once per
    /// newly unlocked chapter, and Update keeps it as the last sibling.
    /// </summary>
    public GameObject jiaoxue;
    public Label jiaoxueText;
	
	public Button _Video;
	public Material blackorwhite;
	/// <summary>
	/// Advertising record 6, reloaded by RefreshVideo before CheckVideoState reads its cd field.
	/// </summary>
	Outset.Advertising adver; 
	public Text _VideoTime;
	
	/// <summary>
	/// PreInit sets this to jewel when advertising record 7 has gem above zero, and to coin
	/// otherwise.
	/// </summary>
	public Image VideoIcon;
	public Sprite coin;
	public Sprite jewel;
    public Transform ModelPos;//显示界面坐标
    public LevelInfoWidget infowidget;
    public RewardModel Rm;
    public StageAniCtrl Sac;
    public BlacklistModel blacklistmodel;
    public DoubleLevelInfo DoubleKillInfo;
    public DaliyTaskLevelInfo taskLevelInfo;
    /// <summary>
    /// PreInit gives each entry the jiaoxue overlay in one loop, then calls Enter on each in a
    /// second loop.
    /// </summary>
    public List<StageMSChangeCtrl> SMSC = new List<StageMSChangeCtrl>();

    /// <summary>
    /// True when Init received no stage, so PreInit loads the last selection saved for the current
    /// enter mode.
    /// </summary>
    bool IsNeedRefashStageselect = true;

    /// <summary>
    /// True when the free video can be played now; RefreshVideo uses it to pick the material and
    /// the label text.
    /// </summary>
    bool videoState = true;

    //是否是视频按键
    bool IsVideoButton = true;
    // 每关切换速度为0.5s/关
    public float StageMoveSpeed = 0.5f;
    #region 引导进度
    /// <summary>
    /// Handler for the OpenOrCloseEnable event. Its first option must be a bool and becomes
    /// Sac.IsDrag, so an empty option array throws. It returns null.
    /// </summary>
    private object[] OpenOrCloseTuodong(bool b, params object[] obj)
    {
        Sac.IsDrag = (bool)obj[0];
        return null;
    }
    #endregion


    /// <summary>
    /// Takes an optional StageSelect as options[0]; any non-empty options array makes that stage
    /// replace the saved one.
    /// </summary>
    public override void Init(params object[] options)
    {
        // Invoke finds the method by name after one second, so the method must stay named Mask.
        Invoke("Mask", 1f);
        // The passed stage and IsNeedRefashStageselect are set before PreInit, so PreInit uses
        // the stage of this entry.
        this.IsNeedRefashStageselect = !(options != null && options.Length >= 1);
        if (!this.IsNeedRefashStageselect)
        {
            this._stageSelected = (StageSelect)options[0];
        }
        PreInit();
        base.Init();


        // Dragging is switched on again at every Init; the OpenOrCloseEnable event can switch it
        // off later.
        Sac.IsDrag = true;
        if (options != null && options.Length >= 1)
        {
            this._stageSelected = (StageSelect)options[0];

            this.IsNeedRefashStageselect = false;
        }
        else
        {

            // Runs only when a new chapter is unlocked: it may show the tutorial overlay and sets
            // the auto new-chapter sign.
            if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked())
            {
                //判断是否是第二关
                int index = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
                if (index >= 2)
                {
                    // The key is "jiaoxue" plus the chapter number, e.g. "jiaoxue3" for chapter 3.
                    // It is set to 1 after the overlay first shows, so later entries skip it.
                    if (PlayerPrefs.GetInt("jiaoxue" + index, 0) == 0)
                    {
                        jiaoxue.SetActive(true);
                        // The chapter number is the only format argument given to the localized
                        // text.
                        jiaoxueText.Text = string.Format(Outset.Localization.Instance.GetText("mp20"), index);
                        PlayerPrefs.SetInt("jiaoxue" + index, 1);
                    }
                }
                // Saves the story auto new-chapter sign for chapters above 1, only when it is not
                // already set.
                if (index > 1 && !FrameWork.Singleton<LocalDataManager>.Instance.GetStoryAutoNewChapterSign(index))
                {
                    FrameWork.Singleton<LocalDataManager>.Instance.SaveStoryAutoNewChapterSign(index, true);
                }
            }

            this.IsNeedRefashStageselect = true;
        }


        #region   每日任务初始化
        // Makes the page manager's black mask fully transparent, then deactivates it.
        Color color1 = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
        color1.a = 0;
        FrameWork.Singleton<PageManager>.Instance.blackMask.color = color1;
        FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(false);
        // The switch answers through a callback. A false state marks the video as unplayable and
        // hides its button; a true state refreshes the button's look.
        FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("free", (state) =>
        {
            bool b = Convert.ToBoolean(state);
            if (!b)
            {
                videoState = false;
                _Video.gameObject.SetActive(false);
            }
            else
            {
                RefreshVideo();
            }
        });
        #endregion

		// Sets the game mode to single-player PVE.
		GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;

		//金币
		Outset.Advertising nn = Outset.DAO<Outset.Advertising>.GetById(6);
		// The gold label shows record 6's gold passed through MaxChapterAward; PlayVideo pays out
		// from the same record.
		GoldNum.text = StaticVoidCtrl.MaxChapterAward(nn.gold);
        // Each panel's Init here pairs with its Register call in OnAwake.
        DoubleKillInfo.Init();
        Rm.Init();
        infowidget.Init();
        blacklistmodel.Init();
        taskLevelInfo.Init();
    }
    /// <summary>
    /// Registers the five side panels; Init calls their Init methods.
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        DoubleKillInfo.Register();
        Rm.Register();
        infowidget.Register();
        blacklistmodel.Register();
        taskLevelInfo.Register();
    }
    #region 统一监听消息

    /// <summary>
    /// Each RegEvent here has a matching UnRegEvent in OnDisable, so the click events reach this
    /// page only while it is enabled.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDaliyTaskEvent, ClickDaliyTaskEvent);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickRewardModelEvent, ClickRewardModelEvent);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDoubleKillEvent, ClickDoubleKillTeskEvent);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickThreadEvent, ClickThreadEvent);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickBlackListEvent, ClickBlackListEvent);

        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable, OpenOrCloseTuodong);
        Debug.Log("SurvivalModePage--->OnEnable---> ");


    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDaliyTaskEvent, ClickDaliyTaskEvent);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickRewardModelEvent, ClickRewardModelEvent);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDoubleKillEvent, ClickDoubleKillTeskEvent);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickThreadEvent, ClickThreadEvent);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_ClickBlackListEvent, ClickBlackListEvent);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable, OpenOrCloseTuodong);
        Debug.Log("SurvivalModePage--->OnDisable---> ");


    }
    #endregion


    /// <summary>
    /// Runs inside Init before base.Init. It reads IsNeedRefashStageselect and _stageSelected,
    /// which Init sets just before calling it.
    /// </summary>
    void PreInit()
    {
        jiaoxue.SetActive(false);
        PlayerModuleStatus moduleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(101);
        if (moduleStatus == null)
        {
            IsFirstEnter = true;
        }
        else
        {
            // Module 101 with int6 above zero counts as an earlier entry; a missing module or a
            // value of zero or less counts as a first entry.
            if (moduleStatus.int6 > 0)
            {
                IsFirstEnter = false;
            }
            else
            {
                IsFirstEnter = true;
            }
        }
        // With no stage passed in, loads the last selection saved for the current enter mode.
        if (IsNeedRefashStageselect)
        {
            this._stageSelected = FrameWork.Singleton<StageManager>.Instance.GetLastStageSelectedWithEnterMode();
            this.IsNeedRefashStageselect = true;
        }

        // Must come after the stage choice above, because the tutorial check below reads
        // _stageLevel.
        _stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
        Sac.Enter();

        for (int i = 0; i < SMSC.Count; i++)
        {
            SMSC[i].jiaoxue = jiaoxue;
        }
        for (int i = 0; i < SMSC.Count; i++)
        {
            SMSC[i].Enter();
        }

        // GameObject.Find returns only an active object with this name; if there is none, no child
        // is hidden.
        GameObject Player3D = UnityEngine.GameObject.Find("Player3D");
        if (Player3D != null)
        {
            //隐藏它的子物体模型 不然会重复
            var jMax = Player3D.transform.childCount;
            for (int j = 0; j < jMax; j++)
            {
                Player3D.transform.GetChild(j).gameObject.SetActive(false);
            }


        }



        // When the first blacklist entry's Count is above zero, the IsFirstWinBlackList preference
        // is set to 1 if it was still 0.
        if (FrameWork.Singleton<StageManager>.Instance.BlackList != null && FrameWork.Singleton<StageManager>.Instance.BlackList.Count > 0)
        {
            T_PlayerGveStage BlackListPage = FrameWork.Singleton<StageManager>.Instance.BlackList[0];
            if (BlackListPage.Count > 0)
            {
                int check = PlayerPrefs.GetInt("IsFirstWinBlackList", 0);
                if (check == 0)
                {
                    PlayerPrefs.SetInt("IsFirstWinBlackList", 1);
                }

            }
        }

        //教学 第二关黑名单入口
        if (FrameWork.Singleton<StorageManager>.Instance.FirstNoCoinReward(_stageLevel))
        {
            // Starts the reward sub-tutorial only if it is unfinished and the main tutorial is
            // past EndBaseBuild. The blacklist tutorial is tried only when the
            // first-no-coin-reward test fails.
            if (!FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialReward)
            && GlobalMiscData.TutorialPhase > TutorialPhase.EndBaseBuild)
            {
                FrameWork.Singleton<SubTutorialManager>.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialReward, () =>
                {
                });

            }
        }
        else if (FrameWork.Singleton<StorageManager>.Instance.FirstEnter2LevelBlackList() &&
                    !FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialBlackListMode)
                    && GlobalMiscData.TutorialPhase > TutorialPhase.EndBaseBuild)
        {
            FrameWork.Singleton<SubTutorialManager>.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialBlackListMode, () =>
            {
            });

        }


        // The rating prompt is considered only when stage 100106 is won, 100107 is not, no
        // FistWin100106 string is saved and no finishEvaluate key exists.
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100106) && !FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100107)
            && PlayerPrefs.GetString("FistWin100106",string.Empty) == string.Empty &&
            !PlayerPrefs.HasKey("finishEvaluate"))
        {
            // Only a true answer from the showMarket switch opens EvaluatePopPage and stores
            // FistWin100106. After a false answer the prompt stays eligible on later entries.
            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
            {
                Debug.Log("五星好评---弹窗callback");
                if (judge)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("EvaluatePopPage", new object[0]);
                    PlayerPrefs.SetString("FistWin100106", "FistWin100106");
                }
            }, "showMarket");
        }


		// Advertising record 7 decides whether the video icon shows jewel or coin.
		Outset.Advertising ad = Outset.DAO<Outset.Advertising>.GetById(7);
		if (ad.gem > 0) {
            //钻石ICON
            VideoIcon.sprite = jewel;
		}
		else
		{
            //金币ICON
           VideoIcon.sprite = coin;
		}
	}

    /// <summary>
    /// Saves the selected stage on exit so that the next entry without options loads it in PreInit;
    /// the null check skips the save when there is no manager instance.
    /// </summary>
    public override void TweenExit()
    {
        base.TweenExit();
        if (FrameWork.Singleton<StageManager>.Instance != null)
        {
            FrameWork.Singleton<StageManager>.Instance.SaveLastStageSelected(this._stageSelected);

        }


    }

    // Update is called once per frame
    void Update () {
        //jiaoxue特效显示到最上层
        if (jiaoxue != null)
        {
            // Runs every frame, so siblings added later do not draw over the overlay.
            jiaoxue.transform.SetAsLastSibling();
        }

        //视频时间差刷新
        if (FrameWork.Singleton<AdvertisingManager>.Instance.freeAdvertiseCD >= 0)
        {
            // A cooldown of 0 or more refreshes the button every frame, which keeps the countdown
            // label moving; a negative cooldown skips this.
            RefreshVideo();
        }
        if (Input.touchCount > 0)
        {
            return;
        }
    }


    //点击阈值界面
    public void ClickThread(bool IsNeedAni = true)
    {
        // The four other panels are hidden and given a zero-duration tween to x 1260, the parking
        // spot that all Click* methods share.
        Rm.gameObject.SetActive(false);
        Rm.gameObject.transform.DOLocalMoveX(1260,0);
        this.blacklistmodel.gameObject.SetActive(false);
        this.blacklistmodel.gameObject.transform.DOLocalMoveX(1260, 0);
        this.taskLevelInfo.gameObject.SetActive(false);
        this.taskLevelInfo.transform.DOLocalMoveX(1260, 0);
        this.DoubleKillInfo.gameObject.SetActive(false);
        this.DoubleKillInfo.transform.DOLocalMoveX(1260, 0); ;

        infowidget.gameObject.SetActive(true);

        // With animation, the panel first gets a zero-duration tween to 1260, and its OnComplete
        // starts the slide to ModelPos x over StageMoveSpeed seconds (0.5 by default). Without
        // animation, the move to ModelPos has duration 0.
        if (IsNeedAni)
        {
            infowidget.gameObject.transform.DOLocalMoveX(1260, 0).OnComplete(() =>
            {
                infowidget.gameObject.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(() =>
                {
                });
            });
        }
        else
        {
            infowidget.gameObject.transform.DOLocalMoveX(ModelPos.localPosition.x, 0).OnComplete(() =>
            {
            });
        }
        // ShowUI runs right away, not after the slide ends.
        infowidget.ShowUI();
    }

    //奖励界面
    public void ClickRewardModel()
    {
        // Unlike ClickThread, the reward panel slides from its current x with no snap to 1260
        // first.
        infowidget.gameObject.SetActive(false);
        infowidget.gameObject.transform.DOLocalMoveX(1260, 0);
        this.blacklistmodel.gameObject.SetActive(false);
        this.blacklistmodel.gameObject.transform.DOLocalMoveX(1260, 0);
        this.taskLevelInfo.gameObject.SetActive(false);
        this.taskLevelInfo.transform.DOLocalMoveX(1260, 0);
        this.DoubleKillInfo.gameObject.SetActive(false);
        this.DoubleKillInfo.transform.DOLocalMoveX(1260, 0);
        Rm.gameObject.SetActive(true);
        Rm.gameObject.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(() =>
        {
        });
        Rm.ShowUI();
    }

    //双人tesk界面
	public void ClickDoubleKillModel()
	{
        // Same pattern: the other panels are hidden and parked at 1260, then DoubleKillInfo slides
        // to ModelPos over StageMoveSpeed.
        Rm.gameObject.SetActive(false);
        Rm.gameObject.transform.DOLocalMoveX(1260, 0);
        this.blacklistmodel.gameObject.SetActive(false);
        this.blacklistmodel.gameObject.transform.DOLocalMoveX(1260, 0);
        this.infowidget.gameObject.SetActive(false);
        this.infowidget.gameObject.transform.DOLocalMoveX(1260, 0);
        this.taskLevelInfo.gameObject.SetActive(false);
        this.taskLevelInfo.gameObject.transform.DOLocalMoveX(1260, 0);

        DoubleKillInfo.gameObject.SetActive(true);
        DoubleKillInfo.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
        DoubleKillInfo.ShowUI();
    }

    //黑名单界面
    public void ClickBlackListModel()
    {
        // Same pattern, this time for the blacklist panel.
        infowidget.gameObject.SetActive(false);
        infowidget.gameObject.transform.DOLocalMoveX(1260, 0);
        this.Rm.gameObject.SetActive(false);
        this.Rm.gameObject.transform.DOLocalMoveX(1260, 0);
        this.taskLevelInfo.gameObject.SetActive(false);
        this.taskLevelInfo.transform.DOLocalMoveX(1260, 0);
        this.DoubleKillInfo.gameObject.SetActive(false);
        this.DoubleKillInfo.transform.DOLocalMoveX(1260, 0);
        this.blacklistmodel.gameObject.SetActive(true);
        this.blacklistmodel.gameObject.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
        blacklistmodel.ShowUI();
    }

    //每日任务界面
    public void ClickDaliyTaskModel()
    {
        // Same pattern, this time for the daily task panel.
        this.Rm.gameObject.SetActive(false);
        this.Rm.gameObject.transform.DOLocalMoveX(1260, 0);
        this.blacklistmodel.gameObject.SetActive(false);
        this.blacklistmodel.gameObject.transform.DOLocalMoveX(1260, 0);
        this.infowidget.gameObject.SetActive(false);
        this.infowidget.gameObject.transform.DOLocalMoveX(1260, 0);
        this.DoubleKillInfo.gameObject.SetActive(false);
        this.DoubleKillInfo.transform.DOLocalMoveX(1260, 0);
        taskLevelInfo.gameObject.SetActive(true);
        taskLevelInfo.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
        taskLevelInfo.ShowUI();
    }


    #region 触发点击事件
    /// <summary>
    /// 点击每日任务界面
    /// </summary>
    /// <param name="b"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    private object[] ClickDaliyTaskEvent(bool b, params object[] obj)
    {
        // Dispatcher callback: it ignores its arguments and returns null, like the other click
        // handlers below.
        this.ClickDaliyTaskModel();
        return null;
    }

    /// <summary>
    /// 点击双人tesk
    /// </summary>
    /// <param name="hasCallBack"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] ClickDoubleKillTeskEvent(bool hasCallBack, object[] options)
    {
        this.ClickDoubleKillModel();
        return null;
    }

    /// <summary>
    /// 点击奖励界面
    /// </summary>
    /// <param name="b"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    private object[] ClickRewardModelEvent(bool b, params object[] obj)
    {
        this.ClickRewardModel();
        return null;
    }

    /// <summary>
    /// 点击阈值界面
    /// </summary>
    /// <param name="hasCallBack"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] ClickThreadEvent(bool hasCallBack, object[] options)
    {
        this.ClickThread();
        return null;
    }

    /// <summary>
    /// 点击黑名单界面
    /// </summary>
    /// <param name="hasCallBack"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] ClickBlackListEvent(bool hasCallBack, object[] options)
    {
        this.ClickBlackListModel();
        return null;
    }
    #endregion




    //=================

    public void GoDaily()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
    }

    public void CloseJiaoxue()
    {
        jiaoxue.SetActive(false);
    }

    public void OnEnterPropPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("PropPage");
    }

    public void OnEnterWeaponPage()
    {
		FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage");
    }
    public void EnterWeaponPartPage()
    {
       
        WeaponData weaponInfoWidget = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);

        // Weaponpartinfopage receives two options: the primary weapon value from the user's server
        // data, then infowidget.sl.
        FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage",
            new object[] { FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary, infowidget.sl});

    }
	/// <summary>
	/// Reloads record 6 first because CheckVideoState reads adver.cd. The button and its children
	/// at index 0 and 3 change material, so those indices must match the button's hierarchy.
	/// </summary>
	private void RefreshVideo()
	{
		adver = Outset.DAO<Outset.Advertising>.GetById(6); 	
		CheckVideoState();
		if(videoState)
		{
			_Video.GetComponent<Image>().material = null;
			_Video.transform.GetChild(0).GetComponent<Image>().material = null;
			_Video.transform.GetChild(3).GetComponent<Image>().material = null;
            _VideoTime.text = Outset.Localization.Instance.GetText("task4");
        }
		else
		{
			_Video.GetComponent<Image>().material = blackorwhite;
			_Video.transform.GetChild(0).GetComponent<Image>().material = blackorwhite;
			_Video.transform.GetChild(3).GetComponent<Image>().material = blackorwhite;
			// The remaining seconds are adver.cd minus freeAdvertiseCD; for example, cd 3600 with
			// freeAdvertiseCD 600 gives 3000, shown as 00:50:00 if SecsInHour is 3600.
			_VideoTime.text = GetRefreshTime(adver.cd - FrameWork.Singleton<AdvertisingManager>.Instance.freeAdvertiseCD);
		}

		
	}




	/// <summary>
	/// Runs only when IsVideoButton is true. After the ad it grants record 6's gold (through
	/// MaxChapterAwardInt) and gem, asks the ad switch again, and shows the granted amounts in
	/// NewAchievementsPopPage.
	/// </summary>
	public void PlayVideo()
	{
        if (IsVideoButton)
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.PlayFreeAdvertise((tag) =>
            {
                Outset.Advertising nn = Outset.DAO<Outset.Advertising>.GetById(6);
                int gold = StaticVoidCtrl.MaxChapterAwardInt(nn.gold);
                int gem = nn.gem;
                DGAddService.Instance.AddReward(gold, gem, (awards) =>
                {
                    // Set before the switch answers, so the video reads as unplayable until the
                    // switch callback or a later RefreshVideo changes it.
                    videoState = false;
                    FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("free", (state) =>
                    {
                        bool b = Convert.ToBoolean(state);
                        if (!b)
                        {
                            videoState = false;
                            _Video.gameObject.SetActive(false);
                        }
                        else
                        {
                            RefreshVideo();
                        }
                    });

                    AddMoney rewards = awards;
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { rewards.Gold, rewards.Gem });
                });
            });
        }
        else
        {
            // Otherwise shows a one-button popup with the download009 text and an empty button
            // action.
            SimplePopPage.Options option = new SimplePopPage.Options();
            option.style = SimplePopPage.Style.OneBtn;
            option.title = string.Empty;
            option.content = Outset.Localization.Instance.GetText("download009");
            option.actionMBtn = delegate () { };
            option.tipMBtn = Outset.Localization.Instance.GetText("Equip014");
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
        }
	}

    

    /// <summary>
    /// adver must already be loaded, as RefreshVideo does. A negative cooldown or one above
    /// adver.cd means playable; any value from 0 to adver.cd means waiting. For example, with cd
    /// 300, a cooldown of 120 gives false and 301 gives true.
    /// </summary>
    public void CheckVideoState()
    {
        if(FrameWork.Singleton<AdvertisingManager>.Instance.freeAdvertiseCD < 0)
        {
            videoState = true;
        }
        else if (FrameWork.Singleton<AdvertisingManager>.Instance.freeAdvertiseCD > adver.cd)
        {
            videoState = true;
        }
        else
        {
            videoState = false;
        }
    }

    /// <summary>
    /// Time of zero or less gives 00:00:00, and the int casts drop fractions of a second. For
    /// example, 3725 seconds with SecsInHour 3600 gives hour 1 and a remainder of 125, which is 2
    /// minutes and 5 seconds, shown as 01:02:05.
    /// </summary>
    private string GetRefreshTime(double time)
    {
        int hour = 0;
        int minute = 0;
        int second = 0;
        if (time > 0)
        {
            hour = (int)(time / TimeUtil.SecsInHour);
            int h_second = (int)(time % TimeUtil.SecsInHour);
            minute = h_second / 60;
            second = h_second % 60;
        }
        string s = string.Format("{0}:{1}:{2}", hour.ToString("D2"), minute.ToString("D2"), second.ToString("D2"));
        return s;
    }
}
