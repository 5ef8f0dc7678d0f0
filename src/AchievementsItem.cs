/*
 * Renders one achievement row in a table and lets the player claim its reward. Refresh receives an
 * id, a state and a progress value, loads the matching Achivement row through DAO and lays out the
 * row. When the state is waitReward the row gets the finished styling; in any other state it shows
 * a progress bar. OnClickItem sends the claim request and at once switches the row to a claimed
 * look, first saving the previous background colour, finish sprite and award text. The next
 * RefreshUI puts those saved values back, so a reused cell does not keep the claimed look.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsItem : UITableCell
{
    /// <summary>
    /// 成就条目背景
    /// </summary>
    public Image _imgBg;
    /// <summary>
    /// RefreshUI picks _normalBg or _finishBg by state. OnClickItem only checks _getAwardBg for
    /// null, together with _spriteFinish, to decide whether to apply the claimed look.
    /// </summary>
    public Sprite _normalBg;
    public Sprite _finishBg;
    public Sprite _getAwardBg;

    /// <summary>
    /// 成就条目图标背景
    /// </summary>
    public Image _imgIconBg;
    public Sprite _normalIconBg;
    public Sprite _finishIconBg;

    /// <summary>
    /// 成就条目图标
    /// </summary>
    public Image _imgIcon;

    /// <summary>
    /// Colour sets 1, 2 and 3 tint the name, remark and reward labels. Rows in waitReward use the
    /// finish set and all other rows use the normal set.
    /// </summary>
    public Color _normalColor1;
    public Color _normalColor2;
    public Color _normalColor3;
    public Color _finishColor1;
    public Color _finishColor2;
    public Color _finishColor3;

    /// <summary>
    /// 成就名字
    /// </summary>
    public Label _lbName;

    /// <summary>
    /// 成就说明
    /// </summary>
    public Label _lbRemark;

    /// <summary>
    /// 成就奖励
    /// </summary>
    public Label _lbReward;

    public Image _imgRewardBg;

    /// <summary>
    /// 进度相关
    /// </summary>
    public GameObject _objProgress;
    public Label _lbProgress;
    public ProgressBar _progressBar;

    /// <summary>
    /// 完成图标
    /// </summary>
    public Image _imgFinish;
    public Sprite _spriteFinish;

    public Label _receiveAward;

    /// <summary>
    /// _id, _state and _progressValue come straight from the Refresh options, and _state is
    /// compared with Achievement.State.waitReward.
    /// </summary>
    private int _id;
    private int _state;
    private int _progressValue;
    private Achivement _data;
    /// <summary>
    /// _claimed marks that OnClickItem has overwritten the background colour, finish sprite and
    /// award text. The three fields after it hold the values from before the first overwrite, so
    /// RefreshUI can restore them.
    /// </summary>
    private bool _claimed;
    private Color _bgColor;
    private Sprite _finishSprite;
    private string _awardText;

    public override void Init()
    {

    }

    public override void Refresh(params object[] options)
    {
        // Options must hold three boxed ints in this order: achievement id, state, progress. Fewer
        // items or other types throw on the cast.
        _id = (int)options[0];
        _state = (int)options[1];
        _progressValue = (int)options[2];

        // Looks up the achievement definition by id with a parameterised query. If no row matches,
        // _data stays null and RefreshUI changes nothing.
        _data = DAO<Achivement>.GetInfoWithSqlPrepare("select * from Achivement where id=?", _id);

        RefreshUI();
    }

    public void OnClickItem()
    {
        // Only rows that are waiting for their reward react to a click.
        if (_state != (int)Achievement.State.waitReward)
            return;
        Dictionary<string, string> dict1 = new Dictionary<string, string>();
        dict1.Add("id", _id.ToString());
        dict1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

        // The success callback records the medal as new, opens the reward popup with the
        // definition, and sends two events, the second one without data.
        AchieveAwardService.Instance.achieveAward(dict1, (jsonData) =>
        {
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.AddNewMedall(_data.id);
            FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementsPopPage", _data);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward,_data);
            EventDispatcher.SendEvent("OnRefreshAchievementRed");
        });

        // The claimed look is applied right away, not in the callback. It is applied only when
        // both sprites are assigned.
        if (_spriteFinish != null && _getAwardBg != null)
        {
            // Saves the original look only on the first claim, so a second click before Refresh
            // does not save values that were already changed.
            if (!_claimed)
            {
                _claimed = true;
                _bgColor = _imgBg.color;
                _finishSprite = _imgFinish.sprite;
                _awardText = _receiveAward.Text;
            }
            // Turning off raycasts and the Button blocks further clicks on the row until RefreshUI
            // turns them back on.
            Image img = _imgBg.gameObject.GetComponent<Image>();
            img.raycastTarget = false;
            Button bt = _imgBg.gameObject.GetComponent<Button>();
            bt.interactable = false;
            _imgFinish.sprite = _spriteFinish;
            _imgBg.overrideSprite = _finishBg;
            _imgBg.color = new Color(110 / 255f, 78 / 255f, 42 / 255f);
            _imgFinish.SetNativeSize();
            _receiveAward.Text = string.Empty;
        }
        Debug.Log("OnClickItem");
    }

    private void RefreshUI()
    {
        if (_data != null)
        {
            // Undoes the claimed look from OnClickItem before laying out, because table cells can
            // be refreshed with a different achievement.
            if (_claimed)
            {
                _claimed = false;
                _imgBg.gameObject.GetComponent<Image>().raycastTarget = true;
                _imgBg.gameObject.GetComponent<Button>().interactable = true;
                _imgBg.color = _bgColor;
                _imgFinish.sprite = _finishSprite;
                _imgFinish.SetNativeSize();
                _receiveAward.Text = _awardText;
            }
            _lbName.Key = _data.title;
            // Types 11 and 12 use the localized description as is; every other type puts param1
            // into its {0} slot.
            if (_data.type == 11 || _data.type == 12)
            {
                _lbRemark.Text = Localization.Instance.GetText(_data.desc);
            }
            else
            {
                _lbRemark.Text = string.Format(Localization.Instance.GetText(_data.desc), _data.param1);
            } 
            _imgIcon.overrideSprite = ResUtil.GetAchievementIcon(_data.icon);

            Debug.Log(_state);
            if (_state == (int)Achievement.State.waitReward
                )
            {
                _lbName.OriginalText.color = _finishColor1;
                _lbRemark.OriginalText.color = _finishColor2;
                _lbReward.OriginalText.color = _finishColor3;
                _imgRewardBg.color = new Color(1, 1, 1, 0);
            }
            else
            {
                _lbName.OriginalText.color = _normalColor1;
                _lbRemark.OriginalText.color = _normalColor2;
                _lbReward.OriginalText.color = _normalColor3;
                _imgRewardBg.color = new Color(1, 1, 1, 0);
            }

            if (_state == (int)Achievement.State.waitReward)
            {
                _imgBg.overrideSprite = _finishBg;
                _imgIconBg.overrideSprite = _finishIconBg;
                _objProgress.SetActive(false);
                _imgFinish.gameObject.SetActive(true);
            }
            else
            {
                _imgBg.overrideSprite = _normalBg;
                _imgIconBg.overrideSprite = _normalIconBg;
                _objProgress.SetActive(true);
                _imgFinish.gameObject.SetActive(false);
                // Example: progress 3 with param1 10 shows 3 / 10 with the 3 in green and fills
                // the bar to 0.3.
                _lbProgress.Text = string.Format("<color=#68CC12FF>{0}</color> / {1}", _progressValue, _data.param1);
                _progressBar.SetProgress((float)_progressValue / (float)_data.param1);
            }
        }
    }
}
