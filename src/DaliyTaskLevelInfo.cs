/*
 * Shows the current chapter's target-range stage and starts it. RefreshUI reads that stage from
 * StageManager, fills the title, description, energy cost and gold reward, and disables Start
 * while the target-range time state is Update. Register wires Start to AttackBtnClicked, which
 * checks energy, may report a start time for energy recovery, and then calls EnterBattle.
 * EnterBattle pauses downloads and sends the stage start request. On success it records the time,
 * fades the black mask and loads the stage scene; on either failure callback it resumes downloads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using System;
using DG.Tweening;
using FrameWork.HotUpdate;
using FrameWork.Commercialization;

public class DaliyTaskLevelInfo : WidgetBase
{
    public Label TitleText;
    public Text EticPower;
    public Label TaskDesText;
    public Text Award;

    public Button StartButton;

    StageLevel DaliyTextInfo;
    Stage Slid;

    public Button DownLoad;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;

    public Button GoPart;
    public Text LeveupPartNum;
    public override void Init(params object[] options)
    {
        ReafashPart();
        RefreshUI();
    }

    public void ShowUI()
    {

        RefreshUI();
    }

    public void Register()
    {
        StartButton.onClick.AddListener(() => AttackBtnClicked());
        DownLoad.onClick.AddListener(() => DownLoadLevel());
    }

    public void RefreshUI()
    {
        DaliyTextInfo = StageManager.Instance.GetAllTargetRangeListNum(StageManager.Instance.CurrentChapter.ChapterID);
        Slid = DAO<Stage>.GetById(DaliyTextInfo.id);
        TitleText.Text = Localization.Instance.GetText(Slid.name);
        TaskDesText.Text = Localization.Instance.GetText(Slid.desc);
        EticPower.text = DaliyTextInfo.ep.ToString();
        // The reward shown is the gold_base of the chapter's last unlocked Normal stage level, not
        // of the target-range stage.
        Award.text = DAO<StageLevel>.GetById(StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.CurrentChapter.ChapterID, ChapterType.Normal).id).gold_base.ToString();

        if (StageManager.Instance.GetTargetRangeTimeState() == TimeState.Update)
            StartButton.interactable = false;
        else
            StartButton.interactable = true;
    }

    void DownLoadLevel()
    {
    }

    public void ReafashPart()
    {
       
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp > 0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            GoPart.gameObject.SetActive(false);
        }
        var wpid = WeaponPartUpgradeManager.Instance.GetLeveupWeaponId();
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() =>
        {
            PageManager.Instance.GoPage("Weaponpartinfopage", wpid, null);
        });
    }

    public void AttackBtnClicked()
    {

        // Entry needs at least one energy point, or IsMaxEp; otherwise the NoHaveEp prompt runs
        // when IsMaxEp is false.
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep > 0||PushgitManager.Instance.IsMaxEp)
        {
            SectionManager.Instance.SetSubLevelId(DaliyTextInfo.id);
            PVEGameManager.Instance.ClearGlobalBuff();
            // With full energy and IsGetNetTime set, this fetches server time and reports it as a
            // type 301 module state with Int_1. It then sets willtime to now plus recovery time
            // times the VIP energyPromote; recovery 300 and promote 0.8 give tf + 240.
            if (UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp() && UserRoleManager.Instance.IsGetNetTime)
            {
                NetTimeService.Instance.GetNetTime((time) =>
                {
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                    var t = DateTime.Parse(time);
                    // Seconds since 1970-01-01 as a double, so the value sent can carry a
                    // fraction.
                    var tf = (t - dt).TotalSeconds;

                    Dictionary<string, string> paras = new Dictionary<string, string>();
                    paras.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    paras.Add("type", "301");
                    paras.Add("Int_1", tf.ToString());
                    paras.Add("Int_2", "0");
                    paras.Add("Int_3", "0");
                    paras.Add("Int_4", "0");
                    paras.Add("Int_5", "0");
                    paras.Add("Int_6", "0");
                    module_state.Instance.UpdateModule_State(paras, (date) =>
                    {

                    });

                    UserRoleManager.Instance.currnettime = tf;
                    UserRoleManager.Instance.willtime = tf + (int)(StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * VipController.Instance.currentCard.energyPromote);
                    UserRoleManager.Instance.IsStartEpTime = true;

                }, null);
            }
            // Runs at once without waiting for the net-time callback, which may finish after the
            // battle start has begun.
            EnterBattle();
        }
        else
        {
            if (!PushgitManager.Instance.IsMaxEp)
            {
                PushgitManager.Instance.NoHaveEp();
                return;
            }

        }
    }

    public void EnterBattle()
    {
        // Downloads stay paused on success; only the two failure callbacks resume them.
        DownloadMgr.Instance.PauseAllDownload();
        SectionManager.Instance.SetSubLevelId(DaliyTextInfo.id);
        // The game mode is set before the request, so the loaded scene sees TargetRange.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.TargetRange;
        int stageId = SectionManager.Instance.CurLevelId;

        Dictionary<string, string> paras = new Dictionary<string, string>();
        paras.Add("id", stageId.ToString() + "");
        var info = UserRoleManager.Instance.userRoleInfo;
        paras.Add("pid", info.srvData.id.ToString());

        int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;          //调用日志体力
        TargetRangeStartService.Instance.stageStart(paras, (data) =>
        {
            // Runs only after the server accepts the start: it records the target-range time and
            // logs the day entry.
            StageManager.Instance.SetTargetRangeTime();
            SDK.SniperSDKMgr.GetInstance().UmengManager.StageEnterDay(stageId);
            int _ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;

            //采用动画跳转战斗界面
            PageManager.Instance.blackMask.transform.SetAsLastSibling();
            // The mask is moved to the last sibling so it draws over the page, and its alpha
            // tweens to 1 over one second. If the stage level lookup gives null, no scene loads
            // and the mask stays up.
            PageManager.Instance.blackMask.gameObject.SetActive(true);
            Color _curcolor = PageManager.Instance.blackMask.color;
            _curcolor.a = 1;
            PageManager.Instance.blackMask.DOColor(_curcolor, 1f).OnComplete(() =>
            {

                UIAudioManager.Instance.StopBgMusic();
                var sl = DAO<StageLevel>.GetById(stageId);
                if (sl != null)
                    PageManager.Instance.GoScene(sl.scene_name);
            });
        },
        (code) =>
        {
            DownloadMgr.Instance.ResumeAllDownload();
        },
        (code) =>
        {
            DownloadMgr.Instance.ResumeAllDownload();
        });
    }
}
