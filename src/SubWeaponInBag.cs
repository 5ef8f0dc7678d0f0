/*
 * One secondary-weapon cell in the bag, showing the weapon's power, level, name, icon, appraise
 * colour, type icon and an equipped mark. A click announces the weapon change. If the cell was not
 * yet selected, it also marks itself and sends itself in UI_CWE_SubWeaponSelected, so the list can
 * deselect the previous cell through subCancleSelected.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SubWeaponInBag : WidgetBase
{
    public Image s_qualty_fram;//刻印底图
    public Label s_fire_value;//武器火力
    public Label s_weapon_name;//武器名称
    public Image s_gun_img;//武器图像
    public Image s_gun_type_img;//武器类型
    public Label s_Grad_value;//武器价值
    public Label s_weapon_lv;//武器等级
    public Image s_weapon_selected;//武器是否被装备
    WeaponSkillData weaponskill;
    bool IsSelected;
    public override void Init(params object[] options)
    {
        weaponskill = (WeaponSkillData)options[0];
        IsSelected = (bool)options[1];
        RefreshUI();
    }
    private void RefreshUI()
    {
        s_fire_value.Text = ""+weaponskill.power.Desc(true);
        s_weapon_lv.Text = "LV." + weaponskill.Level;
        s_weapon_name.Key = weaponskill.weaponInfo.name;
        s_gun_img.overrideSprite =ResUtil.GetWeaponSmallIconById(weaponskill.weaponInfo.id);   
        s_gun_img.rectTransform.localScale = new Vector3(0.7f,0.7f,1);
        s_qualty_fram.color = ResUtil.GetWeaponColorByPropColor(weaponskill.appraise);
        s_weapon_selected.gameObject.SetActive(IsSelected);
        s_gun_type_img.overrideSprite = ResUtil.GetWeaponPropIconByWeaponSubType(weaponskill,false);
        s_gun_type_img.SetNativeSize();
        s_gun_type_img.rectTransform.localScale = new Vector3(0.6f,0.6f,1);
    }
    public void WeaponChangeOKClick()
    {
        // The change event goes out on every click; the selection event only when the cell was not
        // yet selected.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_ChangeSecondWeapon, weaponskill);   
        if (!IsSelected)
        {
            IsSelected = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected,this);   
            RefreshUI();
        }
    }
    public void subCancleSelected()
    {
        // Only the equipped mark is updated; the rest of the cell stays as drawn.
        IsSelected = false;
        s_weapon_selected.gameObject.SetActive(IsSelected);
    }
}
