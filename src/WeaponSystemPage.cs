/*
 * Runs the weapon system page: it builds shop cells for the sniper and shotgun lists, and shows
 * the selected weapon's stats, its ownership or lock state and its 3D model. If the model asset is
 * missing, it downloads the asset first. A selection goes out as dispatcher events, and
 * OnWeaponBtnClick, which is registered only while the page is enabled, refreshes the info panels,
 * the equip state, the name, the model and the cells. CurrentWeaponData is shared state:
 * ShowWeapon moves download listeners onto it, Update polls its downloader for progress, and the
 * bullet toggles write into it. CalcPos records panel positions that EnterWeaponModel,
 * ExitWeaponmodel and OnDisable tween or snap back to. Buying and equipping go through manager
 * requests, and their success callbacks refresh the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Page shown through PageManager; PageBase drives Init, OnExit and OnShowAnimEnd, and Unity drives
/// OnEnable, OnDisable and Update.
/// </summary>
public class WeaponSystemPage : PageBase
{

	/// <summary>
	/// Divisor for Celln in Init; with padding.left 100 and spacing.x 20 the result is (1 + 0.75 +
	/// 0.15) / 4 = 0.475.
	/// </summary>
	public int CellCount = 4;
	/// <summary>
	/// Weapon id currently displayed; set in OnWeaponBtnClick and read by FlushInfo,
	/// RefreshselectUi and RefreshUi, which falls back to ClickWDID while it is 0.
	/// </summary>
	public int ShowWeaponId;
	[Header("Handle Weapon details information control ")]
	public Image LeftBtn;
	public Image RightBtn;
	private int BackPos = -1;

	/// <summary>
	/// Makes RefreshWeaponBottomData request the shop list and build cells only once per page
	/// instance, so re-running Init does not duplicate cells.
	/// </summary>
	private bool IsFirstEnter = true;
	[Header("Handle Weapon Store ")]
	public GameObject weaponItemPrefabs;
	public GameObject vipWeaponItemPrefabs;
	/// <summary>
	/// Holds the sniper and VIP cells; flushnew refreshes as many weaponCells entries as this
	/// object has children.
	/// </summary>
	public GameObject weaponConten;
	public GameObject ShotgunContent;
	/// <summary>
	/// Each panel is given a weapon id and data; a null data argument is passed when showing the
	/// equipped primary.
	/// </summary>
	public WeaponSystemPro[] WeaponPro;
	public float MoveInfoTime = 0.5f;

	[Header("Under sv Cell count")]
	public ScrollRect sc;
	public GridLayoutGroup glp;

	/// <summary>
	/// Every cell AddItems creates, in sorted order, from both containers.
	/// </summary>
	public List<WeaponCell> weaponCells = new List<WeaponCell>();
	/// <summary>
	/// Shop entry of the selected weapon; OnBuyBtnClick buys it and AddItems may preset it from
	/// ShowWeaponNum.
	/// </summary>
	private PurchaseItem _purchaseItem;
	/// <summary>
	/// Set while the scroll arrow is held and cleared on its click, which comes on release; Update
	/// scrolls while it is set.
	/// </summary>
	private bool MoveLeft = false;
	private bool MoveRight = false;
	/// <summary>
	/// Reset to white on every enable and applied to MoneyText when the price is shown or
	/// affordable.
	/// </summary>
	private Color textcolor;
	private float Celln;
	/// <summary>
	/// Number of sorted shop entries plus one; it is the denominator of the scroll step in Move.
	/// </summary>
	private int Count;


	public Player3DShow playershow;

	public RawImage _3Dshow;
	public RenderTexture _3DTexture;


	public GameObject Equipped;
	public GameObject Unfitted;
	public GameObject NoBuy;
	public GameObject NoUnLock;
	public Image MoneyImage;
	public Text MoneyText;
	public Text Locktext;
	public Image UnfittedImage;
	public Image NoBuyImage;
	public Image NoUnLockImage;

	/// <summary>
	/// Id of the last selected weapon; RefreshUi uses it when ShowWeaponId is still 0.
	/// </summary>
	public int ClickWDID;
	/// <summary>
	/// Key in StorageManager.weaponDict of the owned copy of the selected weapon, set by
	/// flushequip; FlushPartRed and the post-purchase PlayerPrefs flag use it.
	/// </summary>
	private int ID;
	/// <summary>
	/// One red-dot image per weapon part; part number i maps to partred[i - 1].
	/// </summary>
	public Image[] partred;

	/// <summary>
	/// True when the selected weapon is not owned or is locked; FlushPartRed then hides every part
	/// dot.
	/// </summary>
	private bool IsLock = false;

	public Color CoinColor;
	public Color JewelColor;
	public Image Vip_BG;
	public GameObject _VIPBTN;
	public Text HaveLeveup;


	public Toggle DuDanTou;
	public Toggle LuDan;
	public Text DuDanTouText;
	public Text MiDanText;

	public GameObject SnipeEnter;
	public GameObject SnipeNoEnter;

	public GameObject ShotGunEnter;
	public GameObject ShotGunNoEnter;

	// 武器的分类
	public GameObject[] signs;

	public Text MaxNum;

	// 底部按钮组

	public GameObject BtnsParent;

	/// <summary>
	/// Weapon whose download state or model is on screen; ShowWeapon removes the listeners on the
	/// old value before replacing it, and Update reads its downloader.
	/// </summary>
	private WeaponData CurrentWeaponData;

	public GameObject weaponDown;
	public Slider weaponDownSlider;
	public Text weaponDownText;

	public GameObject NetworkAnomaly;
	// 武器种类选项卡
	public Text WeaponSGText;
	public Text WeaponSRText;
	public Color WeaponColor;

	public Text CurSnipeNum;
	public Text CurShotGunNum;
	public Transform WeaponSt;
	public Transform WeaponSv;
	/// <summary>
	/// Remembers that EnterWeaponModel hid the NoUnLock panel, so ExitWeaponmodel shows it again
	/// and clears the flag.
	/// </summary>
	private bool IsShowNoUnlock = false;


	public Transform Xuetransform;
	public Transform xueenterpos;
	public Transform xueexitpos;



	/// <summary>
	/// Local rotation the model is given before loading and tweened back to on exiting model view.
	/// </summary>
	public Vector3 _Rotate = new Vector3(340, 8.4f, 19.6f);
	/// <summary>
	/// Local position passed with _Rotate to playershow.RefeshWeaponModel before each model load.
	/// </summary>
	public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);
	/// <summary>
	/// Offset added to the rotate root on entering model view and subtracted on leaving it, so one
	/// enter and one exit cancel out.
	/// </summary>
	public Vector3 WeaponshowVecto = new Vector3(0.5f, 0.5f, 0.5f);


	public Transform _Left;
	public Transform _Right;
	public Transform _WeaponShow;
	public Transform _WeaponMode;

	/// <summary>
	/// The four start positions below are captured by CalcPos; the enter and exit tweens and
	/// OnDisable use them.
	/// </summary>
	private Vector3 _RightV3;
	private Vector3 _LeftV3;
	private Vector3 _WeaponShowV3;
	private Vector3 _WeaponModeV3;
	/// <summary>
	/// True while the model view is open; EnterWeaponModel does nothing while it is set.
	/// </summary>
	private bool IsClick = false;
	/// <summary>
	/// Double-tap window: the first tap sets IsDoubleClick, and Update clears it after doubletime
	/// (0.25 s) counts down.
	/// </summary>
	private bool IsDoubleClick = false;
	private float doubletime = 0.25f;

	public Button EnterModebtn;
	public Text ModelTs;
	public GameObject Mask;
	/// <summary>
	/// Shop order requested by the caller, with -1 for none; when set, it decides the scroll in
	/// Move and is used as a sorted-list index in AddItems.
	/// </summary>
	public int ShowWeaponNum =-1;

	/// <summary>
	/// Player's equipped primary weapon; it may be null after Init, and flushequip and RefreshUi
	/// swap in an empty placeholder instead of null.
	/// </summary>
	private WeaponData PlayerMasterWeaponData;

	/// <summary>
	/// Forwards each toggle change to its handler; the handlers are attached once in OnAwake, not
	/// on every enable.
	/// </summary>
	public override void OnAwake()
	{
		base.OnAwake();
        DuDanTou.onValueChanged.AddListener((v) =>
        {
            DuDanTouOnClick(v);
        });
        LuDan.onValueChanged.AddListener((v) =>
        {
            LuDanOnClick(v);
        });

	}

	/// <summary>
	/// True only while the page is enabled; AddlistenWeaponDownComplete checks it so a download
	/// finishing while the page is hidden does not load the model.
	/// </summary>
	private bool flag;

	/// <summary>
	/// Events are registered here and removed in OnDisable, so the page reacts to selection events
	/// only while it is active.
	/// </summary>
	private void OnEnable()
	{
        textcolor = Color.white ;
        AttachEvent();
		flag = true;
	}

	/// <summary>
	/// Snaps panels back to the positions CalcPos recorded and leaves model view without tweens, so
	/// the next show starts in the normal layout.
	/// </summary>
	private void OnDisable()
	{
		_Right.transform.localPosition = _RightV3;
		_Left.transform.localPosition = _LeftV3;
		_WeaponShow.transform.localPosition = _WeaponShowV3;
		_WeaponMode.transform.localPosition = _WeaponModeV3;
		EnterModebtn.gameObject.SetActive(true);
		_3Dshow.transform.GetComponent<Button>().interactable = false;
		IsClick = false;
		playershow.IsRotate = false;
		ModelTs.enabled = false;
        ModelTs.color = Color.white;
        // Set to white and then given alpha 0, so the DOColor to white in EnterWeaponModel fades
        // the hint in.
        ModelTs.color = new Color(ModelTs.color.r, ModelTs.color.g, ModelTs.color.b, 0);
		DetachEvent();
		// Static, so the reset applies to every instance; with -1, Move falls through to its
		// argument-based branch.
		_WeaponPos = -1;
		flag = false;
	}

	private void OnDestroy()
	{
		// Detaches again in case the page is destroyed while still enabled.
		DetachEvent();
	}

	void AttachEvent()
	{
		// Registers four handlers; DetachEvent must remove the same four with the same method
		// groups.
		EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
		EventDispatcher.RegEvent("WeaponSystem_RefreshRed", RefreshRed);

		EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
	}

	void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
		EventDispatcher.UnRegEvent("WeaponSystem_RefreshRed", RefreshRed);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
	}


	/// <summary>
	/// Last value received through UI_PAY_Judge.
	/// </summary>
	private bool canPay;

	public Text LeveupText;

	public GameObject ShotgunView;
	public GameObject SniperView;

	/// <summary>
	/// Zero-based list position (order - 1) of the selection, passed to the part info page.
	/// </summary>
	private int weaponpos;

	public GameObject gantanhao;
	public GameObject Xue;
	public GameObject yanhuo;
	/// <summary>
	/// Third scroll choice in Move, used after ShowWeaponNum; static, so it is shared by all
	/// instances.
	/// </summary>
	private static int _WeaponPos = -1;

	public Text EquippedText;
	public Text UnfittedText;

	/// <summary>
	/// Accepts no options (equipped weapon), two options (weapon type) or three options (shop
	/// order, weapon type); with any other count only the common setup runs.
	/// </summary>
	public override void Init(params object[] options)
	{
		// The enter button stays non-interactive until OnShowAnimEnd, and the mask stays up until
		// HideMask1 or HideMask clears it.
		EnterModebtn.interactable = false;
		MiDanText.gameObject.SetActive(false);
		DuDanTouText.gameObject.SetActive(false);

		Mask.SetActive(true);
		EnterModebtn.gameObject.SetActive(false);
		_3Dshow.transform.GetComponent<Button>().interactable = false;
		// Records panel positions 0.5 s later; ExitWeaponmodel and OnDisable return the panels to
		// those positions.
		Invoke("CalcPos", 0.5f);
		playershow.IsRotate = false;
		_Right.gameObject.SetActive(true);

		base.Init(options);
		Xuetransform.position = xueenterpos.position;
		// Example: padding.left 40 and spacing.x 20 with CellCount 4 give (1 + 0.3 + 0.15) / 4 =
		// 0.3625.
		Celln = (1+glp.padding.left*0.0075f+glp.spacing.x*0.0075f)/ CellCount;
        // Starts the one-time shop request; its cells are built whenever the callback runs.
        RefreshWeaponBottomData();
		// The equipped primary can be missing, in which case the fixed id 101021 is used for the
		// sniper tab and the scroll below.
		PlayerMasterWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
		if (PlayerMasterWeaponData!=null)
		{
			EnterWeaponSysTemPage(PlayerMasterWeaponData);
			ClickWDID = PlayerMasterWeaponData.weaponInfo.id;
		}

		if (options == null || options.Length == 0)
		{
			// Every stat panel first shows the equipped primary, and FlushInfo replaces this when
			// a selection is processed.
			for (int i = 0; i < WeaponPro.Length; i++)
			{
				WeaponPro[i].init(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary, null);
			}

			if (PlayerMasterWeaponData!=null)
			{
				RefreshWeaponMode((WeaponType)PlayerMasterWeaponData.weaponInfo.type);
			}
			else
			{
				RefreshWeaponMode(WeaponType.Snipe,101021);
			}

			if (PlayerMasterWeaponData!=null)
			{
				// Shop order is 1-based, so order 5 scrolls to position 4.
				Move(DAO<PurchaseItem>.GetById(PlayerMasterWeaponData.weaponInfo.id).order - 1);
			}
			else
			{
				Move(DAO<PurchaseItem>.GetById(101021).order - 1);
			}
		}
		else if (options.Length == 3)
		{
			// The first option is a shop order; the second is cast to WeaponType.
			ShowWeaponNum = (int) options[0];
			var type = (WeaponType) options[1];
			List<PurchaseItem> weaponlist = new List<PurchaseItem>();
			weaponlist = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
			// Keeps only shop_type 1 entries with the requested order and takes the first; if none
			// match, weaponlist[0] throws ArgumentOutOfRangeException.
			weaponlist.RemoveAll(p => p.shop_type != 1);
			weaponlist.RemoveAll(p => p.order!=ShowWeaponNum);
			WeaponInfo mCurInfo = DAO<WeaponInfo>.GetById(weaponlist[0].id);
			RefreshWeaponMode(type,mCurInfo.id);
			Move(DAO<PurchaseItem>.GetById(mCurInfo.id).order - 1);
		}
		else if (options.Length == 2)
		{
			// With a weapon type only, the tab's default choice is used, which reads
			// PlayerMasterWeaponData and needs it to be non-null.
			RefreshWeaponMode((WeaponType)options[0]);
			if (PlayerMasterWeaponData!=null)
			{
				Move(DAO<PurchaseItem>.GetById(PlayerMasterWeaponData.weaponInfo.id).order - 1);
			}
			else
			{
				Move(DAO<PurchaseItem>.GetById(101021).order - 1);
			}
		}

		// Shows owned count over total, taking the total from the child count of each list
		// container, e.g. "3/12".
		CurSnipeNum.text = FrameWork.Singleton<StorageManager>.Instance.GetPlayerSniperNum()+"/"+WeaponSv.childCount;
		CurShotGunNum.text = FrameWork.Singleton<StorageManager>.Instance.GetPlayerShotGunNum() + "/" + WeaponSt.childCount.ToString();

        // Reads CurrentWeaponData, so it depends on the selection sent above having set it.
        InitWeaponMode();

		JudgePaySwitch();
    }

	private void JudgePaySwitch()
	{
		Action<bool> call = (bool judge) =>
		{
		};
		SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(call, "pay_estimate");
	}

	/// <summary>
	/// options[0] is converted with Convert.ToBoolean; the VIP button is only switched while
	/// already visible, so this never shows a hidden button.
	/// </summary>
	private object[] OnRefreshPayBtn(bool hasCallBack, params object[] options)
	{
		canPay = Convert.ToBoolean(options[0]);

		if (_VIPBTN.activeSelf)
		{
			_VIPBTN.SetActive(canPay);
		}

		return null;
	}

	/// <summary>
	/// 根据当前武器数据初始化 子弹类型
	/// </summary>
	void InitWeaponMode()
	{
		if (CurrentWeaponData.weaponInfo.type ==5)
		{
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
	}



	/// <summary>
	/// Switches to the sniper tab. With ID 0 it picks the equipped weapon unless that is type 5, in
	/// which case it picks the current chapter's gold weapon; PlayerMasterWeaponData must be
	/// non-null. It then sends both selection events.
	/// </summary>
	public void SnipeBtnClick(int ID = 0)
	{
		SniperView.SetActive(true);
		ShotgunView.SetActive(false);

		signs[0].SetActive(true);
		signs[1].SetActive(false);

		WeaponSGText.color = WeaponColor;
		WeaponSRText.color = Color.white;

		SnipeEnter.SetActive(true);
		SnipeNoEnter.SetActive(false);

		ShotGunEnter.SetActive(false);
		ShotGunNoEnter.SetActive(true);
		if (ID==0)
		{
			if (PlayerMasterWeaponData.weaponInfo.type !=5)
			{

				EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, PlayerMasterWeaponData.weaponInfo.id);
				EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, PlayerMasterWeaponData.weaponInfo.id);

			}
			else
			{


			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, StoreManager.Instance.GetCurrentChapterGoldWeapon().weaponInfo.id);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, StoreManager.Instance.GetCurrentChapterGoldWeapon().weaponInfo.id);

			}
		}
		else
		{

			// With an explicit id the weapon-button event goes before the cell event, the reverse
			// of the ID 0 branch.
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, ID);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, ID);
		}

	}

	/// <summary>
	/// Mirror of SnipeBtnClick for the shotgun tab: with ID 0 it keeps the equipped weapon only if
	/// it is type 5, otherwise it takes the chapter's shotgun gold weapon.
	/// </summary>
	public void ShotGunBtnClick(int ID = 0)
	{
		SniperView.SetActive(false);
		ShotgunView.SetActive(true);

		signs[0].SetActive(false);
		signs[1].SetActive(true);

		WeaponSGText.color = Color.white;
		WeaponSRText.color = WeaponColor;

		SnipeEnter.SetActive(false);
		SnipeNoEnter.SetActive(true);

		ShotGunEnter.SetActive(true);
		ShotGunNoEnter.SetActive(false);
		if (ID==0)
		{
			if (PlayerMasterWeaponData.weaponInfo.type == 5)
			{

				EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, PlayerMasterWeaponData.weaponInfo.id);
				EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, PlayerMasterWeaponData.weaponInfo.id);

			}
			else
			{


			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, StoreManager.Instance.GetCurrentChapterShotGunGoldWeapon().weaponInfo.id);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, StoreManager.Instance.GetCurrentChapterShotGunGoldWeapon().weaponInfo.id);

			}
		}
		else
		{
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, ID);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, ID);
		}

	}

	/// <summary>
	/// Any type other than Shotgun opens the sniper tab; ID 0 lets the tab pick its default weapon.
	/// </summary>
	void RefreshWeaponMode(WeaponType weaponType,int ID = 0)
	{
		if (weaponType == WeaponType.Shotgun)
		{
			ShotGunBtnClick(ID);
		}
		else
		{
			SnipeBtnClick(ID);
		}
	}

	public void ChangeBulletType()
	{

	}

	/// <summary>
	/// 记录各面板的初始位置
	/// </summary>
	public void CalcPos()
	{

		EnterModebtn.gameObject.SetActive(true);
		_3Dshow.transform.GetComponent<Button>().interactable = false; 
		_RightV3 = _Right.transform.localPosition;
		_LeftV3 = _Left.transform.localPosition;
		_WeaponModeV3 = _WeaponMode.localPosition;
		_WeaponShowV3 = _WeaponShow.transform.localPosition;
	}

	// 底部武器信息栏
	void RefreshWeaponBottomData()
	{
		if (IsFirstEnter)
		{
            StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon,
                    (List<int[]> goodsList) =>
                    {
                        AddItems(goodsList);
                    },
                    (int ec, string em) =>
                    {
                    });
            
			IsFirstEnter = false;
		}
	}
	/// <summary>
	/// Builds store cells from the goods list: it looks up each id's PurchaseItem, keeps entries
	/// with a non-zero limit, sorts them by order and creates a cell per entry.
	/// </summary>
	private void AddItems(List<int[]> goodsList)
	{
		List<PurchaseItem> TList = new List<PurchaseItem>();
		for (int i = 0; i < goodsList.Count; i++)
		{
			PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(goodsList[i][0]);
			if (purchaseItem.limit != 0)
			{
				TList.Add(purchaseItem);
			}
		}
		// Bubble sort by ascending order; the >= comparison also swaps equal orders. Example:
		// orders 3, 1, 2 become 1, 2, 3 after two passes.
		for (int j = 0; j < TList.Count; j++)
		{
			for (int k = 0; k < TList.Count - 1 - j; k++)
			{
				if (TList[k].order >= TList[k + 1].order)
				{
					var tem = TList[k + 1];
					TList[k + 1] = TList[k];
					TList[k] = tem;
				}
			}
		}
		float VipCount = 0;
		int CommonCount = 0;
		int ShotgunCount = 0;
		// 初始化武器cell
		for (int m = 0; m < TList.Count; m++)
		{
			var purchaseItem = TList[m];
			var weaponInfo = DAO<WeaponInfo>.GetById(purchaseItem.id);
			// Entries that are neither s_type 3 nor type 5 get a plain cell in weaponConten;
			// s_type 3 gets a VIP cell in the same container; type 5 goes to ShotgunContent. An
			// entry with both s_type 3 and type 5 gets one cell in each container.
			if (weaponInfo.s_type!=3 && weaponInfo.type!=5)
			{
				var item = GameObject.Instantiate(weaponItemPrefabs) as GameObject;
				item.transform.SetParent(weaponConten.transform, false);
				// The index m passed to each cell is its position in the sorted list shared by
				// both containers, not its position within one container.
				item.GetComponent<WeaponCell>().Init(purchaseItem, m);
				item.transform.localScale = Vector3.one;
				weaponCells.Add(item.GetComponent<WeaponCell>());
				CommonCount ++;
			}
			if (weaponInfo.s_type == 3)
			{
				var item = GameObject.Instantiate(vipWeaponItemPrefabs) as GameObject;
				item.transform.SetParent(weaponConten.transform, false);
				item.GetComponent<WeaponCell>().Init(purchaseItem, m);
				VipCount++;
				item.transform.localScale = Vector3.one;
				weaponCells.Add(item.GetComponent<WeaponCell>());
			}

			if (weaponInfo.type ==5)
			{
				var item = GameObject.Instantiate(weaponItemPrefabs) as GameObject;
				item.transform.SetParent(ShotgunContent.transform, false);
				item.GetComponent<WeaponCell>().Init(purchaseItem, m);
				item.transform.localScale = Vector3.one;
				weaponCells.Add(item.GetComponent<WeaponCell>());
				ShotgunCount ++;
			}

		}
		// ShowWeaponNum is used here as an index into the sorted list; a value at or beyond its
		// count throws.
		if (ShowWeaponNum >= 0)
		{
			_purchaseItem = TList[ShowWeaponNum];
		}

		GridLayoutGroup gp = weaponConten.GetComponent<GridLayoutGroup>();
		float ItemWidth = weaponItemPrefabs.GetComponent<RectTransform>().rect.width;
		float ItemWidth2 = gp.cellSize.x * TList.Count - ((gp.padding.left + TList.Count * gp.spacing.x)+920);
		weaponConten.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemWidth2, 0);
		Count = TList.Count+1;
		// The width that stays is 250 per sniper or VIP cell, so 10 such cells give a content
		// width of 2500.
		weaponConten.GetComponent<RectTransform>().sizeDelta = new Vector2(250 * (VipCount + CommonCount), 0);
		// Fewer than six shotgun cells shrink the content to a -500 size delta; six or more give
		// 250 each, e.g. 8 cells give 2000.
		if (ShotgunCount < 6)
		{
			ShotgunContent.GetComponent<RectTransform>().sizeDelta = new Vector2(-500, 0);
		}
		else
		{
			ShotgunContent.GetComponent<RectTransform>().sizeDelta = new Vector2(250*ShotgunCount, 0);
		}

	}
	/// <summary>
	/// A part upgrade elsewhere triggers a full RefreshUi so the equip state and counts match
	/// storage.
	/// </summary>
	private object[] OnPartUpGrade(bool hasCallback, params object[] options)
	{
		RefreshUi();
		return null;
	}

	/// <summary>
	/// Does nothing until flushequip has set PI for an unowned weapon. It resets the price color to
	/// textcolor when gold (price_type 1) or diamonds (price_type 2) cover the price, and otherwise
	/// leaves the color as it is.
	/// </summary>
	private object[] RefreshRed(bool hasCallback, params object[] options)
	{
		if (PI == null)
		{
			return null;
		}

		if (MoneyText == null)
		{
			return null;
		}

		if (PI.price_type == 1)
		{
			if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold >= PI.price)
			{
				MoneyText.color = textcolor;
			}
		}
		else if (PI.price_type == 2)
		{
			if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond >= PI.price)
			{
				MoneyText.color = textcolor;
			}
		}
		return null;
	}

	/// <summary>
	/// cell点击抛出事件
	/// </summary>
	private object[] OnWeaponBtnClick(bool hasCallback, params object[] options)
	{
		var weaponInfo = DAO<WeaponInfo>.GetById((int)options[0]);
		var name = weaponInfo.prefab_name;

		if (FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.IsDownloadingAsset(name))
		{
			CurrentWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetLocalWeaponData((int)options[0]);
			weaponDown.SetActive(true);
			playershow.gameObject.SetActive(false);
			Debug.Log("xxx");
		}
		else if (FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.IsWillDownloadAsset(name))
		{
			CurrentWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetLocalWeaponData((int)options[0]);
			weaponDown.SetActive(true);
			playershow.gameObject.SetActive(false);
			Debug.Log("xxx");
		}
		else
		{
			// Blocks input for 0.3 s while the refresh runs.
			Mask.SetActive(true);
			StartCoroutine(HideMask1());
			ShowWeaponId = (int) options[0];
			_purchaseItem = DAO<PurchaseItem>.GetById(ShowWeaponId);
			int order = _purchaseItem.order-1;
			int weaponcount = weaponCells.Count;
			ClickWDID = _purchaseItem.id;
			// flushequip runs before ShowWeapon, so ID, clicknumber and PI already describe the
			// new selection when the model starts loading.
			FlushInfo();
			flushequip(ShowWeaponId);
			RefreshselectUi();
			ShowWeapon(ShowWeaponId);
			weaponpos = order;
			flushnew();
		}


		return null;
	}

	/// <summary>
	/// Lifts the input mask after 0.3 s through the hot-update coroutine helper.
	/// </summary>
	private IEnumerator HideMask1()
	{
		yield return FrameWork.HotUpdate.CoroutineUtil.WaitTime(0.3f);
		Mask.SetActive(false);
	}


	/// <summary>
	/// Flashes the PageManager black mask, moves the download listeners from the previous
	/// CurrentWeaponData to the new one, and then either starts or joins the download or loads the
	/// model.
	/// </summary>
	public void ShowWeapon(int id)
	{
		var BlackMask = FrameWork.Singleton<PageManager>.Instance.blackMask.GetComponent<Image>();
		// The mask starts transparent, and BlackList hides it again and restores full alpha for
		// its next use.
		BlackMask.color = new Color(0, 0, 0, 0);
		BlackMask.gameObject.SetActive(true);
		StartCoroutine(BlackList(BlackMask));

		WeaponInfo info = DAO<WeaponInfo>.GetById(id);
		string WeaponName = info.prefab_name;
	    if (CurrentWeaponData!=null)
	    {
	        CurrentWeaponData.UnRegistrationDownLoad((loading =>
	        {
	            AddlistenWeaponDownLoading(loading);
	        }));
                   
	        CurrentWeaponData.UnRegistrationDownLoadComplete((com =>
	        {
	            AddlistenWeaponDownComplete(com); 
	        }));
	        CurrentWeaponData.UnRegistrationDownloadNetFail(NetFail);
	        CurrentWeaponData.UnRegistrationDownloadNetNormal(NetNormal);
	    }
             




		// Once the new data is assigned, Update and the download callbacks track this weapon.
		CurrentWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetLocalWeaponData(id);

		if (!(CurrentWeaponData.IsWeaponDownloaded()))
		{
            Debug.Log("未下载武器 开始下载："+ CurrentWeaponData.weaponInfo.prefab_name);

            CurrentWeaponData.RegistrationDownLoadComplete((com =>
            {
                AddlistenWeaponDownComplete(com);
            }));

            CurrentWeaponData.RegistrationDownLoad((loading =>
            {
                AddlistenWeaponDownLoading(loading);
            }));
            CurrentWeaponData.RegistrationDownloadNetFail(NetFail);
            CurrentWeaponData.RegistrationDownloadNetNormal(NetNormal);


			weaponDown.SetActive(true);
			// Starts the download only if it is not already running, so reselecting a weapon does
			// not start a second download.
			if (!(CurrentWeaponData.IsDownloading()))
			{
				CurrentWeaponData.StartWeaponDown();
			}
			weaponDownText.gameObject.SetActive(true);
			// Bottom buttons and the model are hidden until AddlistenWeaponDownComplete shows them
			// again.
			BtnsParent.SetActive(false);
			playershow.gameObject.SetActive(false);
            Debug.Log(CurrentWeaponData.weaponInfo.id);
			//隐藏button
			EnterModebtn.gameObject.SetActive(false);
		}
		else
		{
            Debug.Log("已经下载武器 开始加载："+ CurrentWeaponData.weaponInfo.prefab_name);
			weaponDown.SetActive(false);
			EnterModebtn.gameObject.SetActive(true);
			WaitInitModel(CurrentWeaponData.weaponInfo.id);
			BtnsParent.SetActive(true);
		}
	}

	/// <summary>
	/// Network recovered: the error panel is hidden and the progress slider and text are shown
	/// again.
	/// </summary>
	private void NetNormal(string obj)
	{
		NetworkAnomaly.SetActive(false);
		weaponDownSlider.gameObject.SetActive(true);
		weaponDownText.gameObject.SetActive(true);
		Debug.Log("weaponDownText       ------------2");
	}

	/// <summary>
	/// Network failure: the progress widgets are replaced by the anomaly panel; Update keeps the
	/// text hidden while that panel is active.
	/// </summary>
	private void NetFail(string obj)
	{
		NetworkAnomaly.SetActive(true);
		weaponDownSlider.gameObject.SetActive(false);
		weaponDownText.gameObject.SetActive(false);
	}

	/// <summary>
	/// The progress argument is not read; TotalProgress is a 0 to 1 fraction shown as a rounded
	/// percent, so 0.456 becomes "46%".
	/// </summary>
	void AddlistenWeaponDownLoading(string progress)
	{
		 weaponDownText.gameObject.SetActive(true);
		weaponDownSlider.value=CurrentWeaponData.GetWeaponMultiDownloader().TotalProgress;
		weaponDownText.text = string.Format("{0}%", ((CurrentWeaponData.GetWeaponMultiDownloader().TotalProgress) * 100).ToString("F0"));
	   
	}

	/// <summary>
	/// Acts only when the finished asset name matches the current weapon and the page is enabled,
	/// so a late completion for a weapon the player has moved past is ignored.
	/// </summary>
	void AddlistenWeaponDownComplete(string name)
	{
		if (CurrentWeaponData.weaponInfo.prefab_name == name)
		{
			if (flag == true)
			{
				weaponDown.SetActive(false);
				EnterModebtn.gameObject.SetActive(true);
				WaitInitModel(CurrentWeaponData.weaponInfo.id);
				BtnsParent.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Uses real time, so the 0.2 s flash is the same under any Time.timeScale.
	/// </summary>
	private IEnumerator BlackList(Image bm)
	{
		yield return new WaitForSecondsRealtime(.2f);
		bm.gameObject.SetActive(false);
		bm.color = new Color(0, 0, 0, 1);
	}

	/// <summary>
	/// 初始化武器
	/// </summary>
	/// <param name="id"></param>
	void WaitInitModel(int id)
	{
		playershow.RefeshWeaponModel(_Postation, _Rotate);
		playershow.RefreshWeapon(id, () =>
		{
			playershow._weaponParent.SetActive(true);
			playershow.gameObject.SetActive(true);
			_3Dshow.texture = _3DTexture;
			bool IsVip = false;
			// The two fixed ids 102522 and 103522 turn on the VIP background and the VIP rotation
			// mode.
			if (id == 102522|| id==103522)
			{
				IsVip = true;
				Vip_BG.enabled = true;
			}
			else
			{
				Vip_BG.enabled = false;
			}
			playershow.startRote(IsVip);
			// Finds the animator through the fixed "Player3D/WeaponModel/RotateRoot" path and the
			// root's first child; if any of these is missing, this throws.
			Animator animator = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0).GetComponentInChildren<Animator>();
			animator.CrossFadeInFixedTime("WeaponPartShow", 0);

			if (Xue != null)
			{
				// Each extra effect is shown only for its one fixed weapon id and hidden for every
				// other weapon.
				if (id==102322)
				{
					Xue.SetActive(true);
				}
				else
				{
					Xue.SetActive(false);
				}
			}

			if (yanhuo != null)
			{
				if (id == 103024)
				{
					yanhuo.SetActive(true);
				}
				else
				{
					yanhuo.SetActive(false);
				}
			}

        }, 0);
	}
	/// <summary>
	/// No bounds check; an index at or beyond weaponCells.Count throws.
	/// </summary>
	WeaponCell GetWeaponCellByIndex(int index)
	{
		return weaponCells[index];
	}

	/// <summary>
	/// Sets the list's horizontal scroll, using the first available of ShowWeaponNum, _WeaponPos or
	/// the argument. Example: padding 20, spacing 10, Count 11 give n = 1.3 / 11 ≈ 0.118, so index
	/// 4 scrolls to 0.473. Values above 1 clamp to 1, with no lower clamp.
	/// </summary>
	void Move(float clicknumint)
	{
		if (ShowWeaponNum !=-1)
		{
			float n = (1+glp.padding.left * 0.01f+glp.spacing.x * 0.01f) / Count;
			sc.horizontalNormalizedPosition = (n * ShowWeaponNum > 1) ? 1 : n * ShowWeaponNum;
		}
		else if (_WeaponPos != -1)
		{
			float n = (1 + glp.padding.left * 0.01f + glp.spacing.x * 0.01f) / Count;
			sc.horizontalNormalizedPosition = (n * _WeaponPos > 1) ? 1 : n * _WeaponPos;
		}
		else
		{
			// Uses 0.0105 for spacing where the other branches use 0.01.
			float n = (1+glp.padding.left * 0.01f+glp.spacing.x * 0.0105f) / Count;
			sc.horizontalNormalizedPosition = (n * clicknumint > 1) ? 1 : n * clicknumint;
		}
	}

	/// <summary>
	/// 刷新cell
	/// </summary>
	void flushnew()
	{
		var cells = weaponConten.transform.childCount;
		for (int i = 0; i < cells; i++)
		{
			GetWeaponCellByIndex(i).flush();
		}
	}

	/// <summary>
	/// Parts are numbered from 1 for StorageManager.PartRed and stored from 0 in partred; a locked
	/// or unowned weapon shows no dots.
	/// </summary>
	public void FlushPartRed()
	{
		for (int i = 1; i <= partred.Length; i++)
		{
			if (IsLock)
			{
				partred[i - 1].enabled = false;
			}
			else
			{
				bool a1 = FrameWork.Singleton<StorageManager>.Instance.PartRed(ID, i);
				if (a1)
				{
					partred[i - 1].enabled = true;
				}
				else
				{
					partred[i-1].enabled = false;
				}
			}
		}
	}

	public Vector3 LockV3;
	public Vector3 UnLockV3;

	private PurchaseItem PI;
	public Image[] _Bolt;
	public Color _BoltColor;


	/// <summary>
	/// Colors the bolt icons from isbolt, finds the owned copy of the weapon, and switches among
	/// the equipped, unfitted, buy and locked panels from ownership and the purchase lock.
	/// </summary>
	private void flushequip(int id)
	{
		var t = DAO<WeaponInfo>.GetById(id);
		// With isbolt 1, the first icon is white and the rest use _BoltColor; otherwise the first
		// uses _BoltColor and the rest are white.
		if (t.isbolt == 1)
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
		bool have = false;
		// Scans every stored weapon; if several match, the last one sets clicknumber and ID.
		foreach (var keyvalue in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
		{
			if (keyvalue.Value.weaponInfo.id == id)
			{
				have = true;
				clicknumber = keyvalue.Value.props.id;
				ID = keyvalue.Key;
			}
		}
		PurchaseLock IsLockPurchase = StoreManager.Instance.IsLockPurchase(id);
		// Ownership is checked when the purchase is unlocked or UnlockType is 0; every other case
		// goes to the locked-panel switch.
		if (IsLockPurchase.islock || IsLockPurchase.UnlockType==0)
		{
			_VIPBTN.SetActive(false);

			if (have)
			{
				// Re-reads the primary so a weapon equipped since Init counts as equipped; the
				// empty placeholder lets the id comparison run without a null check.
				PlayerMasterWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
				if (PlayerMasterWeaponData==null)
				{
					PlayerMasterWeaponData = new WeaponData();
					PlayerMasterWeaponData.weaponInfo = new WeaponInfo();
				}
				if (id == PlayerMasterWeaponData.weaponInfo.id)
				{
					IsLock = false;
					Equipped.SetActive(true);
					EquippedText.text = Localization.Instance.GetText("Equip005");
					Unfitted.SetActive(false);
					NoBuy.SetActive(false);
					NoUnLock.SetActive(false);
				}
				else
				{
					IsLock = false;
					Equipped.SetActive(false);
					Unfitted.SetActive(true);
					UnfittedText.text = Localization.Instance.GetText("Equip004");
					NoBuy.SetActive(false);
					NoUnLock.SetActive(false);
				}
			}
			else
			{
				IsLock = true;
				Equipped.SetActive(false);
				Unfitted.SetActive(false);
				NoBuy.SetActive(true);
				NoUnLock.SetActive(false);
				// PI is set only for an unowned, unlocked weapon; RefreshRed reads it afterwards.
				PI = DAO<PurchaseItem>.GetById(id);
				MoneyText.color = textcolor;
				switch (PI.price_type)
				{
					case 1: //金币
						MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gold");
						MoneyImage.color = CoinColor;
						break;
					case 2: //钻石
						MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gem");
						MoneyImage.color = JewelColor;
						// A diamond price above the player's balance sets
						// PushgitManager.IsPushCoin, and an affordable price clears it.
						if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < PI.price)
						{
							PushgitManager.Instance.IsPushCoin = true;
						}
						else
						{
							PushgitManager.Instance.IsPushCoin = false;
						}
						break;
					default:
						break;
				}

				MoneyText.text = PI.price.ToString();
			}
		}
		else
		{
			IsLock = true;
			Equipped.SetActive(false);
			Unfitted.SetActive(false);
			NoBuy.SetActive(false);
			NoUnLock.SetActive(true);
			// The shown name is replaced for every locked weapon, and the task branch below hides
			// it as "???".
			NoUnLockImage.sprite = ResUtil.GetEquipIcon("4");
			WeaponName.Text = Localization.Instance.GetText(DAO<WeaponInfo>.GetById(id).name);
			switch (IsLockPurchase.UnlockType)
			{
				case UnLockType.LockType_Achievement:
					Achivement cheivethieveConf = DAO<Achivement>.GetById(IsLockPurchase.num);
                    Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), Localization.Instance.GetText(cheivethieveConf.title));
					_VIPBTN.SetActive(false);
					break;
				// The text names the chapter of the level after the required one; the chapter icon
				// is shown only while that level is locked, and a missing stage config shows "??".
				case UnLockType.LockType_Stage:
					StageLevel stageLevel = DAO<StageLevel>.GetById(IsLockPurchase.num);
					int star2;
					int curStar2;
					if (stageLevel != null)
					{
						if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelLocked(stageLevel.id, out star2, out curStar2))
						{
							NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
							NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = true;
							StageLevel stageLevelx = FrameWork.Singleton<StageManager>.Instance.NextLevelID(stageLevel.id);
							Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), stageLevelx.chapter_id);
						}
						else
						{
							NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
							NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
							StageLevel stageLevelx = FrameWork.Singleton<StageManager>.Instance.NextLevelID(stageLevel.id);
							Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), stageLevelx.chapter_id);
						}
					}
					else
					{
						Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), "??");
					}
					_VIPBTN.SetActive(false);
					break;
				// Task unlocks show a fixed text, a non-interactive button and a hidden name.
				case UnLockType.LockType_Task:
                    Locktext.text = Localization.Instance.GetText("mp30");
					NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = false;
					NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
					WeaponName.Text = "???";
					_VIPBTN.SetActive(false);
					break;
				// VIP unlocks show the VIP button only when the player is not VIP; GoVip opens the
				// club page from it.
				case UnLockType.LockType_VIP:
					NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
					NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
					Locktext.text = string.Format(Localization.Instance.GetText("Member23"));
					if (FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
					{
						_VIPBTN.SetActive(false);
					}
					else
					{
						_VIPBTN.SetActive(true);
					}
					break;
				default:
					break;
			}
		}
	}

	public void GoVip()
	{
		FrameWork.Singleton<PageManager>.Instance.PopPage("VIPGameClubPage");
	}

	public Label WeaponName;

	/// <summary>
	/// Re-reads the primary with the same empty-placeholder fallback, shows its name, refreshes the
	/// equip state for the selection and recomputes the owned counts.
	/// </summary>
	private void RefreshUi()
	{
		PlayerMasterWeaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
		if (PlayerMasterWeaponData == null)
		{
			PlayerMasterWeaponData = new WeaponData();
			PlayerMasterWeaponData.weaponInfo = new WeaponInfo();
		}
		WeaponName.Text = Localization.Instance.GetText(PlayerMasterWeaponData.weaponInfo.name);
		if (ShowWeaponId == 0)
		{
			ShowWeaponId = ClickWDID;
		}
		flushequip(ShowWeaponId);
		CurSnipeNum.text = FrameWork.Singleton<StorageManager>.Instance.GetPlayerSniperNum() + "/" + WeaponSv.childCount;
		CurShotGunNum.text = FrameWork.Singleton<StorageManager>.Instance.GetPlayerShotGunNum() + "/" + WeaponSt.childCount.ToString();
	}

	/// <summary>
	/// 用默认数据刷新选中武器的名称
	/// </summary>
	private void RefreshselectUi()
	{
		var prop = new WeaponSrvData();
		prop.id = 0;
		prop.weapon_id = ShowWeaponId;
		prop.lv = 1;
		prop.star = 1;
		prop.rev_id = 1101;
		prop.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
		WeaponData weapon = new WeaponData();
		weapon.Init(prop);
		float long1 = 0;
		float long2 = 0;
		float weight = 0;
		float caliber = 0;
		float near = 0;
		float speed = 0;

		// Index 0 of widgets is skipped; parts 1 to 5 are summed, and caliber keeps the last
		// part's value.
		for (int i = 1; i < 6; i++)
		{
			for (int j = 1; j <= weapon.props.widgets[i]; j++)
			{
				int a = weapon.weaponInfo.id * 100 + i * 10 + j;
				WeaponPartInfo part = DAO<WeaponPartInfo>.GetById(a);
				long1 += part.gun_length;
				long2 += part.gunbarrel_length;
				weight += part.gun_weight;
				caliber = part.gunbarrel_caliber;
				near += part.effective_range;
				speed += part.muzzle_velocity;
			}
		}
		if (DAO<PurchaseItem>.GetById(weapon.weaponInfo.id).unlock_type != 3)
		{
			WeaponName.Text = Localization.Instance.GetText(weapon.weaponInfo.name);
		}
		
	}

	/// <summary>
	/// Uses the player's stored copy of the selected weapon if one exists; otherwise it builds the
	/// same level-1 default as RefreshselectUi. Every stat panel gets the result.
	/// </summary>
	public void FlushInfo()
	{
		var prop = new WeaponSrvData();
		prop.id = 0;
		prop.weapon_id = ShowWeaponId;
		prop.lv = 1;
		prop.star = 1;
		prop.rev_id = 1101;
		prop.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
		WeaponData weapon = null;
		foreach (var keyvalue in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
		{
			if (keyvalue.Value.weaponInfo.id == ShowWeaponId)
			{
				weapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(keyvalue.Key);
			}
		}
		if (weapon == null)
		{
			weapon = new WeaponData();
			weapon.Init(prop);
		}
		for (int i = 0; i < WeaponPro.Length; i++)
		{
			WeaponPro[i].init(ShowWeaponId, weapon);
		}
	}

	/// <summary>
	/// Cleared after a purchase so backbtn no longer sends IssHOWRed false.
	/// </summary>
	bool IsSend = true;


	/// <summary>
	/// 返回按钮 点击事件
	/// </summary>
	public void backbtn()
	{
		playershow.Deletemodel();
		if (IsSend)
		{
			EventDispatcher.SendEvent("IssHOWRed", false);
		}
		FrameWork.Singleton<PageManager>.Instance.Back();
	}

	/// <summary>
	/// 顶部购买
	/// </summary>
	public void OnBuyBtnClick()
	{
		if (FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView(_purchaseItem))
		{
			if (_buyingCount == 0)
			{
				_buyingCount++;
			}
			FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, (awards) =>
			{

                // On success it reports the purchase through the SDK manager, refreshes equip
                // state, part dots and cells, and plays the reward effects.
                SDK.SniperSDKMgr.GetInstance().UmengManager.WeaponBuy(_purchaseItem.id);
					flushequip(ShowWeaponId);
					FlushPartRed();
					EventDispatcher.SendEvent("IssHOWRed", true);
					IsSend = false;
					flushnew();
					// ID was just reset by flushequip, so the flag is stored under the new owned
					// weapon's storage key.
					PlayerPrefs.SetInt(ID.ToString(), 1);
					// Price type picks the particle effect in AnimatorUP.
					type = _purchaseItem.price_type;
					// Stopping by name before starting keeps only one AnimatorUP running.
					StopCoroutine("AnimatorUP");
					StartCoroutine("AnimatorUP");
					FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success, true, 1, false);
					EventDispatcher.SendEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, _purchaseItem);
				RefreshUi();

			},
			(ec, em) =>
			{
			});
		}
	}

	private int type;
	public GameObject GunUpAni;


	public ParticleSystem Gold;
    
	public ParticleSystem Jewel;

	/// <summary>
	/// After a short delay it plays the gold particles for price type 1 and the jewel particles for
	/// any other type.
	/// </summary>
	private IEnumerator AnimatorUP()
	{
		yield return new WaitForSeconds(.01f);
		if (type == 1)
		{
			Gold.gameObject.SetActive(true);
			Gold.Play();
		}
		else
		{
			Jewel.gameObject.SetActive(true);
			Jewel.Play();

		}

	}

	private bool IsLimitBuyCount()
	{
		return _purchaseItem.limit != 0;
	}

	private int _buyingCount;


	private int clicknumber;

	/// <summary>
	/// During the part-upgrade tutorial the part id is forced to 3; the model is removed before the
	/// part page opens with the part, the stored weapon id and the list position.
	/// </summary>
	public void partbtn(int partid)
	{
		FrameWork.Singleton<HudManager>.Instance.PopWaitView();
		FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelayFull(0.2f);
		if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialUpgradeWeaponPart)
		{
			partid = 3;
		}
		playershow.Deletemodel();
		FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage", partid, clicknumber, weaponpos);
	}
	/// <summary>
	/// 装备武器按钮点击
	/// </summary>
	public void ReplaceBtnClicked()
	{
		FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(0.5f);
		PurchaseItem item = DAO<PurchaseItem>.GetById(clicknumber);
		if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(item.unlock_num))
		{
			StageLevel conf = DAO<StageLevel>.GetById(item.unlock_num);
			SimplePopPage.Options options = new SimplePopPage.Options();
			options.style = SimplePopPage.Style.OneBtn;
			options.title = string.Empty;
			options.content = string.Format(Localization.Instance.GetText("Weapon040"), conf.chapter_id);
			options.tipMBtn = Localization.Instance.GetText("Equip014");
			options.actionMBtn = () =>
			{
			};
			FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
		}

		else
		{
			FrameWork.Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, clicknumber, () =>
			{
				// After equipping, the model shakes, the UI refreshes and every stat panel is
				// reset to the new primary.
				playershow.ModelDoudong();
				RefreshUi();
				for (int i = 0; i < WeaponPro.Length; i++)
				{
					WeaponPro[i].init(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary, null);
				}
				FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip, true, 1f, false);
			},
			(ec, em) =>
			{
			});
                
		}
        
	}

	/// <summary>
	/// Release ends the scrolling that OnLeftPress started.
	/// </summary>
	public void OnLeftBtnClick()
	{
		MoveLeft = false;
	}

	public void OnRightBtnClick()
	{
		MoveRight = false;
	}

	/// <summary>
	/// Update scrolls left by 0.01 per frame while this flag stays set.
	/// </summary>
	public void OnLeftPress()
	{
		MoveLeft = true;
	}

	public void OnRightPress()
	{
		MoveRight = true;
	}


	public void ShopPage()
	{
		FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS",0);
	}

	public void ShopJewelPage()
	{
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
    }

    /// <summary>
    /// Once stage 100104 is won, while VIP popups are allowed and the player has neither VIP nor
    /// test VIP, a positive pay_estimate switch opens the free VIP popup with a 600 cooldown.
    /// Otherwise the weapon's max power is passed to PushgitManager.
    /// </summary>
    public void EnterWeaponSysTemPage(WeaponData info)
    {
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104) && FrameWork.Singleton<PushgitManager>.Instance.IsPopVip && !FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.hasSubTestVip && !FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
        {
            Action<bool> call = (bool judge) =>
            {
                if (judge)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("FreeVipPopPage_One");
                    PushgitManager.Instance.SetVipTimeCD(600);
                }
            };
            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(call, "pay_estimate");
        }
        else
        {
            if (info != null)
            {
                PushgitManager.Instance.OnEnterWeaponSystemPage(info.CalcWeaponMaxPower(info.weaponInfo));
            }
        }
    }
	/// <summary>
	/// A single tap only arms the 0.25 s window; a second tap inside it closes the model view when
	/// IsClick is set, or sets IsClick otherwise.
	/// </summary>
	public void ClickWeaponModel()
	{
		if (IsDoubleClick)
		{
			if (!IsClick)
			{
				IsClick = true;
			}
			else
			{
				ExitWeaponmodel();
			}
		}
		IsDoubleClick = true;
	}

	/// <summary>
	/// Tweens the side, mode and show panels back to their CalcPos positions over 0.5 s, restores
	/// the model's rotation and offset, and clears the model-view state.
	/// </summary>
	private void ExitWeaponmodel()
	{
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1f, false);
		Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0);
		tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;

        FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(.6f);
        _Right.transform.DOLocalMoveX(_RightV3.x, 0.5f);
		_Left.transform.DOLocalMoveX(_LeftV3.x, 0.5f);
		FrameWork.Singleton<PageManager>.Instance.topMenu.Down();
		_WeaponMode.transform.DOLocalMoveX(_WeaponModeV3.x, 0.5f);
		// The enter button and the blood marker return only after the show panel finishes moving
		// back.
		_WeaponShow.transform.DOLocalMoveY(_WeaponShowV3.y, 0.5f).OnComplete(()=> {
			EnterModebtn.gameObject.SetActive(true);
			FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
			Xuetransform.transform.DOMove(xueenterpos.position,0.25f);
		});

		if (IsShowNoUnlock)
		{
			NoUnLock.SetActive(true);
			IsShowNoUnlock = false;
		}

		// A 2 s tween from the page to its own position works as a timer that re-enables auto
		// rotation; its id lets other code kill it.
		transform.DOMove(transform.position, 2f).OnComplete(() =>
		{
			tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;
		}).SetId("WeaponSystemPageWeaponRotate");
		if (tf != null)
		{
			playershow.KillDo();
			tf.DOLocalRotate(_Rotate, 0.25f, RotateMode.Fast).OnComplete(() =>
			{
				tf.DOKill();
			});
			float z = tf.parent.transform.localPosition.z;
			// Moves the root back by WeaponshowVecto only when IsClick was set, which undoes
			// EnterWeaponModel's offset.
			if (IsClick)
			{
				tf.parent.DOLocalMove(tf.parent.transform.localPosition - WeaponshowVecto, 0.1f);

			}

		}
		_3Dshow.transform.GetComponent<Button>().interactable = false;
		IsClick = false;
		playershow.IsRotate = false;
		ModelTs.enabled = false;
		ModelTs.color = Color.white;
		ModelTs.color = new Color(ModelTs.color.r, ModelTs.color.g, ModelTs.color.b, 0);
	}

	/// <summary>
	/// Ignored while the download panel is shown. It shifts the side and mode panels 2000 units
	/// away, moves the model forward by WeaponshowVecto and fades in the hint. The 3D button
	/// becomes clickable only after the fade ends.
	/// </summary>
	public void EnterWeaponModel()
	{
		if (weaponDown.activeSelf)
		{
			return;
		}
		if (!IsClick)
		{
			Xuetransform.transform.position = xueexitpos.position;
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(.6f);
            Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot");
			tf.DOLocalMove(tf.transform.localPosition + WeaponshowVecto, 0.75F);
			tf.GetChild(0).DOLocalRotate(Vector3.zero, 1f);
			tf.GetComponent<ItemAutoRotate>()._beRotate = true;
			_Right.transform.DOLocalMoveX(_RightV3.x - 2000, 0.5f);
			_Left.transform.DOLocalMoveX(_LeftV3.x + 2000, 0.5f);
			_WeaponMode.transform.DOLocalMoveX(_WeaponModeV3.x - 2000, 0.5f);
			// Hides the locked panel during model view and records that, so ExitWeaponmodel can
			// restore it.
			if (NoUnLock.gameObject.activeSelf)
			{
				NoUnLock.SetActive(false);
				IsShowNoUnlock = true;
			}
			FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1f, false);
			FrameWork.Singleton<PageManager>.Instance.topMenu.Up();
			if (_WeaponShow.gameObject.activeSelf)
			{
				Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@_WeaponShowV3.y" + _WeaponShowV3.y);
				_WeaponShow.transform.DOLocalMoveY(_WeaponShowV3.y - 300, 0.5f).OnComplete(() =>
				{
                    FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                    ModelTs.enabled = true;
					ModelTs.DOColor(Color.white, 0.5f).OnComplete(() =>
					{
						_3Dshow.transform.GetComponent<Button>().interactable = true;
					});
				});
			}

			playershow.IsRotate = true;
			IsClick = true;
			EnterModebtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns at once while any touch is active, which pauses the download readout, the double-tap
	/// timer and arrow scrolling.
	/// </summary>
	void Update()
	{
		if (Input.touchCount >0)
		{
			return;
		}
        // Polls the downloader each frame while it is unfinished; sizes are bytes shown as
        // megabytes, so 5242880 of 10485760 reads "5.00/10.00mb".
        if (CurrentWeaponData != null && CurrentWeaponData.downloader != null && !CurrentWeaponData.downloader.isAllDownloadComplete)
        {
            weaponDownSlider.value = CurrentWeaponData.downloader.TotalProgress;
            // Before any bytes arrive the text is hidden and only the slider moves.
            if(CurrentWeaponData.downloader.CurrentSize == 0)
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
                weaponDownText.text = (CurrentWeaponData.downloader.CurrentSize / 1024f / 1024f).ToString("F2") + "/" + (CurrentWeaponData.downloader.TotalSize / 1024f / 1024f).ToString("F2") + "mb";
            }
        }


        // Counts the double-tap window down, and sets it back to 0.25 s when it expires or while
        // no tap is pending.
        if (IsDoubleClick)
		{
			doubletime -= Time.deltaTime;
			if (doubletime <= 0)
			{
				doubletime = 0.25f;
				IsDoubleClick = false;
			}
		}
		else
		{
			doubletime = .25f;
		}
		// Arrow scrolling moves 0.01 of the range per frame and clamps to 0 to 1.
		if (MoveLeft)
		{
			sc.horizontalNormalizedPosition -= .01f;
			if (sc.horizontalNormalizedPosition <= 0)
			{
				sc.horizontalNormalizedPosition = 0;
			}
		}
		if (MoveRight)
		{
			sc.horizontalNormalizedPosition += .01f;
			if (sc.horizontalNormalizedPosition >= 1)
			{
				sc.horizontalNormalizedPosition = 1;
			}
		}
	}

	/// <summary>
	/// Flips between the two bullet types, stores the choice on CurrentWeaponData, shows the
	/// matching label and restarts both label tweens.
	/// </summary>
	public void ChangeSGBulletClick()
	{
		if (LuDan.isOn)
		{
			LuDan.isOn = false;
			DuDanTou.isOn = true;
			CurrentWeaponData._BulletType = BulletType.Warhead;
			DuDanTouText.gameObject.SetActive(true);
			MiDanText.gameObject.SetActive(false);
		}
		else
		{
			LuDan.isOn = true;
			DuDanTou.isOn = false;
			CurrentWeaponData._BulletType = BulletType.Bomb;
			DuDanTouText.gameObject.SetActive(false);
			MiDanText.gameObject.SetActive(true);
		}
		DuDanTouText.GetComponent<DOTweenAnimation>().DORestart();
		MiDanText.GetComponent<DOTweenAnimation>().DORestart();
	}

    private void LuDanOnClick(bool v)
    {
    }
    private void DuDanTouOnClick(bool v)
    {
    }


    /// <summary>
    /// Lowers the top menu on exit, since EnterWeaponModel raises it.
    /// </summary>
    protected override void OnExit()
	{
		base.OnExit();
		FrameWork.Singleton<PageManager>.Instance.topMenu.Down();
	}


	public void HideMask()
	{
		Mask.SetActive(false);
	}

	/// <summary>
	/// Makes the enter button interactive, which Init had turned off until the show animation ends.
	/// </summary>
	protected override void OnShowAnimEnd()
	{
		base.OnShowAnimEnd();
		EnterModebtn.interactable = true;
	}
}
