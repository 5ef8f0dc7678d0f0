/*
 * One primary-weapon cell in the bag. Init takes the WeaponData, a dictionary passed through to
 * events and a selected flag, and RefreshUI shows power, level, name, icon, appraise colour and
 * the equipped mark. A click sends UI_ChangeWeapon_info with the data and dictionary, and on first
 * selection UI_CWE_WeaponSelected with the dictionary; CancleSelected clears only the mark.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 武器
/// </summary>
public class WeponInBag : WidgetBase
{
    public Image _qualty_fram;//刻印底图
    public Label _fire_value;//武器火力
    public Label _weapon_name;//武器名称
    public Image _gun_img;//武器图像
    public Image _gun_type_img;//武器类型
    public Label _Grad_value;//武器价值
    public Label _weapon_lv;//武器等级
    public Image _weapon_selected;//武器是否被装备
    WeaponData _weapondata;
    bool IsSelected;
    Dictionary<string, object> weapon = new Dictionary<string, object>();
    public override void Init(params object[] options)
    {            
        _weapondata = (WeaponData)options[0];
        weapon = (Dictionary<string, object>)options[1];
        IsSelected = (bool)options[2];
        RefreshUI();
    }
    private void RefreshUI()
    {     
        _fire_value.Text =""+ _weapondata.power.Desc(true);
        _weapon_lv.Text = "LV."+_weapondata.Level;
        _weapon_name.Key = _weapondata.name;
        _gun_img.overrideSprite =ResUtil.GetPropIconByIconName(_weapondata.propsCfg.icon, true, false);
        _gun_img.rectTransform.localScale = new Vector3(0.8f,0.8f,1);
        _qualty_fram.color = ResUtil.GetWeaponColorByPropColor(_weapondata.appraise);
        _weapon_selected.gameObject.SetActive(IsSelected);
    }
 
    /// <summary>
    /// 玩家点击武器
    /// </summary>
    public void WeaponChangeOKClick()
    {
   
        // The info event fires on every click; the selection event fires only when the cell was
        // not already selected, and it carries the dictionary rather than this cell.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_ChangeWeapon_info, this._weapondata, weapon );
        if (!IsSelected)
        {
            IsSelected = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_WeaponSelected,weapon);
            RefreshUI();
        }
    }
    public void CancleSelected()
    {
        IsSelected = false;
        _weapon_selected.gameObject.SetActive(IsSelected);
    }
}
