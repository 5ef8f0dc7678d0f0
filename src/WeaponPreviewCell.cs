/*
 * Table cell that shows one weapon in the preview list. Refresh takes the WeaponData as its first
 * option, and RefreshUI writes its grade, power, level, name key, icon and type sign.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// 武器预览TableViewCell
/// </summary>
public class WeaponPreviewCell : UITableCell
{
    /// <summary> 武器评分Sprite </summary>
    public Text rate;
    /// <summary> 武器火力值 </summary>
    public Label fire;
    /// <summary> 武器等级 </summary>
    public Label lv;
    /// <summary> 武器名称 </summary>
    public Label name;
    /// <summary> 武器品阶Sprite </summary>
    public Image sign;
    /// <summary> 武器Icon </summary>
    public Image icon;
    /// <summary> 武器Frame </summary>
    public Image colorBg;

    /// <summary> 武器数据对象 </summary>
    private WeaponData _weaponData;

    public override void Init()
    {
        base.Init();
    }

    public override void Refresh(params object[] options)
    {
        base.Refresh(options);
        _weaponData = (WeaponData)options[0];
        RefreshData();
        RefreshUI();
    }

    private void RefreshData()
    {

    }

    private void RefreshUI()
    {
        // A null entry leaves the cell showing whatever it held before.
        if (_weaponData == null)
        {
            return;
        }
        rate.text = _weaponData.appraise;
        // Power follows the info017 label in green, and the level follows the info004 label.
        fire.Text = "<color=#0bda66>" + Localization.Instance.GetText("info017") + "</color> " + _weaponData.power.Value;//info017
        lv.Text = Localization.Instance.GetText("info004") + " " + _weaponData.props.lv;
        name.Key = _weaponData.name;
        icon.sprite = ResUtil.GetPropIconByIconName(_weaponData.propsCfg.icon);
        sign.sprite = ResUtil.GetWeaponTypeSign(_weaponData.weaponInfo.type);
    }
}
