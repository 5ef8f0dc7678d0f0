/*
 * Runs a page that shows the player's primary weapon. Init loads that weapon's data, then either
 * starts and tracks its asset download or shows it as a 3D model on a RawImage, and sets badges,
 * ad, VIP and purchase buttons. Update reads the downloader every frame to drive the progress bar
 * and size text. OnEnable and OnDisable add and remove event handlers. The pay-switch event stores
 * canPay, which later gates the delete-ad button, the store look, the limited-time pack button and
 * the free-video icons. StartRotate runs a self-restarting tween chain tagged with this page,
 * which OnDisable kills.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using FrameWork;
using FrameWork.Commercialization;
using Outset;
using SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WeaponDisplayPage :  PageBase
{
	/// <summary>
	/// Primary weapon whose download listeners are attached; null until RefreshData assigns it, and
	/// replaced on each RefreshData call.
	/// </summary>
	private WeaponData weapondata = null;
	public Player3DShow PlayerWeaponShow;
	public RawImage _3Dshow;//兵器3D展示
	public GameObject DownLoading;
	public Image Vip_BG;
	/// <summary>
	/// Rotation and position passed to RefeshWeaponModel once the 3D model has loaded in
	/// ShowWeapon.
	/// </summary>
	public Vector3 _Rotate = new Vector3(340, 8.4f, 19.6f);
	public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);
	public RenderTexture _3DTexture;
	int _RecordID;
	public WeaponSystemPro[] _weaponpro;
	public Image WeaponRed;
	public Text WeaponImageText;
	public GameObject FreeVideo;
	public GameObject FreeVideoText;
	public GameObject VideoText;
	public Transform[] _rotate;
	public Text _Name;
	public GameObject button;

	public float time = 0.5f;
	public float WaiteTime = 0.5f;
	/// <summary>
	/// Index into _rotate of the transform currently animated by StartRotate; wraps back to 0 after
	/// the last element.
	/// </summary>
	int rotateIndex = 0;
	public float angles;
	public Transform _MissBtn;
	public Image WeaponRed2;
	public Text HaveLeveup;
	/// <summary>
	/// Passed as the second popup option to PackagePopPage in Poplibao.
	/// </summary>
	private Vector3 v3 = new Vector3(-800, -130, 0);

	public Image[] _Bolt;
	public Color _BoltColor;
	public GameObject ShotGun;
	public GameObject Snipe;
	public Text DuDanTouText;
	public Text LuDanText;
	public Toggle LuDan;
	public Toggle DuDanTou;
	public GameObject DeleteVideobtn;
	public GameObject VipBtn;
	public GameObject FreeWeaponRed;
	public GameObject DeleteVideoRedIcon;
	public Button TaskBtn;
	public GameObject weaponDown;
	public Slider weaponDownSlider;
	public Text weaponDownText;
	public GameObject NetworkAnomaly;
	public GameObject TextInfo;
	/// <summary>
	/// Fetched separately in Init with the same primary id; ShowIsBolt reads its type and
	/// ChangeBulletcClick writes its _BulletType.
	/// </summary>
	private WeaponData CurrentWeaponData;
	public GameObject TimeLibao;
	public Text LimitText;
	//商城入口
	public GameObject StoreBtn;
	public Material material;
	public Text ShopUnableTip;
	/// <summary>
	/// Last value received from the UI_PAY_Judge event; false until that event arrives, so every
	/// control gated on it starts hidden or greyed.
	/// </summary>
	private bool canPay;
	/// <summary>
	/// Written only by PopQiandao when a stored sign-in string exists; otherwise it keeps its
	/// previous value.
	/// </summary>
	private bool IsQianDao;

	void Update()
	{
		// Nothing happens per frame until a downloader exists, i.e. after RefreshData started or
		// found a download.
		if (weapondata != null && weapondata.downloader != null)
		{
			weaponDownSlider.value = weapondata.downloader.TotalProgress;
			if (weapondata.downloader.CurrentSize == 0)
			{
				weaponDownText.gameObject.SetActive(false);
			}
			else
			{
				if (NetworkAnomaly.activeSelf)
				{
					weaponDownText.gameObject.SetActive(false);
				}
				else
				{
					weaponDownText.gameObject.SetActive(true);
				}
				// Byte counts become megabytes with two decimals, e.g. CurrentSize 5242880 and
				// TotalSize 10485760 give "5.00/10.00mb".
				weaponDownText.text = (weapondata.downloader.CurrentSize / 1024.0f / 1024.0f).ToString("F2") + "/" + (weapondata.downloader.TotalSize / 1024.0f / 1024.0f).ToString("F2") + "mb";
			}
		}

	}
	public override void                    Init(params object[] options)
	{
		promotion pro = DAO<promotion>.GetById(11);

		// RefreshData runs before ShowWeaponInfo and RefreshUI because both read the weapondata it
		// assigns.
		JudgePaySwitch();
		RefreshData();
		ShowWeaponInfo();
		RefreshUI();
		PushgitManager.Instance.TreasurePackback();


		// Skipped in the blacklist and re-tutorial phases; otherwise the UI tutorial is created
		// after the level-end phase refresh unless the phase becomes TutorialSkillThird.
		if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialBlackListMode && GlobalMiscData.TutorialPhase != TutorialPhase.TutorialReMode)
		{
			GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(() =>
			{
				if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
				{
					TutorialManager.CreateUITutorial();
				}
			});
		}
		// Child 1 of _MissBtn is the task badge, shown when any daily task has status 2.
		if (RefreshTaskRed())
		{
			_MissBtn.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			_MissBtn.GetChild(1).gameObject.SetActive(false);
		}
		base.Init(options); ChangeSclace();
		// The VIP popup needs stage 100104 won, the popup flag set and neither VIP kind owned. It
		// appears only if the pay-switch callback reports true, which also sets a 600 VIP
		// cooldown.
		if (StageManager.Instance.IsStageLevelWin(100104) && PushgitManager.Instance.IsPopVip&&!VipController.Instance.hasSubTestVip&&!VipController.Instance.isVip)
		{
			SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((bool judge) =>
			{
				if (judge)
				{
					PageManager.Instance.PopPage("FreeVipPopPage_One");
					PushgitManager.Instance.SetVipTimeCD(600);
				}

			}, "pay_estimate");
		}
		else if (PlayerPrefs.GetInt("FirseWin100103", 0) == 0 && StageManager.Instance.IsStageLevelWin(100103) && PushgitManager.Instance._dateTime!=new DateTime(1970,1,1,0,0,0))
		{
			// PopQiandao sets IsQianDao synchronously, so the check right after it sees the fresh
			// value.
			PopQiandao();
			if (IsQianDao)
			{
				PageManager.Instance.PopPage("Sign7PopPage");
			}
			// Written even when the sign-in page was not shown, so this branch is not entered
			// again while the PlayerPrefs entry exists.
			PlayerPrefs.SetInt("FirseWin100103", 10);
		}



		if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp > 0)
		{
			this.HaveLeveup.gameObject.SetActive(true);
			WeaponRed.gameObject.SetActive(true);
			WeaponImageText.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
		}
		else
		{
			WeaponRed.gameObject.SetActive(false);
			HaveLeveup.gameObject.SetActive(false);
		}
		// Only the key's presence matters; ClickDeleteVideoBtn creates it with an empty value.
		if (PlayerPrefs.HasKey("ClickDeleteVideoRedIcon"))
		{
			DeleteVideoRedIcon.SetActive(false);
		}
		else
		{
			DeleteVideoRedIcon.SetActive(true);
		}

		CurrentWeaponData = StorageManager.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
		if (CurrentWeaponData != null)
		{
			ShowIsBolt();

			// Weapon type 5 shows the ShotGun panel and syncs the toggles with the stored bullet
			// type: Bomb turns LuDan on, any other type turns DuDanTou on.
			if (CurrentWeaponData.weaponInfo.type == 5)
			{
				ShotGun.SetActive(true);
				Snipe.SetActive(false);
				if (CurrentWeaponData._BulletType == BulletType.Bomb)
				{
					LuDan.isOn = true;
					DuDanTou.isOn = false;
				}
				else
				{
					LuDan.isOn = false;
					DuDanTou.isOn = true;
				}
			}
			else
			{
				ShotGun.SetActive(false);
				Snipe.SetActive(true);
			}
		}

		PlayVideoRandom();
	}

	/// <summary>
	/// Fills the stat widgets and name from weapondata even before the download finishes;
	/// RrefreshWaponForDisplay repeats this once the model is ready.
	/// </summary>
	private void ShowWeaponInfo()
	{
		if (weapondata != null)
		{
			for (int i = 0; i < _weaponpro.Length; i++)
			{
				_weaponpro[i].init(weapondata.weaponInfo.id, weapondata);
			}
			_Name.text = Localization.Instance.GetText(weapondata.weaponInfo.name);
		}
	}

	/// <summary>
	/// Handlers are registered on each enable and removed in OnDisable. Rotation resumes only if
	/// the weapon model is already downloaded.
	/// </summary>
	void OnEnable()
	{
		EventDispatcher.RegEvent("WeaponDisplayPage_PopVip", new EventDispatcher.OnEvent(PopVip));
		EventDispatcher.RegEvent("WeaponDisplayPage_CloseFreeVipWeapon", new EventDispatcher.OnEvent(CloseFreeVipWeapon));
		EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, UI_DisplayWeapon_Refresh);
		EventDispatcher.RegEvent("OnRefreshTimeLibao", OnRefreshTimeLibao);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_Time_Show, LibaoTimeRefresh);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
		if (weapondata != null && weapondata.IsWeaponDownloaded())
		{
			StartRotate();
		}
	}

	/// <summary>
	/// Event handler that writes two PlayerPrefs flags and then refreshes the page; it returns null
	/// as the handler result.
	/// </summary>
	object[] UI_DisplayWeapon_Refresh(bool b, params object[] obj)
	{
		PlayerPrefs.SetInt("BuyFreeVip_IsCanShow", 1);
		PlayerPrefs.SetFloat("IsBuyStageLevel10", 10);
		RefreshUI();
		return null;
	}
	/// <summary>
	/// DOTween.Kill(this) stops the StartRotate chain because every tween in it uses this page as
	/// its id; _MissBtn.DOKill stops tweens targeting that transform.
	/// </summary>
	void OnDisable()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, UI_DisplayWeapon_Refresh);
		EventDispatcher.UnRegEvent("WeaponDisplayPage_PopVip", new EventDispatcher.OnEvent(PopVip));
		EventDispatcher.UnRegEvent("WeaponDisplayPage_CloseFreeVipWeapon", new EventDispatcher.OnEvent(CloseFreeVipWeapon));
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
		EventDispatcher.UnRegEvent("OnRefreshTimeLibao", OnRefreshTimeLibao);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Time_Show, LibaoTimeRefresh);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);

		_MissBtn.DOKill();
		DOTween.Kill(this);
	}
	/// <summary>
	/// Event-driven copy of Init's level-up badge logic: a count above 0 shows both badges and
	/// writes the count.
	/// </summary>
	object[] RefashHavelevelUp(bool b, params object[] obj)
	{
		if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp > 0)
		{
			HaveLeveup.gameObject.SetActive(true);
			WeaponRed.gameObject.SetActive(true);
			WeaponImageText.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
		}
		else
		{
			HaveLeveup.gameObject.SetActive(false);

			WeaponRed.gameObject.SetActive(false);

		}
		return null;
	}

	//判断是否应该显示任务红点
	bool RefreshTaskRed()
	{
		List<SysDailyTask> Tasks = SystemTaskManager.Instance.GetDailyTask();
		for (int i = 0; i < Tasks.Count; i++)
		{
			if (Tasks[i].serverData.status == 2)
			{
				return true;
			}
		}
		return false;
	}
	//签到弹出判断
	void PopQiandao()
	{
		// Expects a slash-separated year/month/day string; if it is null, nothing is changed.
		string s = Sign7PopPage.Read();
		if (s != null)
		{
			string[] str = s.Split('/');
			DateTime d1 = PushgitManager.Instance._dateTime;
			int year = Convert.ToInt32(d1.ToString("yyyy"));
			int month = Convert.ToInt32(d1.ToString("MM"));
			int data = Convert.ToInt32(d1.ToString("dd"));

			int computerYear = Convert.ToInt32(str[0]);
			int computerMonth = Convert.ToInt32(str[1]);
			int computerData = Convert.ToInt32(str[2]);
			// Each part is compared on its own: if the year, the month or the day is larger than
			// the stored one (e.g. day 12 against 11), the popup flag is set; if all three are
			// equal or smaller, it is cleared.
			if ((year - computerYear > 0 || month - computerMonth > 0 || data - computerData > 0))
			{
				IsQianDao = true;
			}
			else
			{
				IsQianDao = false;
			}
		}
	}
	public void ChangeSclace()
	{
	}
	/// <summary>
	/// Detaches listeners from the previous weapondata, fetches the primary weapon again, then
	/// either starts its download with listeners attached or displays it at once.
	/// </summary>
	void RefreshData()
	{
		if (weapondata != null)
		{
			weapondata.UnRegistrationDownLoad(delegate (string loading) { this.AddlistenWeaponDownLoading(loading); });//移除加载进度监听
			weapondata.UnRegistrationDownLoadComplete(delegate (string com) { this.AddlistenWeaponDownComplete(com); });//移除加载完成监听
			weapondata.UnRegistrationDownloadNetFail(this.NetFail);
			weapondata.UnRegistrationDownloadNetNormal(this.NetNormal);
		}
		weapondata = StorageManager.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);

		if (weapondata != null)
		{
			PlayerWeaponShow.RefreshWeapon(0, null);
			// A download is started only when none is running, so re-entering the page does not
			// start a second one.
			if (weapondata.IsWeaponDownloaded() == false)
			{
				weaponDown.SetActive(true);
				if (weapondata.IsDownloading() == false)
				{
					weapondata.StartWeaponDown();
				}
				weaponDownText.gameObject.SetActive(true);
				weapondata.RegistrationDownLoadComplete(delegate (string com) { this.AddlistenWeaponDownComplete(com); });//添加加载完成监听
				weapondata.RegistrationDownLoad(delegate (string loading) { this.AddlistenWeaponDownLoading(loading); });//添加加载进度监听
				weapondata.RegistrationDownloadNetFail(this.NetFail);
				weapondata.RegistrationDownloadNetNormal(this.NetNormal);
			}
			else
			{
				RrefreshWaponForDisplay();
			}
		}

	}
	/// <summary>
	/// Restores the progress bar and text when the network recovers; NetFail does the reverse, and
	/// Update also hides the text while the anomaly panel is active.
	/// </summary>
	void NetNormal(string obj)
	{
		NetworkAnomaly.SetActive(false);
		weaponDownSlider.gameObject.SetActive(true);
		weaponDownText.gameObject.SetActive(true);
	}

	void NetFail(string obj)
	{
		NetworkAnomaly.SetActive(true);
		weaponDownSlider.gameObject.SetActive(false);
		weaponDownText.gameObject.SetActive(false);
	}

	void RefreshUI()
	{
		// TaskBtn stays enabled only when the model is downloaded; if weapondata is null its state
		// is left unchanged.
		if (weapondata != null)
		{
			if (weapondata.IsWeaponDownloaded())
			{
				TaskBtn.enabled = true;
			}
			else
			{
				TaskBtn.enabled = false;
			}
		}

		DuDanTouText.gameObject.SetActive(false);
		LuDanText.gameObject.SetActive(false);
		// Passes the current canPay, which stays false until the pay-switch event has arrived.
		RefreshDeleteVideo(canPay);



	}
	/// <summary>
	/// 监听下载武器的进度
	/// </summary>
	void AddlistenWeaponDownLoading(string progress)
	{
	}
	/// <summary>
	/// Completion callbacks can report other prefabs; only a name equal to this weapon's
	/// prefab_name triggers the display.
	/// </summary>
	void AddlistenWeaponDownComplete(string name)
	{
		weaponDownText.gameObject.SetActive(true);
		if (weapondata.weaponInfo.prefab_name == name)
		{
			RrefreshWaponForDisplay();

		}
	}
	/// <summary>
	/// Hides the download panel, makes TaskBtn interactable, loads the 3D model and refreshes
	/// stats, badges, rotation and name.
	/// </summary>
	void RrefreshWaponForDisplay()
	{
		TaskBtn.interactable = true;
		weaponDown.SetActive(false);
		if (weapondata != null)
		{
			ShowWeapon(weapondata.weaponInfo.id);
			for (int i = 0; i < _weaponpro.Length; i++)
			{
				_weaponpro[i].init(weapondata.weaponInfo.id, weapondata);
			}
			ShowWeaponRed();
			StartRotate();
			_Name.text = Localization.Instance.GetText(weapondata.weaponInfo.name);
		}
	}
	void RefreshDeleteVideo(bool canPay)
	{
		// The delete-ad button is shown only when both canPay and the ad manager's isShowIcon are
		// true; the parameter shadows the canPay field.
		FrameWork.Singleton<AdvertisingManager>.Instance.QueueDeleteAd((bool isShowIcon) =>
		{
			if (canPay)
			{
				DeleteVideobtn.SetActive(isShowIcon);
			}
			else
			{
				DeleteVideobtn.SetActive(false);
			}

		});
	}
	//展示旋转设置
	public void StartRotate()
	{
		// Each transform in _rotate turns to 'angles' on Y over 'time', snaps back to zero, waits
		// 'WaiteTime' through a zero-length move, then the next index runs; the index wraps to 0
		// after the last, so the chain never ends by itself. A new start replaces any running
		// chain, OnDisable stops it and OnEnable resumes it.
		DOTween.Kill(this);
		// The getter and setter read rotateIndex on every step, so _rotate must be non-empty
		// whenever this runs.
		DOTween.To(() => _rotate[rotateIndex].eulerAngles, (Vector3 temp) => _rotate[rotateIndex].eulerAngles = temp, new Vector3(0, angles, 0), time).SetId(this).OnComplete(() =>
		{
			_rotate[rotateIndex].eulerAngles = new Vector3(0, 0, 0);
			DOTween.To(() => _rotate[rotateIndex].eulerAngles, (Vector3 temp) => _rotate[rotateIndex].eulerAngles = temp, new Vector3(0, 0, 0), WaiteTime).SetId(this).OnComplete(() =>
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
	///  显示武器
	/// </summary>
	/// <param name="id">武器ID</param>
	public void ShowWeapon(int id)
	{


		_RecordID = id;
		PlayerWeaponShow._weaponParent.SetActive(true);
		WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById(id);

		// The callback runs after the model is loaded: it binds the render texture, starts the
		// spin, plays the part-show state and then applies _Postation and _Rotate.
		PlayerWeaponShow.RefreshWeapon(id, () =>
			{
				_3Dshow.texture = _3DTexture;

				bool flag = false;
				// Weapon ids 102522 and 103522 call startRote with true; every other id calls it
				// with false.
				if (id == 102522 || id == 103522)
				{
					flag = true;
				}
				PlayerWeaponShow.startRote(flag);

				Animator weaponAni = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").GetChild(0).GetComponentInChildren<Animator>();
				// A transition time of 0 jumps straight to "WeaponPartShow" on the animator under
				// the first child of RotateRoot.
				weaponAni.CrossFadeInFixedTime("WeaponPartShow", 0);
				PlayerWeaponShow.RefeshWeaponModel(_Postation, _Rotate);
			}
			);
	}
	public void EnterMission()
	{
		PageManager.Instance.GoPage("MissionPage");
	}
	public void ShowIsBolt()
	{
		WeaponInfo weaponinfo = DAO<WeaponInfo>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
		if (weaponinfo != null)
		{
			// With three images, isbolt 1 colours them white, _BoltColor, _BoltColor; any other
			// value gives _BoltColor, white, white.
			if (weaponinfo.isbolt == 1)
			{
				for (int i = 0; i < _Bolt.Length; i++)
				{
					if (i == 0)
					{
						_Bolt[i].color = Color.white;
					}
					else
					{
						_Bolt[i].color = _BoltColor;
					}
				}
			}
			else
			{
				for (int i = 0; i < _Bolt.Length; i++)
				{
					if (i != 0)
					{
						_Bolt[i].color = Color.white;
					}
					else
					{
						_Bolt[i].color = _BoltColor;
					}
				}
			}

			//霰弹枪

			if (CurrentWeaponData.type == 5)
			{
				ShotGun.SetActive(true);
				Snipe.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 切换弹头和炸弹
	/// </summary>
	public void ChangeBulletcClick()
	{
		if (LuDan.isOn)
		{
			LuDan.isOn = false;
			DuDanTou.isOn = true;
			CurrentWeaponData._BulletType = BulletType.Warhead;
			DuDanTouText.gameObject.SetActive(true);
			LuDanText.gameObject.SetActive(false);
		}
		else
		{
			LuDan.isOn = true;
			DuDanTou.isOn = false;
			CurrentWeaponData._BulletType = BulletType.Bomb;
			DuDanTouText.gameObject.SetActive(false);
			LuDanText.gameObject.SetActive(true);
		}
		DuDanTouText.GetComponent<DOTweenAnimation>().DORestart();
		LuDanText.GetComponent<DOTweenAnimation>().DORestart();
	}
	/// <summary>
	/// 判断是否支付开关
	/// </summary>
	void RefreshShopBtn(bool judge)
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
	public void GoSurvivalModePage()
	{
		StageSelect stageSelect = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
		StageLevel level = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id={0} and stage_no={1}", stageSelect.cIndex, stageSelect.lIndex));
		// Both branches open SurvivalModePage, so the destination does not depend on this check.
		if (stageSelect.cIndex == 1 && stageSelect.cType == ChapterType.Normal && stageSelect.lIndex == 1 && stageSelect.lType == LevelType.Normal)
		{
			PageManager.Instance.GoPage("SurvivalModePage");
		}
		else
		{
			PageManager.Instance.GoPage("SurvivalModePage");
		}
	}

	public void GoPropPage()
	{
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
		PageManager.Instance.GoPage("PropPage");
	}
	//商店
	public void GoStore()
	{
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
		PageManager.Instance.GoPage("StorePageLS", new object[] { 1 });
	}


	//武器切换界面
	public void GoWeaponSystemPage()
	{
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
		PageManager.Instance.GoPage("WeaponSystemPage");
	}
	//强化界面
	public void GoUpgrade()
	{
		// The displayed model is deleted before leaving for the upgrade page.
		PlayerWeaponShow.Deletemodel();
		StageSelect StageSeclct = StageSelect.Default;
		StageLevel stage = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(StageSeclct);

		// Options are mode 2, the weapon id and the PurchaseItem order minus one, e.g. order 3
		// gives 2.
		PageManager.Instance.GoPage("Weaponpartinfopage", new object[] { 2, weapondata.weaponInfo.id, DAO<PurchaseItem>.GetById(weapondata.weaponInfo.id).order - 1 });

	}
	public void ShowWeaponRed()
	{
		// WeaponRed2 shows whenever the weapon has at least one pending red-point count.
		int num = StorageManager.Instance.WeaponShowRedNum(weapondata.weaponInfo.id);

		if (num > 0)
		{
			WeaponRed2.gameObject.SetActive(true);
		}
		else
		{
			WeaponRed2.gameObject.SetActive(false);
		}
		Advertising goldAd = DAO<Advertising>.GetById(11);
		Advertising diaAd = DAO<Advertising>.GetById(10);
		AdvertisingManager.Instance.GetNormalAdSwitch("shop", (string state) =>
		{
			// Convert.ToBoolean accepts "True" or "False" in any case and throws on any other
			// string.
			bool _isNormalShowIcon = Convert.ToBoolean(state);
			if (_isNormalShowIcon && canPay && AdvertisingManager.Instance.CanShowShopAd())
			{
				// The free video shows when either shop cooldown is negative or exceeds its ad's
				// cd, e.g. a gold cooldown of 301 against a cd of 300.
				if (AdvertisingManager.Instance.shopGoldAdvertiseCD < 0 || AdvertisingManager.Instance.ShopDiamondAdvertiseCD < 0 || AdvertisingManager.Instance.shopGoldAdvertiseCD > goldAd.cd || AdvertisingManager.Instance.ShopDiamondAdvertiseCD > diaAd.cd)
				{
					FreeVideo.SetActive(true);
					FreeVideoText.SetActive(true);
					VideoText.SetActive(false);
				}
				else
				{
					FreeVideo.SetActive(false);
					FreeVideoText.SetActive(false);
					VideoText.SetActive(true);
				}
			}
			else
			{
				FreeVideo.SetActive(false);
				FreeVideoText.SetActive(false);
				VideoText.SetActive(true);
			}
		});
	}
	object[] PopVip(bool b, params object[] obj)
	{
		return null;
	}

	private bool IsCanPopVip = false;
	/// <summary>
	/// 弹出三天Vip
	/// </summary>
	public void OpenThreeVip()
	{
		// VIP users only get a one-button notice; others subscribe only while IsCanPopVip is true.
		// The flag is cleared first, so one click subscribes at most once.
		if (VipController.Instance.isVip)
		{
			SimplePopPage.Options options = new SimplePopPage.Options();
			options.style = SimplePopPage.Style.OneBtn;
			options.title = "";
			options.content = Localization.Instance.GetText("promname24");
			options.tipMBtn = Localization.Instance.GetText("Equip014");
			options.actionMBtn = () =>
			{
			};
			FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
			IsCanPopVip = false;
		}
		else
		{
			if (IsCanPopVip)
			{
				IsCanPopVip = false;
				if (!VipController.Instance.hasSubTestVip)
				{
					// A Test subscription is used if none has been taken yet; otherwise the weekly
					// one is used.
					VipController.Instance.Subscribe(VipType.Test);
				}
				else
				{
					VipController.Instance.Subscribe(VipType.Week);
				}
			}
		}


	}
	/// <summary>
	/// 弹出删除广告页面
	/// </summary>
	public void ClickDeleteVideoBtn()
	{
		SniperSDKMgr.GetInstance().UmengManager.CloseADClick();
		PageManager.Instance.PopPage("deletevideo");
		// Stores the key that Init checks with HasKey, so the badge stays hidden on later visits.
		PlayerPrefs.SetString("ClickDeleteVideoRedIcon", string.Empty);
		DeleteVideoRedIcon.SetActive(false);
	}
	public void CloseDeleteVideoBtn()
	{

	}
	public void OpenVipTaskobj()
	{
		PageManager.Instance.PopPage("VipTaskObj");
	}
	public void CloseVipTaskobj()
	{
	}

	object[] CloseFreeVipWeapon(bool b, params object[] obj)
	{
		CloseVipTaskobj();
		return null;
	}

	#region 支付开关
	/// <summary>
	/// options[0] carries the switch value; pack index 2, the delete-ad button and the store button
	/// all follow it.
	/// </summary>
	object[] OnRefreshPayBtn(bool hasCallBack, object[] options)
	{
		canPay = Convert.ToBoolean(options[0]);
		RefreshLiBaoBtn(2, canPay);
		RefreshDeleteVideo(canPay);
		RefreshShopBtn(canPay);
		return null;
	}

	//刷新限时礼包
	object[] OnRefreshTimeLibao(bool hasCallback, object[] options)
	{
		RefreshLiBaoBtn(5, canPay);
		return null;
	}

	void JudgePaySwitch()
	{
		SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((bool judge) =>
		{
		}, "pay_estimate");
	}
	#endregion
	public void RefreshLiBaoBtn(int index, bool judge)
	{
		if (judge)
		{
			TimeLibao.SetActive(ShowLibaobtn(index));
		}
		else
		{
			TimeLibao.SetActive(false);
		}
	}
	/// <summary>
	/// Returns true when the weapon chosen for promotion ID is not yet owned. For ID 5, an existing
	/// "pt.id==5" PlayerPrefs key returns false at once.
	/// </summary>
	public bool ShowLibaobtn(int ID)
	{
		if (ID == 5)
		{
			if (PlayerPrefs.HasKey("pt.id=="+ID))
			{
				return false;
			}
		}
		int id = ID;
		promotion promotion = DAO<promotion>.GetById(id);

		int weaponId = 0;
		List<WeaponInfo> wplist = new List<WeaponInfo>();
		// Starts from every weapon with type_desc 0, then keeps only as many as there are
		// PurchaseItems with shop_type 1.
		wplist = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));
		List<PurchaseItem> weiboitemlist = new List<PurchaseItem>();
		weiboitemlist = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
		weiboitemlist.RemoveAll(p => p.shop_type != 1);
		// Keeps the first N weapons, e.g. 20 weapons and 12 items keep 12. It needs at least as
		// many weapons as items, since a negative count makes RemoveRange throw.
		wplist.RemoveRange(weiboitemlist.Count, (wplist.Count - weiboitemlist.Count));

		if (promotion.weapon == 1)
		{

			int CurrentStarLevel = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
			wplist.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == 1);
			// id % 10000 / 1000 takes the thousands digit, e.g. 103024 gives 3024 and then 3; it
			// must equal the newest unlocked chapter.
			wplist.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != CurrentStarLevel);
			wplist.RemoveAll(p => p.s_type == 3);

			wplist.RemoveAll(p => p.id == 102522);         
			wplist.RemoveAll(p => p.id == 103024);         
			wplist.RemoveAll(p => p.id == 104024);         
			wplist.RemoveAll(p => p.id == 103522);         
			wplist.RemoveAll(p => p.id == 104024);         
			wplist.RemoveAll(p => p.id == 102322);
		}

		else if (promotion.weapon == 2)
		{
			// Mode 2 drops weapons that are unlocked and have an unlock type other than NoType,
			// keeping locked ones and NoType ones.
			wplist.RemoveAll(p => (!FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType));
			wplist.RemoveAll(p => p.id == 102322);
			wplist.RemoveAll(p => p.id == 103024);
			wplist.RemoveAll(p => p.id == 104024);
		}
		// Bubble sort ascending by fire; the >= test also swaps equal values, so the last element
		// has the highest fire.
		for (int i = 0; i < wplist.Count; i++)
		{
			for (int j = 0; j < wplist.Count - i - 1; j++)
			{
				if (wplist[j].fire >= wplist[j + 1].fire)
				{
					WeaponInfo tempInfo = wplist[j + 1];
					wplist[j + 1] = wplist[j];
					wplist[j] = tempInfo;
				}
			}

		}
		// An empty list gives id 0, and the result then depends on GetWeaponData(0) returning
		// null.
		if (wplist.Count != 0)
		{
			weaponId = wplist[wplist.Count - 1].id;
		}
		else
		{
			weaponId = 0;
		}
		WeaponData weaponData = StorageManager.Instance.GetWeaponData(weaponId);
		if (weaponData != null)
		{
			return false;
		}
		return true;
	}
	object[] LibaoTimeRefresh(bool hasCallBack, params object[] option)
	{
		// Options hold the reason, the remaining time and the UpdateTime; only the main-page limit
		// timer updates LimitText.
		int reason = (int)option[0];
		int timeTotal = (int)option[1];
		UpdateTime updateTime = (UpdateTime)option[2];
		if (updateTime.TimeID == Constant.MainPageLimitTimeID)
		{
			LimitText.text = StaticVoidCtrl.ConvertTime(timeTotal);
		}
		return null;
	}
	public void Poplibao(int id)
	{
		// Any open package popup is told to close before the new one opens with the id, position
		// v3 and false.
		EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
		PageManager.Instance.PopPage("PackagePopPage", new object[] { id, v3,false });
		PushgitManager.Instance.SetTime(id);
	}
	public void PlayVideoRandom()
	{
		// Opens the random video page once either stage 100120 or stage 200105 has been won.
		if (StageManager.Instance.IsStageLevelWin(100120) || StageManager.Instance.IsStageLevelWin(200105))
		{
			AdvertisingManager.Instance.PopVideoRandomPage();

		}
	}
}
