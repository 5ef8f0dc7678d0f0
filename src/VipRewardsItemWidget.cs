/*
 * Draws one reward entry. Init stores an item id, rev id and count, looks up the props and the
 * optional rev data, and RefreshUI sets the count label and the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork;

public class VipRewardsItemWidget : MonoBehaviour
{
    public Image _imgIcon;
    public Image _imgColorBg;
    public Label _lbNum;
    public Image _imgBg;
    public Image _frag;

    public Image _countBG;
    private int _id;
    private int _revId;
    private int _num;

    private Props _prop;
    private PropsRev _propRev;

    private AchievementsPopPage Parent;

    public void Init(int id,int revId, int num)
    {
        _id = id;
        _revId = revId;
        _num = num;
        // The widget must already sit under an AchievementsPopPage, because RefreshUI reads that
        // page's IsChapterMoney and _DailyData.
        Parent = GetComponentInParent<AchievementsPopPage>();
        _prop = FrameWork.Singleton<StorageManager>.Instance.GetProps(_id);

        if (_revId > 0)
        {
            _propRev = DAO<PropsRev>.GetById(_revId);
        }
        else
        {
            _propRev = null;
        }
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Example: on a daily task popup with IsChapterMoney true, a 900001 count is passed
        // through MaxChapterAwardInt before display; in every other case it is shown unchanged.
        if (_id == 900001)
        {//章节奖励的金币存单独存下来，即日常任务弹出显示的金币
            if (Parent.IsChapterMoney && Parent._DailyData != null)
            {
                _num = StaticVoidCtrl.MaxChapterAwardInt(_num);
            }

        }
        _lbNum.Text = _num.ToString();
        // Ids that exist as a WeaponInfo use the icon variant with true. All other ids use false,
        // whether or not rev data was found.
        if (DAO<WeaponInfo>.GetById(_id) != null)
        {
            _imgIcon.overrideSprite = ResUtil.GetBigPropIconByProp(_prop, true);
        }
        else
        {
            if (_propRev != null)
            {
                _imgIcon.overrideSprite = ResUtil.GetBigPropIconByProp(_prop, false);
            }
            else
            {
                _imgIcon.overrideSprite = ResUtil.GetBigPropIconByProp(_prop, false);
            }
        }
    }
}
