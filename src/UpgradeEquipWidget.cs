/*
 * Shows the level of one equipment slot and opens the upgrade page for it. It refreshes on Start
 * and on each UI_MRP_Refresh event, which is registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork;

public class UpgradeEquipWidget : MonoBehaviour {
	[SerializeField]
	Label _lvLabel;
	[SerializeField]
	RoleType _ownedRoleType;
	[SerializeField]
	//升级的装备的k
	EquipmentType _upgradeEquipType;
	int _roleId = 0;
	[SerializeField] private Image _canUpgradeSign;
	void Awake() {
		EventDispatcher.RegEvent (UIEventKeyDef.UI_MRP_Refresh, OnRefresh);

	}
	void OnDestroy() {
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_MRP_Refresh, OnRefresh);


	}

	object[] OnRefresh (bool hasCallback, params object[] options)
	{
		RefreshUI ();
		return null;
	}

    // Use this for initialization
    void Start () {
		RefreshUI ();

    }
	

	public void Init(int roleId) {
		_roleId = roleId;
	}

	public void BtnClicked() {
		PageManager.Instance.PopPage("EquipmentUpgradePage", (int)_upgradeEquipType - 1, _ownedRoleType, _roleId);
	}

	void RefreshUI() {
		int lv = 0;
		if (_ownedRoleType == RoleType.Player) {
           
			// The slot enum counts from 1: value n reads equips[n - 1] and opens the page with n -
			// 1. Other role types show level 0.
			lv = UserRoleManager.Instance.userRoleInfo.srvData.equips [(int)_upgradeEquipType - 1];

		}
		_lvLabel.Text = Localization.Instance.GetText ("info004") + " " + lv;
	}
}
