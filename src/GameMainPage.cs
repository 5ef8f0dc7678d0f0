/*
 * Drives the main lobby screen: it starts looping decorative tweens, refreshes buttons from ad,
 * payment and feature switches, and routes button clicks to other pages or popups. Awake
 * subscribes five event handlers and OnDestroy removes the same five. OnEnable loads the
 * Advertising row that Init, RefreshUI, RefreshVideo and PlayVideo read through the ad field. Init
 * kills old tweens before starting new loops, then sets up the sign-in, holiday offer and task
 * red-dot state. The shared flags canPay and videoState are set by callbacks and events, and the
 * shop, ATM and video buttons read them later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameMainPage : PageBase, IPointerUpHandler
{
    /// <summary>
    /// Handle for the move coroutine; EnterPlay stops it when it is set, but nothing shown here
    /// ever assigns it.
    /// </summary>
    private IEnumerator _moveAni;
    private IEnumerator _RankAni;

    public Vector2 OutPsition;
    public Vector2 InPsition;
    /// <summary>
    /// Seconds counted by StartMoveAni, which counts up to duration; EnterPlay resets it to 0.
    /// </summary>
    private float _elapse;
    public float duration;

    /// <summary>
    /// Values match the int that the UI passes to PageBtnClicked; only Mission, Friends and Store
    /// have cases there.
    /// </summary>
    public enum ButtonTag
    {
        Commando = 1, // 行动
        Debop = 2,    // 神经心理
        Mission = 3,  // 挑战
        Friends = 4,  // 排行
        Store = 5,    // 购买
        StoreBox = 6
    }

    public enum GameMode
    {
        Survival = 1,
        Search = 2,
        Cooperation = 3,
        PvP = 4
    }

    private bool chattingAni = true;
    public float WaitTime = 1.0f;   //时间1
    public float MoveTime = 0.5f;   //时间2
    private bool firstlogin = true;



    public GameMainPage UserPage;
    public bool _isCampaignLight;


    public Image DailyTaskRed;


    public GameObject button;

    public Material material;
    public GameObject VideoImeg;
    public Animator _Hero;
    public Transform LeftIcon;
    public Transform RightIcon;
    public GameObject _CityBg;
    public GameObject _RedIcon;
    public GameObject Libaobtn;

    public GameObject Qiandaobtn;

    public GameObject jierilibao;

    public RectTransform Xueshader;
    public ScrBarCtrl Sbc;
    public GameObject StoreText;
    public GameObject FreeStoreText;
    public Text ShopUnableTip;
    public GameObject StoreBtn;
    public Text ATMBtnText;
    public Text LimitText;
    public GameObject nextDayGift;
    public Color nextDayGiftColor;
    /// <summary>
    /// Set only by the UI_PAY_Judge event. It stays false until that event arrives, so until then
    /// the store button does nothing and PopAtm opens the settings page.
    /// </summary>
    private bool canPay;

    /// <summary>
    /// Advertising row loaded once in OnEnable; its cd, gold and gem drive the home video reward
    /// and cooldown.
    /// </summary>
    Advertising ad;
    public Transform pos;
    public Transform pos1;
    /// <summary>
    /// Set by PopQiandao; when true, a later Init pops Sign7PopPage.
    /// </summary>
    bool IsQianDao;
    public Image _dimIcon;
    public Text _Value;
    public Sprite dim;
    public Sprite coin;
    Tweener downBtnTweener;
    /// <summary>
    /// Index into _rotate of the transform StartRotate is animating; it wraps to 0 after the last
    /// element.
    /// </summary>
    int rotateIndex = 0;
    public float angles;
    public Transform[] _rotate;
    public Text _VideoTime;
    public GameObject _FreeVideoIcon;

    public Vector3 _postation = new Vector3(0.000f, -0.354f, 0.000f);
    public Vector3 _Rotation = new Vector3(85.6f, -166.9f, -166.54f);
    public Vector3 _Sclce = Vector3.one;
    /// <summary>
    /// True only for the first Init, which skips the sign-in or first-login popup; every later Init
    /// takes the other branch.
    /// </summary>
    bool IsPopLoign = true;


    public Text YuanJia;
    public Text Xianjia;
    public Text ZheKou;
    public Text zhekou2;


    /// <summary>
    /// Whether the home video reward can be claimed now; PlayVideo checks it, and RefreshVideo and
    /// the ad-switch callbacks set it.
    /// </summary>
    private bool videoState = true;
    public float IconMoveTime = 1.0f;

    StageSelect _stageSelected = StageSelect.Default;
    /// <summary>
    /// Offset handed to PackagePopPage by poplibao.
    /// </summary>
    private Vector3 v3 = new Vector3(-800f, -130f, 0f);
    /// <summary>
    /// time is the spin length of each StartRotate step and WaiteTime the pause that follows it.
    /// </summary>
    public float time = 0.5f;
    public float WaiteTime = 0.5f;

    #region Unity lifecycle
    /// <summary>
    /// Reads the ad field, which OnEnable sets, so this must run after OnEnable or RefreshUI fails
    /// on a null ad.
    /// </summary>
    public override void Init(params object[] options)
    {

        base.OnEnter(new object[0]);


        RefreshData();
        RefreshUI();
        // Tweens tagged with this id (StartRotate) and tweens targeting the icons and city
        // background are killed first; without this each Init would add another endless loop on
        // top of the old ones.
        DOTween.Kill(this);
        DOTween.Kill(LeftIcon);
        DOTween.Kill(RightIcon);
        DOTween.Kill(_CityBg.transform);
        StartRotate();
        IconMove();
        JudgePaySwitch();




        base.Init(new object[0]);
        // With no module-status row matching these values, the stored first-win key is removed and
        // a fresh record with the 1970 date and zero days is written.
        if (Outset.DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", 
            39, "type", 100) == null)
        {
             PlayerPrefs.DeleteKey("FirseWin100103");
            Write(new System.DateTime(1970, 1, 1), 0);

        }

        // A _dateTime still at the 1970 default means no server time is known yet, so the sign-in
        // button stays hidden and PopQiandao is skipped.
        if (FrameWork.Singleton<PushgitManager>.Instance._dateTime != new System.DateTime(1970, 1, 1, 0, 0, 0, 0))
        {
            Qiandaobtn.SetActive(true);
            PopQiandao();
        }
        else
        {
            Qiandaobtn.SetActive(false);
        }
        // The first Init only clears the flag; later Inits, once the tutorial is past the main
        // page, pop the sign-in page when IsQianDao is set or else call FirstLogin.
        if (IsPopLoign)
        {
            IsPopLoign = false;
        }
        else
        {
            if (GlobalMiscData.TutorialPhase > MiscType.GameMainPage)
            {
                if (IsQianDao)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage", 0);

                }
                else
                {
                    FrameWork.Singleton<PushgitManager>.Instance.FirstLogin();
                }
            }
        }
        CityMove();
        FrameWork.Singleton<PushgitManager>.Instance.FirstLogin();
        ReFashShengDanInfo();

      // The red icon shows when any daily task has server status 2.
      if(RefreshTaskRed())
            _RedIcon.gameObject.SetActive(true);
        else
            _RedIcon.gameObject.SetActive(false);

        IsShowFreeVideo();

    }


    private void JudgePaySwitch()
    {
        // The switch result is ignored here; the buttons that depend on payment are refreshed by
        // OnRefreshPayBtn.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge =>
        {
        }, "pay_estimate");
        
    }

    /// <summary>
    /// Same switch as canPay: with payment on, the button gets the "bank3" label and opens the ATM,
    /// otherwise the "set001" label and the settings page.
    /// </summary>
    private void RefreshATMBtn(bool judge)
    {
        if (judge)
        {
            ATMBtnText.text = Localization.Instance.GetText("bank3");
        }
        else
        {
            ATMBtnText.text = Localization.Instance.GetText("set001");
        }
    }

    /// <summary>
    /// With payment off, the store button gets the shared material and the unavailable tip is
    /// shown; a null material restores the default look.
    /// </summary>
    private void RefreshShopBtn(bool judge)
    {
        if (judge)
        {
            StoreBtn.GetComponent<Image>().material = null;
            ShopUnableTip.gameObject.SetActive(false);
        }
        else
        {
            StoreBtn.GetComponent<Image>().material = material;
            ShopUnableTip.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Available when HomeCD is negative or past ad.cd; otherwise the label shows the time left.
    /// Example: cd 300 and HomeCD 120 leave 180 seconds, which GetRefreshTime turns into
    /// "00:03:00".
    /// </summary>
    public void RefreshVideo()
    {

        if (FrameWork.Singleton<AdvertisingManager>.Instance.HomeCD < 0)
        {
            videoState = true;
        }
        else
        {
            if (FrameWork.Singleton<AdvertisingManager>.Instance.HomeCD > ad.cd)
            {
                videoState = true;
            }
            else
            {
                videoState = false;
            }
        }

        if (videoState)
        {
            button.GetComponent<Image>().material = null;
            _dimIcon.GetComponent<Image>().material = null;
            _VideoTime.text = Localization.Instance.GetText("task4");
        }
        else
        {
            button.GetComponent<Image>().material = material;
            _dimIcon.GetComponent<Image>().material = material;
            _VideoTime.text = GetRefreshTime(ad.cd - FrameWork.Singleton<AdvertisingManager>.Instance.HomeCD);
        }
    }

    public void OpenJieRilibao()
    {
        jierilibao.SetActive(true);
        jierilibao.transform.SetAsLastSibling();

    }
    public void CloseJierilibao()
    {
        jierilibao.SetActive(false);
    }
    /// <summary>
    /// The X tween goes to 100 over 15 s, then to -100 over 30 s. The Y pair keeps Y at 0 and only
    /// times the loop, because CityMove restarts both tweens when the Y chain finishes after 45 s.
    /// </summary>
    private void CityMove()
    {
        _CityBg.transform.DOLocalMoveX(100.0f, 15.0f)
             .OnComplete(() =>
             {
                _CityBg.transform.DOLocalMoveX(-100.0f, 30.0f); ;
             });
        _CityBg.transform.DOLocalMoveY(0.0f, 15.0f)
            .OnComplete(() =>
            {
                _CityBg.transform.DOLocalMoveY(0.0f, 30.0f).OnComplete(() =>
                {
                    CityMove();
                });
            });
    }



    /// <summary>
    /// The weapon preview model is removed only when a controller exists, before the base class
    /// exit runs.
    /// </summary>
    protected override void OnExit()
    {
        if (FrameWork.Singleton<StorageManager>.Instance.weaponModleController != null)
        {
            FrameWork.Singleton<StorageManager>.Instance.weaponModleController.DeletModel();
        }
        base.OnExit();
    }

    private void OnDisable()
    {
        // The Animator reference is cleared on disable and nothing here sets it again.
        _Hero = null;
    }

    /// <summary>
    /// Splits the date into year, month and day strings and stores them with the day count in the
    /// module-status record under the same pid and type that Init checks; the completion callback
    /// is empty.
    /// </summary>
    public static void Write(System.DateTime dt,int daynum)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("pid", "39");
        data.Add("type", "100");
        data.Add("Int_1", dt.ToString("yyyy"));
        data.Add("Int_2", dt.ToString("MM"));
        data.Add("Int_3", dt.ToString("dd"));
        data.Add("Int_4", daynum.ToString());
        data.Add("Int_5", "0");
        data.Add("Int_6","0");
        module_state.Instance.UpdateModule_State(data, date =>
        {
        }, null, null);
    }


    /// <summary>
    /// Splits the stored sign-in string on '/' into three ints and compares them with the year,
    /// month and day of the server time. Any one part of now that is larger sets IsQianDao; this is
    /// a part-by-part test, not a calendar comparison.
    /// </summary>
    void PopQiandao()
    {
        string str1 = Sign7PopPage.Read();
        // If Read returns null, IsQianDao keeps its old value.
        if (str1 != null)
        {
            string[] str2 = str1.Split('/');

            System.DateTime _now = FrameWork.Singleton<PushgitManager>.Instance._dateTime;

            int c1 = System.Convert.ToInt32(_now.ToString("yyyy"));
            int c2 = System.Convert.ToInt32(_now.ToString("MM"));
            int c3 = System.Convert.ToInt32(_now.ToString("dd"));
            int c4 = System.Convert.ToInt32(str2[0]);
            int c5 = System.Convert.ToInt32(str2[1]);
            int c6 = System.Convert.ToInt32(str2[2]);


            if (c1 - c4 > 0 || c2 - c5 > 0 || c3 - c6 > 0)
                IsQianDao = true;
            else
                IsQianDao = false;
        }
    }
    /// <summary>
    /// Each handler registered here is removed in OnDestroy; the two lists must stay in sync.
    /// </summary>
    void Awake()
    {
        base.OnAwake();
        // 红点提示
        EventDispatcher.RegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI,OnRefreshUI);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Time_Complete_Remove, MainADTimeRefreshComplete);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Time_Show, LibaoTimeRefresh);
    }

    /// <summary>
    /// options[0] is converted to a bool that sets canPay, and the gift, shop and ATM buttons are
    /// refreshed from it.
    /// </summary>
    private object[] OnRefreshPayBtn(bool hasCallBack, object[] options)
    {
        canPay = Convert.ToBoolean(options[0]);
        RefreshLiBaoBtn(2, canPay);
        RefreshShopBtn(canPay);
        RefreshATMBtn(canPay);
        return null;
    }

    /// <summary>
    /// Consumes RewardModelLevel: the level is looked up when the key is non-zero, and the key is
    /// always deleted so it is handled once.
    /// </summary>
    void Start ()
    {
        int rewardID = PlayerPrefs.GetInt("RewardModelLevel", 0);
        if (rewardID != 0)
        {
            StageLevel cur = DAO<StageLevel>.GetById(rewardID);
        }
        PlayerPrefs.DeleteKey("RewardModelLevel");
    }

    void OnEnable()
    {
        // Returns the highlight to pos each time the page is enabled; PageBtnClicked and
        // AttackBtnClicked move it to pos1.
        Xueshader.transform.position = pos.transform.position;
        if (ad == null)
        {
            ad = DAO<Advertising>.GetById(5);
        }
    }

    protected override void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, OnRefreshUI);
        EventDispatcher.UnRegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Time_Complete_Remove, MainADTimeRefreshComplete);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Time_Show, LibaoTimeRefresh);
        base.OnDestroy();
    }
    #endregion

    /// <summary>
    /// The left icon bobs to 200 and back to 150 while the right icon goes to 600 and back to 650.
    /// Only the right chain calls IconMove again, so each cycle takes 2 × IconMoveTime and needs
    /// both icons present.
    /// </summary>
    public void IconMove()
    {
        if (LeftIcon != null && RightIcon != null)
        {
            LeftIcon.DOLocalMoveX(200.0f, IconMoveTime)
             .OnComplete(() =>
             {
                 LeftIcon.DOLocalMoveX(150.0f, IconMoveTime);
             });
            RightIcon.DOLocalMoveX(600.0f, IconMoveTime)
                .OnComplete(() =>
                {
                    RightIcon.DOLocalMoveX(650.0f, IconMoveTime).OnComplete(() =>
                   {
                       IconMove();
                   });
                });
        }
    }

    private void PopAchievePopPage()
    {
        // Rows come back with status 2 before status 1, and the page pops with the whole list once
        // a status 2 row is found.
        var tempachieveStates = DataStore.Instance.Query("select * from player_achivement where player_id=?" +
                          " and (status=1 or status=2) order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);

        for (int i = 0; i < tempachieveStates.Count; i++)
        {
            var tempachieveState = tempachieveStates[i];
            if ((int)tempachieveState["status"] == 2)
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementPopPage", tempachieveStates);
                break;
            }
        }
    }

    object[] OnEnterAni(bool hasCallback, object[] options)
    {
        EnterPlay();

        return null;
    }

    /// <summary>
    /// 滑动
    /// </summary>
    void EnterPlay()
    {
        // Stops any running move coroutine and restarts the elapsed count from zero.
        if (_moveAni != null)
        {
            StopCoroutine(_moveAni);
        }
        _elapse = 0f;
    }

    IEnumerator StartMoveAni()
    {
        while (_elapse < duration)
        {
            _elapse += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// The slide sound plays for every index; the highlight moves to pos1 even when the Store case
    /// does nothing because canPay is false.
    /// </summary>
    public void PageBtnClicked(int index)
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1, false);
        switch ((ButtonTag)index)
        {
            case ButtonTag.Mission:
                FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
                break;
            case ButtonTag.Friends:
                FrameWork.Singleton<PageManager>.Instance.GoPage("FriendPage");
                break;
            case ButtonTag.Store:
                if (canPay)
                {
                    FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
                }
                break;
            // Any tag without a case, including Commando, Debop and StoreBox, reaches the assert.
            default:
                Assert.Be(false, "[MainPage] Select a unknowed game mode");
                break;
        }
        Xueshader.transform.position = pos1.transform.position;
    }

    /// <summary>
    /// Returns true at the first daily task with server status 2 and false for an empty list.
    /// </summary>
    private bool RefreshTaskRed()
    {
        List<SysDailyTask> tempTasks = FrameWork.Singleton<SystemTaskManager>.Instance.GetDailyTask();
        for (int i = 0; i < tempTasks.Count; i++)
        {
            if (tempTasks[i].serverData.status == 2)
            {
                return true;
            }
        }
        return false;
    }

    //接任务
    public void PopMissionPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
    }

    public void PopSign7PopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage");
    }

    public void StarBoxBtnClicked()
    {
    }


    private void RefreshData()
    {
        _isCampaignLight = false;
    }

    /// <summary>
    /// Picks the reward icon from ad. Example: gem 0 and gold 500 show the coin sprite and "+ 500".
    /// When the "free" switch is off the video button is hidden, otherwise RefreshVideo sets its
    /// cooldown look.
    /// </summary>
    private void RefreshUI()
    {
        if (ad.gem > 0)
        {
            _dimIcon.sprite = dim;
            _Value.text = "+ " + ad.gem;
        }
        else
        {
            _dimIcon.sprite = coin;
            _Value.text = "+ " + ad.gold;
        }
        FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("free", (state) =>
        {
            Debug.Log("GameMainPage-------->"+state);
            bool res = Convert.ToBoolean(state);
            if (!res)
            {
                videoState = false;
                button.SetActive(false);
            }
            else
            {
                RefreshVideo();
            }
        });

        CheckLuckeyIcon();
        CheckEvaluateIcon();
        CheckShareIcon();
        RefreshNextDayGiftBtn();
    }

    private object[] OnRefreshUI(bool hasCallback, object[] options)
    {
        RefreshUI();
        return null;
    }
    private object[] OnRefreshAchievementRed(bool hasCallback, object[] options)
    {
        RefreshLiBaoBtn(2,canPay);
        return null;
    }


    /// <summary>
    /// Called when the ad timer finishes; the label is reset, then the whole UI is refreshed.
    /// </summary>
    private object[] MainADTimeRefreshComplete(bool hasCallBack, params object[] option)
    {
        _VideoTime.text = Localization.Instance.GetText("task4");
        RefreshUI();
        return null;
    }
    ////按钮上的奖杯点击
    public void TempAchieveBtnClick()
    {
        // Unlike PopAchievePopPage, this pops the page even when no row has status 2.
        var tempachieveStates = DataStore.Instance.Query("select * from player_achivement where player_id=?" +
                          " and (status=1 or status=2) order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);

        FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementPopPage", tempachieveStates);
    }

    /// <summary>
    /// Asks CustomAddG to add a fixed 30 diamonds for the current player id; the result callback is
    /// empty.
    /// </summary>
    public void addDiamond()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        data.Add("Money", "30");
        data.Add("MoneyType", "diamond");
        CustomAddG.Instance.CustomAdd(data, date =>
        {
        }, null, null);

    }

    public void Sign7Preview()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage", Sign7Mode.show);
    }


    public void OnEnterWeaponInfoPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponInfoPage");
    }

    public void OnEnterDisCountInfoPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("DisCountWeaponPopPage");
    }

    /// <summary>
    /// _stageSelected is still StageSelect.Default here; its ids are logged and passed on as the
    /// sub level before the weapon display page opens.
    /// </summary>
    public void AttackBtnClicked()
    {
        downBtnTweener.OnRewind(() =>
        {
        });
        int chapterId = _stageSelected.cIndex;
        int levelId = _stageSelected.lIndex;
        LevelType lType = _stageSelected.lType;
        ChapterType cType = _stageSelected.cType;

        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}"
            , chapterId, levelId, lType, cType);

        FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(
            FrameWork.Singleton<StageManager>.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
        FrameWork.Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
        // Builds a fixed chapter 1, stage 1 selection and looks up its StageLevel row.
        StageSelect clickedStage = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        StageLevel level = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id={0} and stage_no={1}", clickedStage.cIndex, clickedStage.lIndex));
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponDisplayPage");
        Xueshader.transform.position = pos1.transform.position;
    }

    public void ShopCoinPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 0);
    }
    public void ShopJewelPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
    }

    /// <summary>
    /// The gift button appears only when payment is allowed and ShowLibaobtn returns true for the
    /// index; the shown callers pass 2.
    /// </summary>
    public void RefreshLiBaoBtn(int index,bool judge)
    {
       

        if (judge)
        {
            Libaobtn.SetActive(ShowLibaobtn(index));
        }
        else
        {
            Libaobtn.SetActive(false);
        }
    }

    public void poplibao(int id)
    {
        // The event closes any open PackagePopPage before the new one opens with id and offset v3;
        // the time for that id is then recorded.
        EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
        FrameWork.Singleton<PageManager>.Instance.PopPage("PackagePopPage", id, v3, false);
        FrameWork.Singleton<PushgitManager>.Instance.SetTime(id);
    }

    /// <summary>
    /// Hides the red dot first, then shows it at the first daily task with server status 2; with no
    /// tasks it stays hidden.
    /// </summary>
    public void DailTaskRedCtrl()
    {
        DailyTaskRed.gameObject.SetActive(false);
        List<SysDailyTask> tempTasks = FrameWork.Singleton<SystemTaskManager>.Instance.GetDailyTask();
        for (int i = 0; i < tempTasks.Count; i++)
        {
            if (tempTasks[i].serverData.status == 2)
            {
                DailyTaskRed.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void PopAtm()
    {
        if (canPay)
        {
            FrameWork.Singleton<ATMManager>.Instance.PopATM();
        }
        else
        {
            FrameWork.Singleton<PageManager>.Instance.PopPage("SettingPage");
        }
    }


    /// <summary>
    /// When videoState is true, this runs a chain of callbacks: the home ad plays, then the ad
    /// row's gold and gem are granted, then the button is marked used and checked again against the
    /// "free" switch. The popup shows the amounts the service returned, not the ad row's values.
    /// </summary>
    public void PlayVideo()
    {
        if (videoState)
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.PlayHomeAdvertise((tag) =>
            {
                int _Gold = ad.gold;
                int _Gem = ad.gem;
                DGAddService.Instance.AddReward(_Gold, _Gem, (awards) =>
                {
                    videoState = false;
                    FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("free", (state) =>
                    {
                        bool result = Convert.ToBoolean(state);
                        if (!result)
                        {
                            videoState = false;
                            button.SetActive(false);
                        }
                        else
                        {
                            RefreshVideo();
                        }
                    });
                    AddMoney _am = awards;
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", 
                        _am.Gold, _am.Gem);
                });
            });
        }
        else
        {
            // While on cooldown only a one-button notice appears, and its button action is empty.
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Outset.Localization.Instance.GetText("download009");
            options.tipMBtn = Outset.Localization.Instance.GetText("Equip014");
            options.actionMBtn = () =>
            {
            };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
        }
    }



    /// <summary>
    /// Spins the current transform to (0, angles, 0) over time, snaps it back to zero, then runs a
    /// zero-to-zero tween for WaiteTime as a pause before moving to the next index. _rotate must
    /// not be empty, and SetId(this) lets DOTween.Kill(this) in Init stop the chain.
    /// </summary>
    public void StartRotate()
    {
        DOTween.To(() => _rotate[rotateIndex].eulerAngles, (temp) =>
         {
             _rotate[rotateIndex].eulerAngles = temp;
         }, new Vector3(0, angles, 0), time).SetId(this)
            .OnComplete(() =>
            {
                _rotate[rotateIndex].eulerAngles = new Vector3(0, 0, 0);
                DOTween.To(() => _rotate[rotateIndex].eulerAngles, (temp) =>
                {
                    _rotate[rotateIndex].eulerAngles = temp;
                }, new Vector3(0, 0, 0), WaiteTime).SetId(this).OnComplete(() =>
                {
                    rotateIndex++;
                    if (rotateIndex == _rotate.Length)
                    {
                        rotateIndex = 0;
                    }
                    StartRotate();
                });
                
            });

        
    }


    /// <summary>
    /// Rounds the seconds to an int and pads each part to two digits. Example: 3725 gives "01: 02:
    /// 05", 65 gives "00:01: 05" and 5 gives "00:00:05"; note the spaces the first two forms put
    /// after the colons.
    /// </summary>
    public static string GetTime(float time)
    {
        System.TimeSpan ts = new System.TimeSpan(0, 0, System.Convert.ToInt32(time));
        string str = string.Empty;


        int h = ts.Hours;

        int m = ts.Minutes;
        int s = ts.Seconds;
        // TimeSpan.Hours leaves out whole days, so 24 is added back to the hours when time exceeds
        // TimeUtil.SecsInADay.
        if (time > TimeUtil.SecsInADay)
        {
            h += 24;
        }
        if (h > 0)
        {

            var tempH = h.ToString().Length == 1 ? "0" + h : h.ToString();
            var tempM = m.ToString().Length == 1 ? "0" + m : m.ToString();
            var tempS = s.ToString().Length == 1 ? "0" + s : s.ToString();
            str = tempH + ": " + tempM + ": " + tempS;
        }
        if (h == 0 && m > 0)
        {
            var tempM = m.ToString().Length == 1 ? "0" + m : ts.Minutes.ToString();
            var tempS = s.ToString().Length == 1 ? "0" + s : ts.Seconds.ToString();
            str = "00:" + tempM + ": " + tempS;
        }
        if (h == 0 && m == 0)
        {
            var tempS = ts.Seconds.ToString().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString();


            str = "00:00:" + tempS;
        }

        return str;
    }

    //按钮显示开关广告的
    public void IsShowFreeVideo()
    {
        // The cooldown limits come from the gold-shortage and diamond-shortage ad rows.
        var goldAd = DAO<Advertising>.GetById((int)AdKind.lack_of_gold);
        var diaAd = DAO<Advertising>.GetById((int)AdKind.lack_of_diamond);
        FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("shop", (state) =>
        {
            bool result = Convert.ToBoolean(state);
            // The free-video label needs the "shop" switch on, canPay set when the callback runs,
            // and CanShowShopAd. Beyond that, either shop ad must have a negative cooldown or one
            // past its row's cd.
            if (result && canPay && FrameWork.Singleton<AdvertisingManager>.Instance.CanShowShopAd())
            {
                if (FrameWork.Singleton<AdvertisingManager>.Instance.shopGoldAdvertiseCD < 0 ||
                    FrameWork.Singleton<AdvertisingManager>.Instance.ShopDiamondAdvertiseCD < 0 ||
                    FrameWork.Singleton<AdvertisingManager>.Instance.shopGoldAdvertiseCD > goldAd.cd ||
                 FrameWork.Singleton<AdvertisingManager>.Instance.ShopDiamondAdvertiseCD > diaAd.cd)
                {

                    _FreeVideoIcon.SetActive(true);
                    StoreText.SetActive(false);
                    FreeStoreText.SetActive(true);
                }
                else
                {
                    _FreeVideoIcon.SetActive(false);

                    StoreText.SetActive(true);
                    FreeStoreText.SetActive(false);
                }
            }
            else
            {               
                _FreeVideoIcon.SetActive(false);
                StoreText.SetActive(true);
                FreeStoreText.SetActive(false);
            }
        });

    }

    /// <summary>
    /// Returns true when the player does not own the highest-fire weapon left after filtering the
    /// type_desc 0 weapons. For ID 5, a saved "pt.id==5" key returns false at once.
    /// </summary>
    public bool ShowLibaobtn(int ID)
    {
      
        if (ID == 5)
        {
            if (PlayerPrefs.HasKey("pt.id==5"))
            {
                return false;
            }
        }

        int id = ID;
        promotion pt = DAO<promotion>.GetById(id);

        int aid = 0;

        List<WeaponInfo> pData = new List<WeaponInfo>();

        pData = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));
        List<PurchaseItem> purchasep = new List<PurchaseItem>();
        purchasep = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");

        purchasep.RemoveAll(p => p.shop_type != (int)PackageType.Arms);
        // Cuts the weapon list down to the number of Arms purchase items, keeping the leading
        // entries.
        pData.RemoveRange(purchasep.Count, pData.Count - purchasep.Count);

        if (pt.weapon == 1)
        {
            int newID = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
            pData.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type==1);
            // Keeps items whose id % 10000 / 1000 equals the newest unlocked chapter. For example,
            // 102522 gives 2522, then 2.
            pData.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != newID);
            pData.RemoveAll(p => p.s_type == 3);
            pData.RemoveAll(p => p.id == 102522);
            pData.RemoveAll(p => p.id == 103024);
            pData.RemoveAll(p => p.id == 104024);
            pData.RemoveAll(p => p.id == 103522);
            pData.RemoveAll(p => p.id == 104024);
            pData.RemoveAll(p => p.id == 102322);

        }
        else if (pt.weapon == 2)
        {
            // Removes weapons whose purchase is not locked and whose unlock type is not NoType.
            pData.RemoveAll(p => !FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock && 
            !(FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType == UnLockType.NoType));

            pData.RemoveAll(p => p.id == 102322);
            pData.RemoveAll(p => p.id == 103024);
            pData.RemoveAll(p => p.id == 104024);
        }

        // Bubble sort by fire, ascending, so the last element has the largest fire.
        for (int j = 0;j<pData.Count;j++)
        {
            for(int i = 0;i<pData.Count-j-1;i++)
            {
                if (pData[i].fire >= pData[i + 1].fire)
                {
                    WeaponInfo temp = pData[i+1];
                    pData[i + 1] = pData[i];
                    pData[i] = temp;
                }
            }
        }              

        // An empty list gives aid 0, and GetWeaponData decides the result for it.
        if (pData.Count != 0)
        {
            aid = pData[pData.Count - 1].id;
        }
        else
        {
            aid = 0;
        }





        WeaponData weapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(aid);
        if (weapon != null)
        {
            return false;
        }
        return true;
    }

    //购买圣诞
    public void BuyShengDan()
    {
        // With the "pay_estimate" switch off, only a notice is shown. Otherwise promotion 9 is
        // bought through the billing SDK, and on success its diamonds, gold and a fixed weapon id
        // are sent to PromotionService.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge =>
        {
            if (!judge)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;

                options.title = string.Empty;
                options.content = Outset.Localization.Instance.GetText("Equip039");
                options.tipMBtn = Outset.Localization.Instance.GetText("Equip014");
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
            }
            else
            {
                promotion pt = DAO<promotion>.GetById(9);
                SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(pt.google_play, () =>
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    data.Add("diamond", pt.diamond.ToString());
                    data.Add("gold", pt.gold.ToString());
                    data.Add("weapon", 103024.ToString());
                    PromotionService.Instance.PromotionPurchase(data, date =>
                    {
                        // After the server confirms, the wait view is hidden, the holiday panel
                        // closes, the weapon and red-dot refresh events fire, and the reward popup
                        // shows.
                        FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                        WeaponData wd = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(103024);
                        jierilibao.SetActive(false);

                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");

                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", 
                            true, pt.diamond, pt.gold, 103024);

                        EventDispatcher.SendEvent("OnRefreshAchievementRed");
                    }, null, null);

                });

                // The gift click is logged as soon as the purchase starts, not after it succeeds.
                SDK.SniperSDKMgr.GetInstance().UmengManager.GiftClick(pt.name);

            }
        }, "pay_estimate");
    }

    /// <summary>
    /// Simplified Chinese uses CNY and initialprice with "¥". The other listed languages use USD
    /// and Initial with "$". Any other language only appends Initial to the existing YuanJia text.
    /// </summary>
    public void ReFashShengDanInfo()
    {
        promotion pt = DAO<promotion>.GetById(9);
        var ch = Localization.Instance._curl;
        float price = 0;
        float originalPrice = 0;
        float currentPrice = 0;
        switch (ch)
        {

            case CurlanguageS.ch_s:
                var cny = pt.CNY.ToString();
                Xianjia.text = "¥";
                var initial = pt.initialprice.ToString();
                YuanJia.text = "¥";
                price = pt.CNY;
                YuanJia.text += pt.initialprice;
                Xianjia.text += pt.CNY;

                originalPrice = pt.initialprice;
                currentPrice = pt.CNY;
                break;

            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                var usd = pt.CNY.ToString();
                Xianjia.text = "$";
                var balance = pt.initialprice.ToString();
                YuanJia.text = "$";
                price = pt.USD;
                YuanJia.text += pt.Initial;
                Xianjia.text += pt.USD;

                originalPrice = pt.Initial;
                currentPrice = pt.USD;
                break;
            default:
                YuanJia.text += pt.Initial;
                break;
        }
        // The discount shown is 100 minus the current/original ratio in percent. Example: original
        // 8 and current 4 give a ratio of 0.5 and "50%".
        if (pt.discount > 0)
        {
            float _temp = currentPrice / originalPrice;
            int _num = (100 - (int)(_temp * 100));
            ZheKou.text = string.Format(Outset.Localization.Instance.GetText("Equip024"), _num + "%");
        }

    }

    /// <summary>
    /// A confirm popup comes first; on confirm, the cloud load starts and the wait view is set to
    /// hide after HideWaitViewDelay(30). The cancel action is empty.
    /// </summary>
    private void LoadData()
    {
        FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() =>
        {
            CloudSaveService.Instance.LoadDate();
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30);
        },
        () =>
        {
        },
        "warn001", "set020", "energy4", "Equip014");
    }


    /// <summary>
    /// Does nothing when offline, not logged in to the SDK, or when auto-save is on. Otherwise it
    /// asks load or save, and each choice leads to its own confirm popup.
    /// </summary>
    public void SyncData()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable || !SDK.SniperSDKMgr.GetInstance().IsLogin
            || CloudSaveService.Instance._IsAutoSave)
        {

        }
        else
        {
            FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() =>
            {
                LoadData();
            },
            () =>
            {
                SaveData();
            },
            "warn001", "set019", "set021", "set018");
        }
    }

    /// <summary>
    /// Mirrors LoadData, but the confirm action starts a manual cloud save.
    /// </summary>
    private void SaveData()
    {
        FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() =>
        {
            CloudSaveService.Instance.ManualSaveDate();
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30);
        },
        () =>
        {

        },
        "warn001", "set022", "energy4", "Equip014");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log(string.Empty);
    }

    public void PopLuckeyTurntablePopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("LuckeyTurntablePopPage");
    }

    public void PopEvaluatePopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("EvaluatePopPage");
    }

    public GameObject evaluate;
    public GameObject luckeyTurntable;
    public GameObject share;
    private Tweener ciriGift;
    public AnimationCurve ciriGiftCurve;
    /// <summary>
    /// Shows the evaluate icon only when the "showMarket" switch is on and no "finishEvaluate" key
    /// is saved.
    /// </summary>
    public void CheckEvaluateIcon()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge =>
        {
            Debug.Log("SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch");
            if (judge)
            {
                Debug.Log("main:CheckEvaluateIcon--------->"+PlayerPrefs.HasKey("finishEvaluate"));
                evaluate.SetActive(!PlayerPrefs.HasKey("finishEvaluate"));
            }
            else
            {
                evaluate.SetActive(false);
            }
        }, "showMarket");
    }

    public void CheckLuckeyIcon()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge =>
        {
            luckeyTurntable.SetActive(judge);
        }, "littlegame");
    }

    public void CheckShareIcon()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge =>
        {
            share.SetActive(judge);
        }, "share");
    }

    public void Share()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Share();
    }

    /// <summary>
    /// Runs every frame while HomeCD is non-negative, so the cooldown label keeps counting.
    /// </summary>
    public void Update()
    {
        if (FrameWork.Singleton<AdvertisingManager>.Instance.HomeCD >= 0)
        {
            RefreshVideo();
        }
    }

    /// <summary>
    /// Splits the seconds into whole hours; the remainder divided by 60 goes in the middle field
    /// and the remainder of that in the last field. Zero or negative time gives "00:00:00"; 3725
    /// gives "01:02:05".
    /// </summary>
    private string GetRefreshTime(double time)
    {
        int hour = 0;
        int quarter = 0;
        int minute = 0;
        if (time > 0)
        {         
            hour = (int)(time / TimeUtil.SecsInHour);
            int _last = (int)(time % TimeUtil.SecsInHour);
            quarter = _last / 60;
            minute = _last % 60;
        }

        string timetemp = string.Format("{0}:{1}:{2}", hour.ToString("D2"), quarter.ToString("D2"), minute.ToString("D2"));
        return timetemp;

    }

    /// <summary>
    /// option must hold an int id, an int current value and an UpdateTime. Only the NextDayGift
    /// timer is handled: at 0 it moves the gift to state 1 unless it is already 2, and the limit
    /// label always shows the converted time.
    /// </summary>
    private object[] LibaoTimeRefresh(bool hasCallBack, params object[] option)
    {
        int time_id = (int)option[0];
        int time_cur = (int)option[1];
        UpdateTime up = (UpdateTime)option[2];
        if (up.TimeID == Constant.NextDayGift)
        {
            if (time_cur == 0)
            {
                if ((!PlayerPrefs.HasKey("nextDayGift")) || PlayerPrefs.GetInt("nextDayGift") != 2)
                {
                    PlayerPrefs.SetInt("nextDayGift", 1);
                }
            }
            LimitText.text = StaticVoidCtrl.ConvertTime(time_cur);
        }
        return null;
    }

    /// <summary>
    /// PlayerPrefs "nextDayGift" drives three looks: missing or 0 gives a dimmed, tinted icon with
    /// the wobble paused; 1 gives a normal, wobbling icon with the timer hidden; any other value
    /// hides the icon.
    /// </summary>
    public void RefreshNextDayGiftBtn()
    {
        //incToDayFirst: show dark gift
        //waitGet: show gift
        //haveGet:disable object

        if (!PlayerPrefs.HasKey("nextDayGift") || PlayerPrefs.GetInt("nextDayGift") == 0)
        {
            nextDayGift.SetActive(true);
            nextDayGift.GetComponent<Image>().material = material;
            nextDayGift.GetComponent<Image>().color = nextDayGiftColor;
            if (ciriGift == null)
            {
                // The punch tween is built once and reused. It loops forever, is never
                // auto-killed, and SetUpdate(true) lets it ignore Time.timeScale.
                ciriGift = nextDayGift.transform.DOPunchRotation(new Vector3(0, 0, 15), 1.5f, 10, 1f).SetUpdate(true)
                            .SetAutoKill(false).SetEase(ciriGiftCurve).SetLoops(-1);
            }

            ciriGift.Pause();
        }
        else if (PlayerPrefs.GetInt("nextDayGift") == 1)
        {
            nextDayGift.SetActive(true);
            nextDayGift.GetComponent<Image>().material = null;
            nextDayGift.GetComponent<Image>().color = Color.white;
            if (ciriGift == null)
            {
                ciriGift = nextDayGift.transform.DOPunchRotation(new Vector3(0, 0, 15), 1.5f, 10, 1f).SetUpdate(true)
                            .SetAutoKill(false).SetEase(ciriGiftCurve).SetLoops(-1);
            }

            ciriGift.PlayForward();
            LimitText.gameObject.SetActive(false);
        }
        else
        {
            nextDayGift.SetActive(false);
        }
    }

    /// <summary>
    /// Opens package 16 only in state 1, the state that LibaoTimeRefresh sets when the timer
    /// reaches zero.
    /// </summary>
    public void PopNextDayGift()
    {
        if ((PlayerPrefs.HasKey("nextDayGift") && PlayerPrefs.GetInt("nextDayGift") == 1))
        {
            FrameWork.Singleton<PageManager>.Instance.PopPage("PackagePopPage", 16);
        }
    }

    /// <summary>
    /// Grants a fixed 10000 gold and 10000 gems through DGAddService and shows the amounts
    /// returned.
    /// </summary>
    public void AddMoney()
    {
        DGAddService.Instance.AddReward(10000, 10000, awards =>
        {
            FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage",
                awards.Gold, awards.Gem);
        });
    }


}
