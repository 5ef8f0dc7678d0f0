/*
 * Shows the chosen stage of the current chapter (energy cost, name, description, reward, fire
 * requirement and stage number), lets the player step between stages and starts a battle. Init and
 * ShowUI pick the last unlocked stage level of the chapter and keep its stage_no in LimitNum.
 * RefreshUI then fills every label from sl and its Stage row, and the arrow callbacks replace sl
 * and refresh again. Battle entry goes from EnterBattlePushGift or the EnterBatter event, through
 * AttackBtnClicked's energy check, to EnterBattle, which asks the server to start the stage and
 * only then fades out and loads the scene.
 */
using System.Collections.Generic;
using FrameWork;
using FrameWork.Commercialization;
using FrameWork.HotUpdate;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using DG.Tweening;

public class LevelInfoWidget : WidgetBase
{
    #region  属性UI
    public Label TitleText;
    public Text EticPower;//消耗体力,TXT
    public Label TaskDesText;
    public Text Award;
    public Text CurrentLevel;//关卡编号 TXT
    public Text MaxLevel;//最大关卡编号 txt
    public Text LevelPower;//火力不足
    private int CurrentLevelNum;//记录当前关卡的编号
    private int MaxLevelNum;//当前地图关卡的最大编号
    /// <summary>
    /// Stage number of the last unlocked stage; RefreshUI hides the right arrow from this number
    /// on, so stepping forward stops there.
    /// </summary>
    private int LimitNum;//当前关卡limit


    public StageLevel sl;
    Stage slid;

    public Button LeftArrowBtn;//End
    public Button RightArrowBtn;//Next
    public Button StartButton;
    public Image PowerIcon;
    public Button GoPart;
    public Text LeveupPartNum;
    WeaponData info;
    public List<Sprite> LockBgList;
    public  Image LockBg;
    #endregion


    #region 初始化

    public override void Init(params object[] options)
    {
        sl = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.CurrentChapter.ChapterID,
          ChapterType.Normal);
        LimitNum = sl.stage_no;
        slid = DAO<Stage>.GetById(sl.id);
        RefreshUI(sl);
    }
    private void Awake()//监听事件
    {
        // Registered in Awake and removed in OnDestroy, so the EnterBatter handler stays live
        // while the widget is hidden.
        AttachEvent();

    }
    private void OnDestroy()
    {
        DetachEvent();
    }
    public void ShowUI()
    {
        sl = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.CurrentChapter.ChapterID,
        ChapterType.Normal);
        LimitNum = sl.stage_no;
        RefreshUI(sl);
    }


    #endregion

    #region 按钮回调
    /// <summary>
    /// 注册按钮
    /// </summary>
    public void Register()
    {
        LeftArrowBtn.onClick.AddListener(LeftArrow);
        RightArrowBtn.onClick.AddListener(RightArrow);

    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI(StageLevel sl)
    {
        info = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        EticPower.text = sl.ep.ToString();
        slid = DAO<Stage>.GetById(sl.id);
        TitleText.Text = Localization.Instance.GetText(slid.name);
        TaskDesText.Text = Localization.Instance.GetText(slid.desc);
        Award.text = StageManager.Instance.StageShowReward(sl.id).ToString();
        MaxLevelNum = StageManager.Instance.GetMaxStageNumOfChapter(StageManager.Instance.CurrentChapter.ChapterID);
        MaxLevel.text = MaxLevelNum.ToString();
        CurrentLevelNum = sl.stage_no;
        CurrentLevel.text = CurrentLevelNum.ToString();
        // E.g. a primary power of 800 against sl.fire 1000 turns the requirement red and shows the
        // warning icon; 1000 or more turns it green and hides the icon.
        if (info.power.Value < sl.fire)
        {
            LevelPower.color = UnityEngine.Color.red;
            PowerIcon.gameObject.SetActive(true);
        }
        else
        {
            LevelPower.color = UnityEngine.Color.green;
            PowerIcon.gameObject.SetActive(false);

        }
        LevelPower.text = sl.fire.ToString();

        //关卡箭头
        if (sl.stage_no >= LimitNum)
        {
            // The arrows stay between stage 1 and LimitNum: the right one hides at or beyond
            // LimitNum, the left one hides at stage 1.
            RightArrowBtn.gameObject.SetActive(false);
        }
        else
        {
            RightArrowBtn.gameObject.SetActive(true);
        }
        if (sl.stage_no == 1)
        {
            LeftArrowBtn.gameObject.SetActive(false);
        }
        else
        {
            LeftArrowBtn.gameObject.SetActive(true);
        }
        // The background sprite set after this is looked up by name, e.g. chapter 3 needs
        // UI_xuanguanBG3; with no match, Find returns null and the image is left with no sprite.
        ReafashPart();
        //地图底图
        LockBg.sprite = LockBgList.Find(p => p.name == "UI_xuanguanBG" + StageManager.Instance.CurrentChapter.ChapterID.ToString());


    }

    #endregion

    #region 方法
    /// <summary>
    /// 监听事件
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, new EventDispatcher.OnEvent(EnterBatter));
    }
    /// <summary>
    /// 注销事件
    /// </summary>
    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, new EventDispatcher.OnEvent(EnterBatter));
    }

    #endregion

    #region 按钮回调

    /// <summary>
    /// 关卡编号이전
    /// </summary>
    void LeftArrow()
    {
        CurrentLevelNum -= 1;
        if (CurrentLevelNum <= 1)
        {
            CurrentLevelNum = 1;
        }
        CurrentLevel.text = CurrentLevelNum.ToString();
        // Steps by table id, not by stage_no: the row with id sl.id - 1 becomes sl, and RefreshUI
        // then overwrites CurrentLevelNum and its text from that row's stage_no.
        int Stagelevelid = sl.id-1;
        sl = DAO<StageLevel>.GetById(Stagelevelid);
        RefreshUI(sl);

    }
    /// <summary>
    /// 关卡编号次
    /// </summary>
    void RightArrow()
    {

        CurrentLevelNum += 1;
        if (CurrentLevelNum >= MaxLevelNum)
        {
            CurrentLevelNum = MaxLevelNum;
        }
        CurrentLevel.text =CurrentLevelNum.ToString();
        // Forward step by id sl.id + 1; the clamp above only affects the text until RefreshUI
        // rewrites it.
        int Stagelevelid = sl.id + 1;
        sl = DAO<StageLevel>.GetById(Stagelevelid);
        RefreshUI(sl);
    }

    public void ReafashPart()
    {
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp>0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            GoPart.gameObject.SetActive(false);

        }
        int id = WeaponPartUpgradeManager.Instance.GetLeveupWeaponId();
        // Clearing first keeps a single click handler across refreshes; the weapon id is captured
        // now and passed to Weaponpartinfopage.
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(()=> { PageManager.Instance.GoPage("Weaponpartinfopage", id,null); });

    }
    /// <summary>
    /// Handler for the SurvivalModePage_EnterBatter event. When options[0] is given, it replaces
    /// the global game mode. SinglePVE goes through AttackBtnClicked's energy check, and other
    /// modes call EnterBattle directly.
    /// </summary>
    public object[] EnterBatter(bool hasCallback, params object[] options)
    {
        if (options.Length > 0)
        {
            GlobalMiscData.Instance._gameMode = (GlobalMiscData.GameMode)options[0];
        }
        
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {

            AttackBtnClicked();
          
        }
        else
        {
            EnterBattle();
        }
        return null;
    }

    /// <summary>
    /// 激活礼包后进入战斗
    /// </summary>
    public void EnterBattlePushGift()
    {
        // Short on fire: the shortfall is divided by the StaticValue with id 2 and truncated, so
        // 350 over 100 gives 3, and the result goes to PushgitManager.EnterBattle. If that returns
        // true nothing more happens; otherwise PowerNotEnoughPopPage opens with the stage and its
        // required fire.
        if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire()
        < sl.fire)
        {
            int code = (int)((int)(sl.fire - UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire()) / Outset.DAO<StaticValue>.GetById(2).value);
            if (PushgitManager.Instance.EnterBattle(code))
            {
                return;
            }
            //火力附送
            PageManager.Instance.PopPage(typeof(PowerNotEnoughPopPage).Name, GlobalMiscData.GameMode.SinglePVE, sl.chapter_id, sl,sl.fire,true);
        }
        else
        {
            AttackBtnClicked();
        }
    }
    /// <summary>
    /// 进入战斗
    /// </summary>
    public void AttackBtnClicked()
    {
        
        //检测体力
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep > 0 || PushgitManager.Instance.IsMaxEp)
        {
            // Reached when energy is above zero or IsMaxEp is set; EnterBattle reads the id stored
            // here back as CurLevelId.
            SectionManager.Instance.SetSubLevelId(sl.id);
            PVEGameManager.Instance.ClearGlobalBuff();
            // At maximum energy, with network time available, this spend starts the recovery
            // timer; GetNetTime is asynchronous and EnterBattle below does not wait for it.
            if (UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp() && UserRoleManager.Instance.IsGetNetTime)//进入战斗扣除体力的时候体力为满体力
            {
                NetTimeService.Instance.GetNetTime(time =>
                {
                    System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    // Unix-epoch seconds of the server time, sent as Int_1 and stored as the timer
                    // start.
                    double keyTs = (System.DateTime.Parse(time) - startTime).TotalSeconds;
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    param.Add("type", "301");
                    param.Add("Int_1", keyTs.ToString());
                    param.Add("Int_2", "0");
                    param.Add("Int_3", "0");
                    param.Add("Int_4", "0");
                    param.Add("Int_5", "0");
                    param.Add("Int_6", "0");
                    module_state.Instance.UpdateModule_State(param, date =>
                    {
                    }, null, null);

                    //冗余玩家体力时间
                    UserRoleManager.Instance.currnettime = keyTs;
                    // Timer end: the recovery interval is scaled by the VIP card's energyPromote
                    // and truncated, e.g. 300 × 0.8 = 240, so willtime = keyTs + 240 seconds.
                    UserRoleManager.Instance.willtime = keyTs + (int)(StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)*VipController.Instance.currentCard.energyPromote);
                    UserRoleManager.Instance.IsStartEpTime = true;
                }, null);
            }

            EnterBattle();
        }
        else
        {
            if (!PushgitManager.Instance.IsMaxEp)
            {
  
                PushgitManager.Instance.NoHaveEp();
            }
        }
       
    }

    public void EnterBattle()
    {
        // Downloads pause before the start request; only the two failure callbacks resume them.
        DownloadMgr.Instance.PauseAllDownload();
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        // On the direct EnterBatter path this is whatever SetSubLevelId stored last.
        int stageId = SectionManager.Instance.CurLevelId;
        Dictionary<string, string> param = new Dictionary<string, string>()
        {
            {"id", stageId + string.Empty},
            {"pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString()}
        };
        UserRoleInfo roleinfo = UserRoleManager.Instance.userRoleInfo;
        int epNum = UserRoleManager.Instance.userRoleInfo.srvData.ep;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            param.Add("mode","0");
            // The scene changes only after the server confirms the start; failure callbacks resume
            // the downloads, leaving the player on this page.
            StageStartService.Instance.stageStart(param, data =>
            {
                //刷新本次开始关卡的次数
                PushgitManager.Instance.winTime = 0;
                //计数统计
                SniperSDKMgr.GetInstance().UmengManager.StageEnter(stageId);
                int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;
                
                // Once the server accepts, the black mask is raised above its siblings and faded
                // to full alpha over one second. Only then is the music stopped and the stage's
                // scene_name loaded, and nothing loads if the stage level row is missing.
                PageManager.Instance.blackMask.transform.SetAsLastSibling();
                PageManager.Instance.blackMask.gameObject.SetActive(true);
                var endValue = PageManager.Instance.blackMask.color;
                endValue.a = 1;
                PageManager.Instance.blackMask.DOColor(endValue, 1f).OnComplete(()=> {
                    UIAudioManager.Instance.StopBgMusic();
                    Outset.StageLevel stageLevel = DAO<StageLevel>.GetById(stageId);
                    if (stageLevel != null)
                    {
                        PageManager.Instance.GoScene(stageLevel.scene_name);
                    }
                }); 
            }, (code) =>
            {
                DownloadMgr.Instance.ResumeAllDownload();
            }, (code) =>
            {
                DownloadMgr.Instance.ResumeAllDownload();
            });
        }

    }
    #endregion
}
