/*
 * Drives a panel that pages through the current chapter's black-list stages. ShowUI must run
 * before the arrows or EnterBlacklist are used, because it loads the primary weapon data, the
 * stage list and the chapter's last black-list stage, and sets the page counter and maximum.
 * Register wires the arrow buttons to LeftArrow and RightArrow. Those step the counter, take the
 * matching StageLevel from the list and redraw through RefreshData. EnterBlacklist checks energy
 * and weapon power before it opens the stage page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using FrameWork;

public class BlacklistModel : WidgetBase
{
    public Label TitleText;
    public Text EticPower;
    public Label TaskDesText;
    public Text Award;

    public Text CurrentLevel;
    public Text MaxLevel;
    public Text LevelPower;
    public Image PowerIcon;
    public Button LeftArrowBtn;
    public Button RightArrowBtn;
    public Button StartButton;

    public Button GoPart;
    public Text LeveupPartNum;

    /// <summary>
    /// One-based page position: the arrows read BlackListStage[CurrentLevelNum - 1].
    /// </summary>
    private int CurrentLevelNum;
    private int MaxLevelNum;
    private List<StageLevel> BlackListStage ;
    Stage Slid;
    private WeaponData info;
    StageLevel CurrentBlackLeve;
    public override void Init(params object[] options)
    {
    }


    public void Register()
    {
        LeftArrowBtn.onClick.AddListener(() => LeftArrow());
        RightArrowBtn.onClick.AddListener(() => RightArrow());
    }

    public void ShowUI()
    {
        info = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        BlackListStage = StageManager.Instance.GetAllBlackListNum(StageManager.Instance.CurrentChapter.ChapterID);

        CurrentBlackLeve= StageManager.Instance.GetLastBlackListStage(StageManager.Instance.CurrentChapter.ChapterID);
        // The Stage record is looked up with the StageLevel's id, so both tables share ids.
        Slid = DAO<Stage>.GetById(CurrentBlackLeve.id);

        RefreshData(CurrentBlackLeve, Slid);

        // The stage_no seeded here is later used by the arrows as a one-based list position.
        CurrentLevelNum = CurrentBlackLeve.stage_no;

        MaxLevelNum = BlackListStage.Count;
        MaxLevel.text = MaxLevelNum.ToString();
    }


    /// <summary>
    /// 前一关
    /// </summary>
    void LeftArrow()
    {
        CurrentLevelNum--;
        // From page 1 the decrement gives 0, so the counter is put back to 1 and the panel is not
        // redrawn.
        if (CurrentLevelNum <= 0)
        {
            CurrentLevelNum = 1;
            return;
        }
        CurrentBlackLeve = BlackListStage[CurrentLevelNum - 1];
        Slid = DAO<Stage>.GetById(CurrentBlackLeve.id);
        RefreshData(CurrentBlackLeve, Slid);

    }

    /// <summary>
    /// 后一关
    /// </summary>
    void RightArrow()
    {
        CurrentLevelNum++;
        // Past the end, for example MaxLevelNum 5 and a counter of 6, the counter returns to 5 and
        // nothing is redrawn.
        if (CurrentLevelNum> MaxLevelNum)
        {
            CurrentLevelNum = MaxLevelNum;
            return;
        }
        CurrentBlackLeve = BlackListStage[CurrentLevelNum-1];

        // Reloads the entry from the StageLevel table by id, replacing the instance taken from the
        // list.
        CurrentBlackLeve= DAO<StageLevel>.GetById(CurrentBlackLeve.id);

        Slid = DAO<Stage>.GetById(CurrentBlackLeve.id);
        RefreshData(CurrentBlackLeve, Slid);

    }

    public void RefreshData(StageLevel _stageLevel, Stage _stage)
    {
        TitleText.Text = Localization.Instance.GetText(_stage.name);
        TaskDesText.Text = Localization.Instance.GetText(_stage.desc);
        EticPower.text = _stageLevel.ep.ToString();
        // When weapon power is below the required fire, the requirement turns red and PowerIcon
        // shows; otherwise it is green and the icon is hidden.
        if (info.power.Value < CurrentBlackLeve.fire)
        {
            LevelPower.color = Color.red;
            PowerIcon.gameObject.SetActive(true);
        }
        else
        {
            LevelPower.color = Color.green;
            PowerIcon.gameObject.SetActive(false);
        }
        LevelPower.text = _stageLevel.fire.ToString();

        Award.text = StageManager.Instance.BlackStageShowReward(_stageLevel.id).ToString();

        CurrentLevel.text = _stageLevel.stage_no.ToString();

        // The right arrow hides once the shown stage_no reaches that of the chapter's last
        // black-list stage, and the left arrow hides on stage 1, so paging stays in range.
        var TopID = StageManager.Instance.GetLastBlackListStage(StageManager.Instance.CurrentChapter.ChapterID).stage_no;
        if (_stageLevel.stage_no >= TopID)
        {
            RightArrowBtn.gameObject.SetActive(false);
        }
        else
        {
            RightArrowBtn.gameObject.SetActive(true);
        }
        if (_stageLevel.stage_no == 1)
        {
            LeftArrowBtn.gameObject.SetActive(false);
        }
        else
        {
            LeftArrowBtn.gameObject.SetActive(true);
        }
        ReafashPart();
    }

    public void ReafashPart()
    {

        // GoPart appears only when at least one part can be upgraded, and it shows that count.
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
        // Old listeners are cleared first so repeated refreshes do not stack handlers; the weapon
        // id is captured at refresh time.
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() =>
        {
            PageManager.Instance.GoPage("Weaponpartinfopage", wpid, null);
        });
    }
    public void EnterBlacklist()
    {
        // Entry is blocked when IsMaxEp is false and energy minus the cost of 2 is negative; for
        // example, ep 1 gives -1 and the NoHaveEp prompt runs.
        if (!PushgitManager.Instance.IsMaxEp && UserRoleManager.Instance.userRoleInfo.srvData.ep - 2 < 0)
        {
            if (!PushgitManager.Instance.IsMaxEp)
            {
                PushgitManager.Instance.NoHaveEp();
            }
            else
            {
                PageManager.Instance.PopPage("PopTiliPage");
            }
            return;
        }
        

        if (info.power.Value < CurrentBlackLeve.fire)
        {
            // Passes the mode, chapter, stage, required fire and false to the popup.
            PageManager.Instance.PopPage("PowerNotEnoughPopPage", GlobalMiscData.GameMode.BlackList, CurrentBlackLeve.chapter_id,CurrentBlackLeve, CurrentBlackLeve.fire, false);
            return;
        }
      

        // winTime is reset before the EnterBlackList page opens with the current stage.
        PushgitManager.Instance.winTime = 0;

        PageManager.Instance.GoPage("EnterBlackList", CurrentBlackLeve);
    }
	
}
