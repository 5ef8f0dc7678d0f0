/*
 * Displays one reward entry. Init takes an AwardData as its first option, looks up the prop and
 * its rev record, then paints the icon, background color, name and count. Equipment and
 * weapon-adjust props take their color and special icon from the rev's appraise value, while other
 * props use their own color and plain icon.
 */
using UnityEngine;
using UnityEngine.UI;


public class AwardWidget : WidgetBase
{
    public Image triangle;
    public Image icon;
    public Image propBg;

    public Label countLabel;
    public Label propName;

    private AwardData _awardData;

    private Outset.Props _propInfo;
    private Outset.PropsRev _propRev;

    public override void Init(params object[] options)
    {
        _awardData = (AwardData)options[0];
        RefreshData();
        RefreshUI();
    }

    private void RefreshData()
    {
        _propInfo = StorageManager.Instance.GetProps(_awardData.id);
        _propRev = Outset.DAO<Outset.PropsRev>.GetById(_awardData.rev);
    }

    private void RefreshUI()
    {
        // Nothing is painted when the prop id has no stored entry.
        if (_propInfo == null)
        {
            return;
        }

        var isWeapon = _propInfo.type == (int)PropsType.PlayerEquipment ||
            _propInfo.type == (int)PropsType.PlayerWeaponAdjust;

        var colorInd = isWeapon ? (int)WeaponData.GetWeaponColorWithStarLv(_propRev.appraise) : _propInfo.color;

        var color = Outset.ResUtil.GetColorByPropColor(colorInd);
        propBg.color = isWeapon ?
            Outset.ResUtil.GetWeaponColorByPropColor(_propRev.appraise) :
            color;
        icon.overrideSprite = isWeapon ?
            Outset.ResUtil.GetPropIconByIconName(_propInfo.icon_special, true) :
            Outset.ResUtil.GetPropIconByIconName(_propInfo.icon);

        propName.Key = _propInfo.name;
        propName.OriginalText.color = color;
        countLabel.Text = "" + _awardData.count;
    }
}

/// <summary>
/// Reward payload passed to AwardWidget.Init: the prop id, the amount and the rev record id.
/// </summary>
public class AwardData
{
    public int id;
    public int count;
    public int rev;
}
