/*
 * Popup for putting a skill item into one of the player's two skill slots. Init takes an id and a
 * type from its options and draws the slots. With type 1, each slot button sends a skill change
 * request to StorageManager and, on success, redraws the icons from the player's current primary
 * and secondary skills.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class ReplacePage : PopPageBase
{
    int _id;
    int _type;

    public Image _leftBtnImage;
    public Image _rightBtnImage;


    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="options"></param>
    public override void Init(params object[] options)
    {
        base.Init(options);
        // options must hold two boxed ints, id then type; fewer items throw
        // IndexOutOfRangeException, and a value of another type throws InvalidCastException on
        // unboxing.
        _id = (int)options[0];
        _type = (int)options[1];
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (_type == 1)
        {
            _leftBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).icon);
            _rightBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).icon);
        }

        else if (_type == 2)
        {
        }
    }

    //主技能图标点击
    public void LeftBtnClick()
    {
        if (_type == 1)
        {

            // The third argument picks the slot: 1 for main, 2 for secondary. On failure nothing
            // happens and the icons keep their old sprites.
            StorageManager.Instance.ReqItemSkillChange(_id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 1, () =>
            {
                RefreshUI();
            }, (ec, em) =>
            {

            });

        }
    }

    //副技能图标点击
    public void RightBtnClick()
    {
        if (_type == 1)
        {
            StorageManager.Instance.ReqItemSkillChange(_id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 1, () =>
            {
                RefreshUI();
            }, (ec, em) =>
            {

            });
        }
    }

    public void OnClickClose()
    {
        base.Close();
    }
}
