/*
 * Pop-up that reads its whole setup from the options array: [0] a game mode, [1] a chapter
 * threshold, [2] an argument passed on to the weapon part page, [3] a power threshold, and [4] a
 * flag whose false value switches to the single middle-button blacklist layout. Init stores the
 * options and picks the layout. RefreshUI chooses the title, button and content texts from the
 * role's chapter, weapon power and part state. LevelUpBtnClick closes the page and, by the same
 * checks, sends the player to the weapon part page or the weapon system page.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;
public class PowerNotEnoughPopPage : PopPageBase {
	public GameObject left_btn;
	public GameObject right_btn;
	public GameObject middle_btn;
	public Text PowerNum;
	object[] _options;
	bool IsBlackList;
	public Label Title;//提示
	public Label CheckBtnText;//武器升级按钮的文字
	public Label BlackCheckBtnText;
	public Label Content;//其他提示

	private GlobalMiscData.GameMode GameMode;

	public override void Init(params object[] options)
	{
		base.Init (options);
		_options = options;
		// The options must hold these exact boxed types (enum, int, float, bool), since unboxing
		// to a different type throws InvalidCastException.
		GameMode = (GlobalMiscData.GameMode)options [0];
		// The blacklist layout is only set when options[4] is false.
		if (!(bool)options [4]) {
			IsBlackList = true;
			middle_btn.SetActive (true);
			left_btn.SetActive (false);
			right_btn.SetActive (false);
		}
		PowerNum.text = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryFire ().ToString();
		RefreshUI ();
	}

	/// <summary>
	/// 进入黑名单,Tips武器厂等级不足按钮 及 切换关卡体力不足按钮
	/// </summary>
	void RefreshUI()
	{
		// Blacklist layout: a full primary part set gives the Recommend6/Recommend3 texts;
		// otherwise, reaching the chapter threshold gives Equip028/Recommend2, and anything else
		// falls back to Recommend6/Recommend3.
		if (IsBlackList) {
			if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryPartFull()==true)
			{
				Title.Text = Localization.Instance.GetText ("Recommend6");
				BlackCheckBtnText.Text = Localization.Instance.GetText ("Recommend6");
				Content.Text = Localization.Instance.GetText ("Recommend3");
			}else
			if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryChapterid()>=(int)_options[1])			
			{
				Title.Text = Localization.Instance.GetText ("Equip028");
				BlackCheckBtnText.Text = Localization.Instance.GetText ("Equip028");
				Content.Text = Localization.Instance.GetText ("Recommend2");
				Debug.Log("22");
			}
			else
			{
				Title.Text = Localization.Instance.GetText ("Recommend6");
				BlackCheckBtnText.Text = Localization.Instance.GetText ("Recommend6");
				Content.Text = Localization.Instance.GetText ("Recommend3");
			}
		} else {
			// Normal layout, checked in order: reaching the chapter threshold gives
			// Equip028/Recommend2, the strongest weapon at or above options[3] gives
			// Recommend6/Recommend1, a full part set gives Recommend6/Recommend3, and the rest
			// gives Equip028/Recommend2.
			if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryChapterid () >= (int)_options [1]) {
				Title.Text = Localization.Instance.GetText ("Equip028");
				CheckBtnText.Text = Localization.Instance.GetText ("Equip028");
				Content.Text = Localization.Instance.GetText ("Recommend2");
			} else {
				if (FrameWork.Singleton<StorageManager>.Instance.heightPowerofPlayersWeapon ().power.Value>=(float)_options [3]) {
					Title.Text = Localization.Instance.GetText ("Recommend6");
					CheckBtnText.Text = Localization.Instance.GetText ("Recommend6");
					Content.Text = Localization.Instance.GetText ("Recommend1");
				}else{
					if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryPartFull()==true)
					{
						Title.Text = Localization.Instance.GetText ("Recommend6");
						CheckBtnText.Text = Localization.Instance.GetText ("Recommend6");
						Content.Text = Localization.Instance.GetText ("Recommend3");
					}else
					{
					Title.Text = Localization.Instance.GetText ("Equip028");
					CheckBtnText.Text = Localization.Instance.GetText ("Equip028");
					Content.Text = Localization.Instance.GetText ("Recommend2");
					}
				}
			}
		}
	}
	//再次进入地图按钮
	public void EnterBtnClick(){
		// Always sends SinglePVE, whatever mode was passed in options[0].
		EventDispatcher.SendEvent (UIEventKeyDef.SurvivalModePage_EnterBatter,GlobalMiscData.GameMode.SinglePVE);
	}
	//关闭按钮
	public void CloseBtnClick(){
		Close ();
	}
	//升级按钮，武器系统或者配件购买
	public void LevelUpBtnClick(){
		// The page closes before navigating; the branches below still read the stored _options.
		Close ();
		// MultipleHit uses the shotgun-specific lookups; every other mode uses the general ones,
		// with Snipe as the fallback type.
		if (GameMode == GlobalMiscData.GameMode.MultipleHit) {
			// Reaching the chapter threshold wins over any power check and opens the primary
			// weapon's part page.
			if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryChapterid () >= (int)_options [1]) {
				PageManager.Instance.GoPage ("Weaponpartinfopage", FrameWork.Singleton <UserRoleManager>.Instance.userRoleInfo.srvData.primary, _options [2]);
				return;
			}
			// When the strongest shotgun already meets options[3], the weapon system page opens at
			// that weapon's purchase order and type.
			if (FrameWork.Singleton<StorageManager>.Instance.heightPowerofPlayersWeaponForShotGun().power.Value >= (float)_options [3]) {
				WeaponData value = new WeaponData ();
				value = FrameWork.Singleton<StorageManager>.Instance.heightPowerofPlayersWeaponForShotGun ();
				int item = DAO<PurchaseItem>.GetById(value.weaponInfo.id).order;
				PageManager.Instance.GoPage ("WeaponSystemPage", item,value.type,0);
			} else {
				WeaponData value = null;
				WeaponType weaponType=WeaponType.Shotgun;
				value=FrameWork.Singleton<StoreManager>.Instance.GetUnlockShotGunWeaponMaxPower();
				if(value==null)
				{
					PageManager.Instance.GoPage ("WeaponSystemPage");
				}else
				{
					PageManager.Instance.GoPage("WeaponSystemPage",value._purchaseItem.order,weaponType,0);
				}
			}
		} else {
			if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryChapterid () >= (int)_options [1]) {
				PageManager.Instance.GoPage ("Weaponpartinfopage", FrameWork.Singleton <UserRoleManager>.Instance.userRoleInfo.srvData.primary, _options [2]);
				return;
			}
			if (FrameWork.Singleton<StorageManager>.Instance.heightPowerofPlayersWeapon ().power.Value >= (float)_options [3]) {
				WeaponData value = new WeaponData ();
				value = FrameWork.Singleton<StorageManager>.Instance.heightPowerofPlayersWeapon ();
				// The purchase order comes from the PurchaseItem whose id equals the weapon's id.
				int item = DAO<PurchaseItem>.GetById(value.weaponInfo.id).order;
				PageManager.Instance.GoPage ("WeaponSystemPage", item,value.type,0);
				return;
			} else {
				WeaponData value = null;
				WeaponType weaponType=WeaponType.Snipe;
				value=FrameWork.Singleton<StoreManager>.Instance.GetUnlockWeaponMaxPower();
				// With no unlocked weapon found, the weapon system page opens without arguments.
				if(value==null)
				{
					PageManager.Instance.GoPage ("WeaponSystemPage");
				}else
				{
					PageManager.Instance.GoPage("WeaponSystemPage",value._purchaseItem.order,weaponType,0);
				}
			}
		}
	}
}
