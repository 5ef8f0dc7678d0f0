/*
 * Shows one award's icon, color-coded background, name, type and description in a floating panel;
 * Refresh stores the award and redraws every field from it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AwardFloatInfoWidget : WidgetBase
{
    public UnityEngine.UI.Image propIcon;
    public UnityEngine.UI.Image colorTriangle;
    public UnityEngine.UI.Image propColorBg;
    public Label awardName;
    public Label awardType;
    public Label awardDesc;

	private Outset.Props _awardInfo;

	public void Refresh(Outset.Props awardInfo)
	{
		// A null award leaves the panel showing whatever it showed before.
		if (null == awardInfo) { return; }
		_awardInfo = awardInfo;
		RefreshUI();
	}

	private void RefreshUI()
    {
        // Awards of type 1 take their sprite from icon_special and pass true as the second
        // argument; all others use icon and false.
        propIcon.overrideSprite = Outset.ResUtil.GetPropIconByIconName(_awardInfo.type == 1 ? _awardInfo.icon_special : _awardInfo.icon, _awardInfo.type == 1);
        propIcon.SetNativeSize();
        propColorBg.color = Outset.ResUtil.GetColorByPropColor(_awardInfo.color);
        awardName.Key = _awardInfo.name;
        awardName.OriginalText.color = Outset.ResUtil.GetColorByPropColor(_awardInfo.color);
        awardType.Text = (_awardInfo.tname == string.Empty) ? string.Empty : Outset.Localization.Instance.GetText(_awardInfo.tname);
        awardDesc.Key = _awardInfo.desc;
    }
}
