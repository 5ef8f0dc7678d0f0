/*
 * Shows a weapon the player has just obtained and lets them dismiss it or equip it, playing the
 * obtain sound on Start. Init takes a weapon id, a rev id and an optional mail flag. RefreshData
 * loads the prop, its rev row and its weapon info, and RefreshUI fills in the icon, type, name,
 * stars and colours from them. Equipping looks the weapon up in the player's storage by config id
 * and asks the storage manager to equip it. Every branch of that path ends on the main page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Outset;

using System.Timers;


public class StoreGetWeaponPopPage : PopPageBase
{
    public Image weaponIcon;
    public Image frame;
    public Label weaponType;
    public Label weaponName;
    public StarLvWidget starLvWidget;

    private int _weaponId;
    private int _revId;

    private Props _props;
    private PropsRev _propsRev;
    private bool _isMailReciver = false;

	public Button _ok; 
	public Button _equip;

	public Text startQuality;


    private WeaponInfo _weaponinfo;

    void Start()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Obtain_Gun, 1.0f, false);
    }

    public override void Init(params object[] options)
    {
        base.Init(options);

        // options[0] and options[1] must be boxed ints or these casts throw. A third option, when
        // present, marks a page opened from mail, so that closing it also closes the mail pop
        // page.
        _weaponId = (int)options[0];
        _revId = (int)options[1];
        if (options.Length > 2)
        {
            _isMailReciver = (bool)options[2];
        }

        RefreshData();
        RefreshUI();

        EventDispatcher.SendEvent("StoreGetWeaponPopPageShow", this);
    }

    /// <summary>
    /// Left empty, so a generic Close call does nothing. The page closes only through the button
    /// handlers, which call base.Close directly.
    /// </summary>
    public override void Close()
    {
        
    }

    public void OkBtnClicked()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close);

        base.Close();
        if (_isMailReciver)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MP_PopPage_Close);
        }
    }

    void EquipSuccess()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage");
    }

    void EquipFailed(int code, string msg)
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage");
    }

    public void EquipBtnClicked()
    {
       var weaponInfos = FrameWork.Singleton<StorageManager>.Instance.weaponDict;
       var weaponSelectIndex = 0;
       // weaponDict keys are storage indices. The first entry whose config id matches the shown
       // weapon wins, and 0 is kept as the value meaning no match.
       foreach (var index in weaponInfos.Keys)
       {
           if (weaponInfos[index].propsCfg.id == _weaponId)
           {
               weaponSelectIndex = index;
               break;
           }
       }

        Debug.Log("*************" +  weaponSelectIndex);
        if (weaponSelectIndex == 0 )
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage");
        }
        else
        {
            // Both the success and failure callbacks go to the main page. The base.Close below
            // runs at once, without waiting for the reply.
            FrameWork.Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, weaponSelectIndex,
                 EquipSuccess, EquipFailed);
        }
        base.Close();
    }

    private void RefreshData()
    {
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_weaponId);
        _propsRev = DAO<PropsRev>.GetById(_revId);
       // Weapon info is looked up by the prop's own id, so _props must be loaded before this line.
       _weaponinfo = DAO<WeaponInfo>.GetById(_props.id);
    }

    private void RefreshUI()
    {
        weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon, true, false);
        weaponType.Key = _weaponinfo.type_desc;
        weaponName.Key = _props.name;
        // The name text and the frame share one colour, derived from the rev row's appraise value.
        weaponName.GetComponent<Text>().color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);
        starLvWidget.SetShowLv(_propsRev.star);
        frame.color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);
    }
}
