/*
 * Displays one component entry. Init stores an id from the first option. Start and OnRefresh
 * redraw the icon, sign, name, star level, color background and owned count from the prop config,
 * and do nothing while no config is set. Clicking opens the component exchange popup with the
 * config's sub type and color.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class ComponentItem : WidgetBase
{
    public Image componentIcon;
    public Image componentSign;
    public Label numLabel;
    public Label componentName;
    public StarLvWidget starLvWidget;
    public PropColorBgWidget colorBg;
    public Sprite[] signSprites;

    private int _componentId;
    private Props _propCfg;
    private PropInfo _propInfo;
    
    void Start()
    {
        RefreshUI();
    }

    public override void Init(params object[] options)
    {
        _componentId = (int)options[0];
    }

    public void ItemClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("ComponentExchangePopPage", _propCfg.sub_type, _propCfg.color);
    }

    public void OnRefresh()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (_propCfg != null)
        {
            componentIcon.overrideSprite = ResUtil.GetPropIconByIconName( _propCfg.icon ,false, false);
            // Sign sprites start at sub type 5, so sub type 5 takes signSprites[0] and sub type 7
            // takes signSprites[2].
            componentSign.overrideSprite = signSprites[_propCfg.sub_type-5];
            componentName.Key = _propCfg.name;
            starLvWidget.SetShowLv(_propCfg.color);
            colorBg.SetColor((PropColor)_propCfg.color);
            // Without prop info the label reads "X 0".
            int count = 0;
            if (_propInfo != null)
            {
                count = _propInfo.count;
            }
            numLabel.Text = "X "+count;
        }
    }
}
