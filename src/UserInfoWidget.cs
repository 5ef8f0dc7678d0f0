/*
 * Fills a player summary from UserRoleManager's userRoleInfo: level text, name, battle power,
 * fire, level progress, head icon and an optional VIP badge. ShowUI runs once in Start. OnDisable
 * sets _isDirty, so the panel redraws in the first LateUpdate after the object is enabled again.
 * OnClicked opens DetailInfoPage.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class UserInfoWidget: MonoBehaviour {

    [SerializeField]
    private Button _HeadBtn;
    [SerializeField]
    private Text _lvLabel;
    [SerializeField]
    private Text _nameLabel;
    [SerializeField]
    private Text _battlePowerLabel;
    [SerializeField]
    private Text _fireLabel;
    [SerializeField]
    private Outset.ProgressBar _lvProgress;

    /** 玩家头像 */
    [SerializeField]
    private PlayerIconWidget _playerIcon;

    public Image _vipBg;
    public Label _lbVip;

    private bool _isDirty;

	void Start() {
        this.ShowUI();

    
    }
    
	public void OnClicked() {
        PageManager.Instance.GoPage("DetailInfoPage",0);
	}


    void OnDisable()
    {
        // LateUpdate does not run while the object is disabled, so the redraw waits until it is
        // re-enabled.
        this._isDirty = true;
    }

    void LateUpdate()
    {
        if (this._isDirty) { 
            this._isDirty = false;
            this.ShowUI();
        }
    }

    private void ShowUI() {
        UserRoleInfo userInfo = UserRoleManager.Instance.userRoleInfo;

        // Joins the localized info004 text, a space and the level; for example, text P and level
        // 12 give "P 12".
        this._lvLabel.text = Outset.Localization.Instance.GetText("info004") + " " + userInfo.srvData.lv;
        this._nameLabel.text = userInfo.srvData.name;
        this._battlePowerLabel.text = "" + userInfo.roleAttr.battlePower;

        this._fireLabel.text = "" + userInfo.GetRoleFire();
        this._lvProgress.SetProgress(userInfo.GetLvProgress());

        this._playerIcon.Refresh(userInfo.srvData.icon, -1);

        // Both VIP references are public and optional; if either is unassigned, the badge is left
        // as it is.
        if (this._vipBg != null && this._lbVip != null)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.vip > 0)
            {
                this._vipBg.gameObject.SetActive(true);
                // charge008 is used as a format string, with the VIP level filling placeholder
                // {0}.
                this._lbVip.Text = string.Format(Outset.Localization.Instance.GetText("charge008"),UserRoleManager.Instance.userRoleInfo.srvData.vip);
            }
            else
                this._vipBg.gameObject.SetActive(false);


        }
    }
}
