/*
 * Two-tab panel showing the local player's role stats from UserRoleManager. Base info covers
 * battle power, level with experience progress, and two rank tracks; detail info covers combat
 * attributes, several formatted as percentages. Both panels are filled in Start and again whenever
 * UI_MRP_Refresh fires between Awake and OnDestroy. The tab buttons swap which panel is active and
 * which button shows its lit sprite, with the base tab selected at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class RoleInfoWidget : MonoBehaviour
{
    /// <summary>
    /// Normal and Light sprite pairs per tab button; the lit one marks the visible tab through
    /// overrideSprite.
    /// </summary>
    [SerializeField]
    private Sprite _baseInfoBtnNormal;
    [SerializeField]
    private Sprite _baseInfoBtnLight;
    [SerializeField]
    private Sprite _detailInfoBtnNormal;
    [SerializeField]
    private Sprite _detailInfoBtnLight;
    [SerializeField]
    private Button _baseInfoBtn;
    [SerializeField]
    private Button _detailInfoBtn;


    [Header("----- For Base Info -----")]
    [SerializeField]
    private GameObject _baseInfo;
    [SerializeField]
    private Label _battlePowerLabel;
    [SerializeField]
    private Label _lvLabel;
    [SerializeField]
    private Label _lvExpLabel;
    [SerializeField]
    private ProgressBar _lvProgress;
    [SerializeField]
    private Label _rankLabel;
    [SerializeField]
    private Label _rankExpLabel;
    [SerializeField]
    private Label _danLabel;
    [SerializeField]
    private Label _danExpLabel;
    public Image _rankIconImg;



    [Header("----- For Detail Info -----")]
    [SerializeField]
    private GameObject _detailInfo;
    [SerializeField]
    private Label _introLabel;
    [SerializeField]
    private Label _hpLabel;
    [SerializeField]
    private Label _defenseLabel;
    [SerializeField]
    private Label _critLabel;
    [SerializeField]
    private Label _reloadSpeedLabel;
    [SerializeField]
    private Label _porpCDLabel;
    [SerializeField]
    private Label _moveSpeedLabel;
    [SerializeField]
    private Label _gearPowerLabel;




    private void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    /// <summary>
    /// Rebuilds both panels whichever one is visible, and returns null to the dispatcher.
    /// </summary>
    object[] OnRefresh(bool hasCallback, params object[] options)
    {
        UpdateBaseInfo();
        UpdateDetailInfo();
        return null;
    }


    void Start()
    {
        UpdateBaseInfo();
        UpdateDetailInfo();

        // Runs after the data fill so the widget always opens on the base tab.
        BaseInfoBtnClicked();
    }

    public void BaseInfoBtnClicked()
    {
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnLight;
        _detailInfoBtn.image.overrideSprite = _detailInfoBtnNormal;

        _baseInfo.SetActive(true);
        _detailInfo.SetActive(false);
    }

    public void DetailInfoBtnClicked()
    {

        _detailInfoBtn.image.overrideSprite = _detailInfoBtnLight;
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnNormal;

        _detailInfo.SetActive(true);
        _baseInfo.SetActive(false);
    }



    private void UpdateBaseInfo()
    {
        UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        // Battle power is truncated to int and wrapped in rich-text colour tags.
        _battlePowerLabel.Text = Localization.Instance.GetText("info001") + "  <color=red>" + (int)userRoleInfo.roleAttr.battlePower + "</color>";
        _lvLabel.Text = Localization.Instance.GetText("info004") + " " + userRoleInfo.srvData.lv;

        // Experience is measured against the requirement for the next level: at lv 5 with 300 exp
        // and 1200 needed for lv 6, the label reads 300 / 1200 and the bar shows 0.25.
        int needExp = UserRoleInfo.GetNeedExpByLv(userRoleInfo.srvData.lv + 1);
        _lvExpLabel.Text = userRoleInfo.srvData.exp + " / " + needExp;
        // The float cast keeps the division from truncating to 0.
        _lvProgress.SetProgress((float)userRoleInfo.srvData.exp / needExp);

        _rankLabel.Text = userRoleInfo.srvData.rankData.RankName;
        _danLabel.Text = userRoleInfo.srvData.rankData.PvpRankName;

        _rankExpLabel.Text = userRoleInfo.srvData.rankData.DescRankLv();
        _danExpLabel.Text = userRoleInfo.srvData.rankData.DescPvpRankLv();


    }

    private void UpdateDetailInfo()
    {
        UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        _hpLabel.Text = userRoleInfo.roleAttr.maxHp + "";
        _defenseLabel.Text = userRoleInfo.roleAttr.defense + "";
        _critLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRoleInfo.roleAttr.critRate);
        _reloadSpeedLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRoleInfo.roleAttr.reloadSpeedFactor);
        _porpCDLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRoleInfo.roleAttr.propCdFactor);
        // Move speed is shown after userRoleInfo applies the speed factor, not as the raw factor.
        _moveSpeedLabel.Text = ConvertUtil.ConvertFloatString(userRoleInfo.GetMoveSpeedWithSpeedFactor(userRoleInfo.roleAttr.moveSpeedFactor));
        _gearPowerLabel.Text = userRoleInfo.roleAttr.propStrength + "";
    }
}
