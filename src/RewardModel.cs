/*
 * Panel for the reward game mode. RefreshUI reads the current reward stage from StageManager, then
 * shows its localized Stage title and description, its ep value and the current chapter's reward.
 * The start button runs AttackBtnClicked, which checks energy and may record on the server when
 * energy recovery starts, then calls EnterBattle. EnterBattle pauses hot-update downloads, sets
 * the sub-level and game mode, and asks the server to start the stage before fading into its
 * scene. RewardInfo must be filled by RefreshUI before either start path runs, since both read its
 * id.
 */
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class RewardModel : WidgetBase
{
	public Label TitleText;
	public Text EticPower;
	public Label TaskDesText;
	public Text Award;
	public Button LeftArrow, RightArrow;
	public Button StartButton;
	private StageLevel RewardInfo;
	private Stage Slid;
	public int StageID;
	public bool IsNeedAssist;
	
	public Button GoPart;
	public Text LevelupPartNum;

	// Seconds left while the mode waits (RewardState.Timer).
	public float Timer;

	// Locked until the mode's opening stage is won, then ready.
	public RewardState _rewardmode
	{
		get
		{
			return FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.RewardMode) ? RewardState.Ready : RewardState.Unlock;
		}
	}

	// Draws a new reward stage unless keep is set.
	public void RefreshRewardLevel(bool keep)
	{
		if (!keep)
		{
			FrameWork.Singleton<StageManager>.Instance.SetRandomReward();
		}
	}
	
	/// <summary>
	/// The part-upgrade shortcut is refreshed before the reward info; options are ignored.
	/// </summary>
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
		// Init does not call this, so the start button does nothing until Register has run.
		this.StartButton.onClick.AddListener(this.StartGame);
	}
	
	public void RefreshUI()
	{
		
		// Re-read on every refresh, so a stage redrawn by RefreshRewardLevel(false) appears on the
		// next ShowUI.
		this.RewardInfo = FrameWork.Singleton<StageManager>.Instance.GetReward();
		this.Slid = DAO<Stage>.GetById(RewardInfo.id);
		this.TitleText.Text = Localization.Instance.GetText(Slid.name);
		this.TaskDesText.Text = Localization.Instance.GetText(Slid.desc);
		this.EticPower.text = RewardInfo.ep.ToString();
		// The reward text comes from StageManager's current chapter, not from the reward stage.
		this.Award.text = FrameWork.Singleton<StageManager>.Instance.RewardModeShowRward(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID).ToString();
	}
	
	public void ReafashPart()
	{
		// IsHaveLevelUp is used as a count: above zero the shortcut appears with that number, e.g.
		// 3 shows "3".
		if(FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp > 0)
		{
			GoPart.gameObject.SetActive(true);
			LevelupPartNum.text = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp.ToString();
		}
		else
		{
			GoPart.gameObject.SetActive(false);
		}
		
		int tmpId = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.GetLeveupWeaponId();
		// Clearing first leaves one handler after each refresh; the weapon id is captured now, so
		// a later change needs another ReafashPart call.
		GoPart.onClick.RemoveAllListeners();
		GoPart.onClick.AddListener(() =>
		{
			FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage" ,tmpId , null);
		});
	}
	
	void StartGame() 
	{
		AttackBtnClicked();
	}
	
	public void AttackBtnClicked()
	{
		// The start goes ahead when ep is above zero or IsMaxEp is true. When it does not, the
		// else-if test is always true, so every refusal calls NoHaveEp.
		if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep > 0 || FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
		{
			// IsNeedAssist picks the externally set StageID over the drawn reward stage;
			// EnterBattle repeats the same choice.
			if(IsNeedAssist)
			{
				FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(StageID);
			}
			else
			{
				FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(RewardInfo.id);
			}

			FrameWork.Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
			// Only when energy is exactly at its maximum and IsGetNetTime is true: spending from
			// full starts the recovery timer.
			if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && FrameWork.Singleton<UserRoleManager>.Instance.IsGetNetTime == true)
			{
				// EnterBattle is called right after this request and does not wait for the
				// callback.
				NetTimeService.Instance.GetNetTime((string time ) =>
				{
					System.DateTime centurybegin = new System.DateTime(1970,1,1,0,0,0);
					var t2 = System.DateTime.Parse(time);
					// Seconds since the Unix epoch from the server's time string; a time one hour
					// past the epoch gives 3600.
					var  files2 = (t2 - centurybegin).TotalSeconds;
					
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
					param.Add("type", "301");
					param.Add("Int_1", files2.ToString());
					param.Add("Int_2", "0");
					param.Add("Int_3", "0");
					param.Add("Int_4", "0");
					param.Add("Int_5", "0");
					param.Add("Int_6", "0");
					module_state.Instance.UpdateModule_State(param, date =>{},null,null);
					
					//前段记录体力时间
					FrameWork.Singleton<UserRoleManager>.Instance.currnettime = files2;
					// willtime is now plus the recovery time times the VIP card's energyPromote,
					// truncated to int; e.g. 300 × 0.8 gives now + 240.
					FrameWork.Singleton<UserRoleManager>.Instance.willtime = files2 + (int)(FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)* FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard.energyPromote );
					FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
				},null);
			}
			EnterBattle();
		}
		else if(!FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
		{
			FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp();
		}
	}
	
	public void EnterBattle()
	{
		// Downloads stay paused while the start request and scene load run.
		FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.PauseAllDownload();
		if(IsNeedAssist)
		{
			FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(StageID);
		}
		else
		{
			FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(RewardInfo.id);
		}
		
		GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.RewardMode;
		int stageId = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("id", stageId+"");
		UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
		param.Add("pid", userRoleInfo.srvData.id.ToString());
		int curEpNum = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
		// Always true, because _gameMode was set just above, so mode "0" is always sent.
		if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
		{
			param.Add("mode", "0");
			// The scene loads only on server success; the failure callbacks resume the downloads,
			// and the panel stays as it was.
			RewardStartService.Instance.stageStart(param, data => {

				FrameWork.Singleton<PushgitManager>.Instance.winTime = 0;
				SDK.SniperSDKMgr.GetInstance().UmengManager.StageEnter(stageId);
				int epNum = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
				FrameWork.Singleton<PageManager>.Instance.blackMask.transform.SetAsLastSibling();
				FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
				Color c = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
                c.a = 1;
                // The black mask is moved on top and faded to full opacity over one second. The
                // scene change waits for that fade and is skipped when no StageLevel has this id.
                FrameWork.Singleton<PageManager>.Instance.blackMask.DOColor(c, 1).OnComplete(() =>
                {
                    FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
                    StageLevel stageLevel = DAO<StageLevel>.GetById(stageId);
                    if (stageLevel != null)
                    {
                        FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevel.scene_name);
                    }
                });
			},code => {
				FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.ResumeAllDownload();
			},code => {
				FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.ResumeAllDownload();
			});
		}
	}
	 	
}
