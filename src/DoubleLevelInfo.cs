/*
 * Panel for the multiple-hit stage of the current chapter. RefreshUI reads the primary weapon and
 * the stage object, then fills the energy cost, title, description, award and required fire.
 * ReafashPart shows a part-upgrade shortcut with its count and wires it to Weaponpartinfopage.
 * AttackBtnClicked runs through a chain of checks before battle: weapon type, weapon power against
 * stage fire, then energy. When all pass it sets the level id, clears buffs, may start the energy
 * timer and calls EnterBattle. RefreshUI must run before AttackBtnClicked, which reads info and
 * _multipleStage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class DoubleLevelInfo : WidgetBase
{
    public Label TitleText; //关卡标题

    public Text EticPower; //体力消耗

    public Label TaskDesText; //任务描述

    public Text Award; //奖励第一积分

    public GameObject Gantanhao; //感叹号

    public Button LeftArrow;

    public Button RightArrow;

    public Button StartButton;

    public Text Fire; //引导火力

    public Button GoPart;

    public Text LevelupPartNum;

    private PlayerModuleStatus ps;
    private Outset.StageLevel _multipleStage;
    private WeaponData info;

    public int StageID;

    public override void Init(params object[] options)
    {
        RefreshUI();
        ReafashPart();
    }

    public void ShowUI()
    {
        RefreshUI();
    }

    public void Register()
    {
    }

    public void RefreshUI()
    {
       
        info =
            FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);

        // Despite the variable name, the value is the current chapter's ChapterID, and it selects
        // the stage object.
        int stageID = FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID;
        _multipleStage = FrameWork.Singleton<StageManager>.Instance.GetMultipStageWinnedStageObj(stageID);
        // The Stage record is looked up with the StageLevel's id to get localized name and
        // description keys.
        Outset.Stage tempStage = Outset.DAO<Outset.Stage>.GetById(_multipleStage.id);
        EticPower.text = _multipleStage.ep.ToString();
        TitleText.Text = Outset.Localization.Instance.GetText(tempStage.name);
        TaskDesText.Text = Outset.Localization.Instance.GetText(tempStage.desc);
        ps = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int) UserRoleModule.Gate);
        Award.text = FrameWork.Singleton<StageManager>.Instance.MultipleModeShowRward(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID).ToString();
        Fire.text = _multipleStage.fire.ToString();
           // The colour compares stage fire with the role's fire, while AttackBtnClicked gates on
           // the primary weapon's power.
           if (_multipleStage.fire <= FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRoleFire())
        {
 
            Fire.color = Color.green;
            Gantanhao.SetActive(false);
        }
        else
        {

            Fire.color = Color.red;
            Gantanhao.SetActive(true);
        }

    }

    public void ReafashPart()
    {
        // IsHaveLevelUp is treated as a count: above zero it is shown and the shortcut appears.
        if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp > 0)
        {
            GoPart.gameObject.SetActive(true);
            LevelupPartNum.text = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            GoPart.gameObject.SetActive(false);
        }

        // The weapon id is captured at refresh time, so the listener opens the page for that id
        // even if it changes later.
        int id =
            FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.GetLeveupWeaponId();
        // Clearing first keeps repeated calls from stacking several navigation handlers on one
        // button.
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() =>
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage", new object[] {id, null});
        });
    }

    public void AttackBtnClicked()
    {
        // The weapon is fetched again here; any type other than 5 gets a popup that opens
        // WeaponSystemPage on the Shotgun tab.
        if (FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary).type != 5)
        {
            SimplePopPage.Options opt = new SimplePopPage.Options()
            {
                style = SimplePopPage.Style.OneBtn,
                content = Outset.Localization.Instance.GetText("mp35"),
                tipMBtn = Outset.Localization.Instance.GetText("Equip008"),
                actionMBtn = () =>
                {
                    FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage",
                        new object[] { WeaponType.Shotgun, 0 });
                }
            };
                      FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(opt);
        }
        else if (info.power.Value < _multipleStage.fire)
        {
            // The popup receives the mode, chapter id, stage object, required fire and false, in
            // that order.
            FrameWork.Singleton<PageManager>.Instance.PopPage("PowerNotEnoughPopPage", new object[]
            {
                GlobalMiscData.GameMode.MultipleHit, _multipleStage.chapter_id,_multipleStage, _multipleStage.fire,false
            });
        }
        else if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep > 0 || FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
        {

            // IsNeedAssist selects the externally set StageID instead of the stage object's id.
            if (IsNeedAssist)
            {
              
                FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(StageID);

            }
            else
            {
                FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(_multipleStage.id);

            }
            FrameWork.Singleton<PVEGameManager>.Instance.ClearGlobalBuff();

            // Only when energy is exactly at its maximum and IsGetNetTime holds does this start
            // the recovery timer from network time.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && FrameWork.Singleton<UserRoleManager>.Instance.IsGetNetTime)
            {
                NetTimeService.Instance.GetNetTime((time) =>
                {
                    System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    // The time is converted to seconds since 1970-01-01 00:00:00; DateTime.Parse
                    // uses the current culture to read the string.
                    double timeStamp = ((System.DateTime.Parse(time) - startTime).TotalSeconds);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    // The module-state update sends pid, type "301", Int_1 as the timestamp and
                    // zeros for Int_2 through Int_6.
                    param.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    param.Add("type", "301");
                    param.Add("Int_1", timeStamp.ToString());
                    param.Add("Int_2", "0");
                    param.Add("Int_3", "0");
                    param.Add("Int_4", "0");
                    param.Add("Int_5", "0");
                    param.Add("Int_6", "0");

                    module_state.Instance.UpdateModule_State(
                        param,
                        (date) =>
                        {
                        },
                        null, null);
                    FrameWork.Singleton<UserRoleManager>.Instance.currnettime = timeStamp;
                    // The next recovery time is timestamp plus the recovery time scaled by the VIP
                    // card's energyPromote, truncated by the int cast; for example, 301 × 0.5 =
                    // 150.5 adds 150.
                    FrameWork.Singleton<UserRoleManager>.Instance.willtime = timeStamp +
                                  (int)(FrameWork.Singleton<StaticValueManager>.Instance
                                            .GetStaticValue(StaticType.EnergyRecoveryTime) *
                                        FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard.energyPromote);


                    FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
                }, null);
            }
            // EnterBattle runs immediately, without waiting for the network-time callback above.
            EnterBattle();

            return;
        }
        else
        {
            // With no energy, NoHaveEp is called only when IsMaxEp is false.
            if (!FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
            {
                FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp();
            }
        }
    }

    public bool IsNeedAssist = false;

    public void EnterBattle()
    {
        // Downloads are paused before the scene change; a refused start resumes them.
        FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.PauseAllDownload();
        // The mode is set just before the check below, so that check always takes the MultipleHit
        // branch.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.MultipleHit;
        // Reads the level id from SectionManager, where AttackBtnClicked sets a sub-level id just
        // before this call.
        int stageId = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", stageId + "");
        UserRoleInfo roleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        param.Add("pid", roleInfo.srvData.id.ToString());
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit ||
            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.FinalMode)
        {
            param.Add("mode", "1");

            MultipleStageStartService.Instance.stageStart(param, (data) =>
            {
                SniperSDKMgr.GetInstance().UmengManager.StageEnter(stageId);

                // The mask is moved to last sibling so it covers the other pages, then its alpha
                // fades to 1 over one second.
                FrameWork.Singleton<PageManager>.Instance.blackMask.transform.SetAsLastSibling();
                FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
                Color c1 = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
                c1.a = 1f;
                FrameWork.Singleton<PageManager>.Instance.blackMask.DOColor(c1, 1).OnComplete(() =>
                {
                    FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
                    // If no StageLevel matches the id, the fade still completes but no scene is
                    // loaded.
                    Outset.StageLevel stageLevel = Outset.DAO<Outset.StageLevel>.GetById(stageId);
                    if(stageLevel!=null)
                    FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevel.scene_name);
                });
            }, (int code) =>
            {
                FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.ResumeAllDownload();
            }, (int code) =>
            {
                FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.ResumeAllDownload();
            });

        }
    }
}
