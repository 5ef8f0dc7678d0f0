/*
 * Runs the victory page after a level. ChangeInfo hides the local player's weapon and passes the
 * results to Show, which fades the page in and chooses between a video-reward button and a plain
 * continue button. Show also fills the gold and kill-bonus rows and sets up the ATM button. Gold
 * read by RefreshExpAndGold is kept in ZongCoin, which PlayVideo grants through the reward service
 * after the ad. Show also schedules a success ad and a pause, and calls OnClickAgain, so the move
 * to the level-up view or the prepare page begins as soon as the page opens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using FrameWork.Commercialization;
using Outset;
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class WinPage : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text GoldText;

	public GameObject LevelAwardObj;
	public UnityEngine.UI.Text LevelAward;
	public UnityEngine.UI.Text LevelAwardValue;
	public GameObject HeadKillAwardObj;
	public UnityEngine.UI.Text HeadKillAward;
	public UnityEngine.UI.Text HeadKillAwardValue;
	public GameObject BodyKillAwardObj;
	public UnityEngine.UI.Text BodyKillAward;
	public UnityEngine.UI.Text BodyKillAwardValue;
	public GameObject LimbKillAwardObj;
	public UnityEngine.UI.Text LimbKillAward;
	public UnityEngine.UI.Text LimbKillAwardValue;
	public GameObject SpecialKillAwardObj;
	public UnityEngine.UI.Text SpecialKillAward;
	public UnityEngine.UI.Text SpecialKillAwardValue;
	public GameObject ComboKillAwardObj;
	public UnityEngine.UI.Text ComboKillAward;
	public UnityEngine.UI.Text ComboKillAwardValue;
	public GameObject ComboHeadKillAwardObj;
	public UnityEngine.UI.Text ComboHeadKillAward;
	public UnityEngine.UI.Text ComboHeadKillAwardValue;
	public GameObject DoubleHeatShootAwardObj;
	public UnityEngine.UI.Text DoubleHeatShootAward;
	public UnityEngine.UI.Text DoubleHeatShootAwardValue;
	public GameObject ReDoubleHeatShootAwardObj;
	public UnityEngine.UI.Text ReDoubleHeatShootAward;
	public UnityEngine.UI.Text ReDoubleHeatShootAwardValue;

	public GameObject DoubleKillAwardObj;
	public UnityEngine.UI.Text DoubleKillAward;
	public UnityEngine.UI.Text DoubleKillAwardValue;
	public GameObject ReDoubleKillAwardObj;
	public UnityEngine.UI.Text ReDoubleKillAward;
	public UnityEngine.UI.Text ReDoubleKillAwardValue;
	private Animator _badgeAnimator;
	private bool isDetailClicked;
	private LevelUpData _levelUpData;
	private PVELevelManager.SrvAward[] _awards;
	/// <summary>
	/// Gold total with the VIP bonus applied, set by RefreshExpAndGold and granted by PlayVideo
	/// after truncation to int.
	/// </summary>
	private float ZongCoin;
	public UnityEngine.UI.Text DoubleCoin;
	/// <summary>
	/// Extra elements hidden in Awake and shown again by Show.
	/// </summary>
	public GameObject[] obj;
	public GameObject Content;
	public Label MissionText;

	private GameObject UserLeveup;

	public UnityEngine.UI.Button NextBtn;
	public GameObject VipAddAward;
	public GameObject button;
	public GameObject EnterBtn;
	public GameObject isVideoEnter;

	public UnityEngine.UI.Image PigImage;
	public UnityEngine.UI.Button Pigbtn;
	public Label PigText;

	/// <summary>
	/// Data stored by ChangeInfo so WinPageShow can call Show again with it.
	/// </summary>
	private PVELevelManager.SrvAward[] SrvAward;
	private PVELevelManager.KillAward[] KillAward;
	private LevelUpData levelinfoData;

	private bool _IsLevelUp;

	void Awake()
	{
		// Registered in Awake, not OnEnable, so the handlers stay live while the page is inactive;
		// OnDestroy removes them.
		EventDispatcher.RegEvent("DoubleCoin", OnDoubleCoin);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, EvenRefashZhu);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);

		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].gameObject.SetActive(false);
		}

		JudgePaySwitch();
	}

	public void Show(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
	{
		CanvasGroup Bg = this.gameObject.GetComponent<CanvasGroup>();
		Bg.alpha = 0;
		// The fade starts from alpha 0 after 0.5 seconds and lasts 2.3 seconds; SetUpdate(true)
		// runs it on unscaled time, so it keeps going if the time scale drops to zero.
		Bg.DOFade(1, 2.3f).SetDelay(0.5f).SetUpdate(true);
		Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
		PVEUIManager.Instance.UIClose();
		FrameWork.Singleton<ATMManager>.Instance.AutoPopATM();

		LevelAwardObj.SetActive(true);

		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].SetActive(true);
		}

		if (FrameWork.Singleton<VipController>.Instance.isVip == true)
		{
			VipAddAward.SetActive(true);
		}

		// Black-list and multiple-hit modes always get the plain continue button. Other modes
		// offer the video button only when stage 100103 is won, the "success" ad switch is on and,
		// in reward mode, canShowRewardSuccess is true.
		if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.BlackList && GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.MultipleHit)
		{
			if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100103))
			{
				FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("success", (string state) => {
					bool _state = System.Convert.ToBoolean(state);
					if (_state == false)
					{
						button.SetActive(false);
						isVideoEnter.SetActive(false);
						EnterBtn.SetActive(true);
					}
					else
					{
						if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode && FrameWork.Singleton<AdvertisingManager>.Instance.canShowRewardSuccess == false)
						{
							button.SetActive(false);
							isVideoEnter.SetActive(false);
							EnterBtn.SetActive(true);
						}
						else
						{
							button.SetActive(true);
							isVideoEnter.SetActive(true);
							EnterBtn.SetActive(false);
						}
					}
				});
			}
			else
			{
				button.SetActive(false);
				isVideoEnter.SetActive(false);
				EnterBtn.SetActive(true);
			}
		}
		else
		{
			button.SetActive(false);
			isVideoEnter.SetActive(false);
			EnterBtn.SetActive(true);
		}

		Show();

		_levelUpData = levelUpData;
		int chapterId = Singleton<SectionManager>.Instance.CurChapterId;
		int levelId = Singleton<SectionManager>.Instance.CurLevelIndex;
		Stage curStage = Singleton<SectionManager>.Instance.CurStage;
		string name = string.Format("STAGE {0} {1}", levelId, Localization.Instance.GetText(curStage.name));

		_awards = awards;
		// Must follow the assignment of _awards, which RefreshExpAndGold reads.
		RefreshExpAndGold(killAwards);

		int headShootCount = 0;
		if (killAwards != null)
		{
			// Kill award ids 1 to 10 each fill their own row with a localized label, Settlement7
			// to Settlement16, and a "+count" value; rows whose ids are not in the array keep
			// their earlier state.
			for (int i = 0; i < killAwards.Length; i++)
			{
				if (killAwards[i].id == 1)
				{
					HeadKillAwardObj.SetActive(true);
					HeadKillAward.text = Localization.Instance.GetText("Settlement7");
					HeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 2)
				{
					BodyKillAwardObj.SetActive(true);
					BodyKillAward.text = Localization.Instance.GetText("Settlement8");
					BodyKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 3)
				{
					LimbKillAwardObj.SetActive(true);
					LimbKillAward.text = Localization.Instance.GetText("Settlement9");
					LimbKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 4)
				{
					SpecialKillAwardObj.SetActive(true);
					SpecialKillAward.text = Localization.Instance.GetText("Settlement10");
					SpecialKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 5)
				{
					ComboKillAwardObj.SetActive(true);
					ComboKillAward.text = Localization.Instance.GetText("Settlement11");
					ComboKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 6)
				{
					ComboHeadKillAwardObj.SetActive(true);
					ComboHeadKillAward.text = Localization.Instance.GetText("Settlement12");
					ComboHeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 7)
				{
					DoubleHeatShootAwardObj.SetActive(true);
					DoubleHeatShootAward.text = Localization.Instance.GetText("Settlement13");
					DoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();

				}
				if (killAwards[i].id == 8)
				{
					ReDoubleHeatShootAwardObj.SetActive(true);
					ReDoubleHeatShootAward.text = Localization.Instance.GetText("Settlement14");
					ReDoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();
				}
				if (killAwards[i].id == 9)
				{
					DoubleKillAwardObj.SetActive(true);
					DoubleKillAward.text = Localization.Instance.GetText("Settlement15");
					DoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();

				}
				if (killAwards[i].id == 10)
				{
					ReDoubleKillAwardObj.SetActive(true);
					ReDoubleKillAward.text = Localization.Instance.GetText("Settlement16");
					ReDoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();

				}
				// Every kill award's count is summed here whatever its id, so the total passed to
				// SetHeadShoot covers all rows; for example, counts 3, 2 and 1 give 6.
				headShootCount += killAwards[i].count;
			}
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.SetHeadShoot(headShootCount);
		}
		else
		{
			HeadKillAwardObj.SetActive(false);
			ReDoubleKillAwardObj.SetActive(false);
			DoubleKillAwardObj.SetActive(false);
			ReDoubleHeatShootAwardObj.SetActive(false);
			DoubleHeatShootAwardObj.SetActive(false);
			ComboHeadKillAwardObj.SetActive(false);
			ComboKillAwardObj.SetActive(false);
			SpecialKillAwardObj.SetActive(false);
			LimbKillAwardObj.SetActive(false);
			BodyKillAwardObj.SetActive(false);
		}

		int number = 1;
		if (killAwards != null)
		{
			number += killAwards.Length;
		}

		// Height grows by 95 per kill-award row beyond the first: 3 kill awards make number 4 and
		// a height of 190.
		Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (number - 2) * 95);

		OnClickAgain();
		if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104))
		{
			// The ATM sprite, gem count and click handler are set only once stage 100104 is won;
			// otherwise the button is hidden.
			PigImage.overrideSprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance._AtmType);
			PigText.Text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();
			Pigbtn.onClick.AddListener(ATMEnter);
			UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_GetGem,true);
		}
		else
		{
			Pigbtn.gameObject.SetActive(false);
		}

		Singleton<PageManager>.Instance.topMenu.config.gameObject.SetActive(false);
	}


	void Update()
	{
		// Keeps the game at normal speed while the page is active, so the pause that Show schedules
		// lasts one frame and the page's own tweens, such as the level-up view's, still play.
		if (Time.timeScale < 1.0f)
		{
			Time.timeScale = 1.0f;
		}
	}

	public void ATMEnter()
	{
		FrameWork.Singleton<ATMManager>.Instance.PopATM();
	}

	/// <summary>
	/// Resets time to normal speed, then schedules the success ad and, through Invoke on scaled
	/// time, a pause 1.5 seconds later.
	/// </summary>
	public void Show()
	{

		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		Time.timeScale = 1.0f;
		this.StartCoroutine(WaitForAd(0.1f));
		Invoke("Pause", (1.5f));
	}

	private void Pause()
    {
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// Waits in real time so a zero time scale cannot stall the success ad.
	/// </summary>
	IEnumerator WaitForAd(float time)
	{
		Debug.Log("win#########################" + Time.timeScale);

		yield return new WaitForSecondsRealtime(time);

		FrameWork.Singleton<AdvertisingManager>.Instance.PlaySuccessAdvertise();
	}

	public void PlayVideo()
	{
		if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
		{
			// Single PVE and target range modes use the mission-success ad, tagged with the mode
			// name; reward mode uses the reward ad; any other mode does nothing.
			FrameWork.Singleton<AdvertisingManager>.Instance.PlayMissionSuccess(GlobalMiscData.Instance._gameMode.ToString(), (tag) => {

				// ZongCoin is truncated to int, so 121.2 grants 121. Once the service answers, the
				// video button is swapped for the continue button and the achievements pop-up
				// shows the gold and gem returned.
				DGAddService.Instance.AddReward((int)ZongCoin, 0, (AddMoney awards) =>
				{
					button.SetActive(false);
					isVideoEnter.SetActive(false);
					EnterBtn.SetActive(true);
					AddMoney wAwards = awards;
					Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", wAwards.Gold, wAwards.Gem);
				});
			});
		}
		else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
		{
			FrameWork.Singleton<AdvertisingManager>.Instance.PlayRewardSuccess((tag) => {

				DGAddService.Instance.AddReward((int)ZongCoin, 0, (AddMoney awards) =>
				{
					button.SetActive(false);
					isVideoEnter.SetActive(false);
					EnterBtn.SetActive(true);
					AddMoney wAwards = awards;
					Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", wAwards.Gold, wAwards.Gem);
				});

			});

		}
	}


	//胜利界面点击OK，直接关间，到选关界面
	public void OnClickOK()
	{
		PVEUIManager.Instance.GoSelectLevelPage();
	}

	//胜利界面点击继续游戏，回到选择装备场面
	public void OnClickAgain()
	{
		// Looks up the player's achievements with status 1 or 2, status 2 first.
		List<Dictionary<string, object>> rows = DataStore.Instance.Query(
			"select * from player_achivement where player_id=?" +
			"and (status=1 or status=2) order by status desc",
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id
		);
		for (int i = 0; i < rows.Count; ++i)
		{
			Dictionary<string, object> achi = rows[i];

			// The cast unboxes, so the stored status must be a boxed int. A status-2 row shows the
			// level-up view, if any, with an empty callback and returns without opening the
			// prepare page.
			if ((int)achi["status"] == 2)
			{
				if (_levelUpData.isLevelUp)
				{
					FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel,
						FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv, () =>
						{
						}
					);
				}
				else
				{
				}
				return;
			}
		}
		// Without a status-2 row, the prepare page opens through the level-up view's callback when
		// the player leveled up, and directly otherwise.
		if (_levelUpData.isLevelUp)
		{
			FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel,
				FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv, () =>
				{
					PVEUIManager.Instance.GoPreparePage();
				}
			);
		}
		else
		{
			PVEUIManager.Instance.GoPreparePage();
		}

	}

	public void OnClickTaskReward()
	{
		if (_levelUpData.isLevelUp)
		{
			// The new level passed here is oldLevel + 1, unlike OnClickAgain, which passes the
			// current level from srvData.lv.
			FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel,
			_levelUpData.oldLevel + 1, () =>
			{
				PVEUIManager.Instance.GoMissionPage();
			}
			);
		}
		else
		{
			PVEUIManager.Instance.GoMissionPage();
		}
	}

	/// <summary>
	/// Needs _awards set and non-null; the kill awards are only used to split the gold into its
	/// level part.
	/// </summary>
	public void RefreshExpAndGold(PVELevelManager.KillAward[] killAwards)
	{
		float temp1 = 0;
		int temp2 = 0;
		for (int i = 0; i < _awards.Length; ++i)
		{

			// Only award id 900001 is read as gold. For example, a count of 100 for a VIP shows
			// +120 in both gold labels and sets ZongCoin to 120. Kill-award counts of 20 and 10
			// are then subtracted, so the level-award row shows +70.
			if (_awards[i].id == 900001)
			{
				temp1 += _awards[i].count;
				Debug.Log("temp1:" + temp1);
				if (FrameWork.Singleton<VipController>.Instance.isVip == true)
				{
					GoldText.text = "+" + ((int)(temp1 * 1.2f)).ToString();
					DoubleCoin.text = "+" + ((int)(temp1 * 1.2f)).ToString();
					ZongCoin = temp1 * 1.2f;
				}
				else
				{
					GoldText.text = "+" + temp1.ToString();
					DoubleCoin.text = "+" + temp1.ToString();
					ZongCoin = temp1;

				}
			
				if (killAwards != null)
				{
					for (int j = 0; j < killAwards.Length; j++)
					{
						temp1 -= killAwards[j].count;
						Debug.Log("temp1:" + temp1);
					}
				}
				Debug.Log("temp1:" + temp1);
				LevelAward.text = Localization.Instance.GetText("Settlement19");

				LevelAwardValue.text = "+" + temp1.ToString();

				MissionText.Key = Singleton<SectionManager>.Instance.stage.name.ToString();

				continue;
			}
			else if (_awards[i].id == 1003)
			{
				temp2 += _awards[i].count;
			}
		}
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent("DoubleCoin", OnDoubleCoin);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, EvenRefashZhu);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
		_levelUpData = null;
	}

	object[] OnDoubleCoin(bool needCallBack, object[] options)
	{
		for (int i = 0; i < _awards.Length; ++i)
		{
			if (_awards[i].id == 1000)
			{
			}
		}
		return null;
	}


	/// <summary>
	/// Re-shows the page with the data ChangeInfo last stored.
	/// </summary>
	public void WinPageShow()
	{
		Show(levelinfoData, SrvAward, KillAward);
	}


	public void ChangeInfo(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
	{
		// Before showing, the local player's skm component is disabled, the master weapon hidden,
		// and the animator cross-faded to Layer1.CloseScope over 0.2 seconds.
		ActorManager.Instance.LocalPlayer.skm.enabled = false;
		ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.gameObject.SetActive(false);
		ActorManager.Instance.LocalPlayer.AIAgent.AniAgent.CrossFade("Layer1.CloseScope", 0.2f);
		levelinfoData = levelUpData;
		SrvAward = awards;
		KillAward = killAwards;

		WinPageShow();
	}
	public void Playaduio()
	{
		// The gem sound plays only once the tutorial has moved past the n010_step8_killshow phase.
		if (GlobalMiscData.TutorialPhase > ActorAIData.TutorialPhases.n010_step8_killshow)
		{
			UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_GetGem, true);
		}
	}
	/// <summary>
	/// Handler for the ATM refresh event: redraws the sprite and gem count without touching the
	/// button.
	/// </summary>
	object[] EvenRefashZhu(bool bl, object[] obj)
	{
		PigImage.overrideSprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance._AtmType);
		PigText.Text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();
		return null;
	}


	private void JudgePaySwitch()
	{
		SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(
			(bool judge) =>
			{
			},
			"pay_estimate"
		);
	}

	private bool canPay;
	private object[] OnRefreshPayBtn(bool hasCallBack, object[] options)
	{
		// options[0] carries the switch value and options must hold at least one element; the
		// value shows or hides the ATM button only after stage 100104 is won.
		canPay = System.Convert.ToBoolean(options[0]);
		if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104))
		{
			Pigbtn.gameObject.SetActive(canPay);
		}
		return null;
	}
}
