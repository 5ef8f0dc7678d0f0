/*
 * Displays one fragment entry from its prop info. Start draws the icon, sign, name, star level and
 * color background from the info's config, and a click opens the sell popup with that info. Init
 * only stores an id from the first option.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class FragmentItem : WidgetBase
{
    public Image icon;
    public Image sign;
    public Label numLabel;
    public Label name;
    public StarLvWidget starLvWidget;
    public PropColorBgWidget colorBg;
    public Sprite[] signSprites;

    private int _id;
    private PropInfo _propInfo;

    void Start()
    {
        RefreshUI();
    }

    public override void Init(params object[] options)
    {
        _id = (int)options[0];
    }

    public void ItemClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("SellPropPopPage", _propInfo);
    }

    private void RefreshUI()
    {
        if (_propInfo != null)
        {
            icon.overrideSprite = ResUtil.GetPropIconByIconName( _propInfo.propCfg.icon ,true, false);
            // Sign sprites start at sub type 1, so sub type 1 takes signSprites[0].
            sign.overrideSprite = signSprites[_propInfo.propCfg.sub_type-1];
            name.Key = _propInfo.propCfg.name;
            starLvWidget.SetShowLv(_propInfo.propCfg.color);
            colorBg.SetColor((PropColor)_propInfo.propCfg.color);
        }
    }
}
