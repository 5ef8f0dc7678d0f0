/*
 * Shows one Props item as a detail panel. Refresh does nothing on null; otherwise it moves the
 * panel to the anchor's world position and fills the icon, colour background, name, type,
 * description and fragment mark from the item.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class SignItemDetail : MonoBehaviour
{
    public Image propIcon;

    public Image colorTriangle;

    public Image propColorBg;

    public Label awardName;

    public Label awardType;

    public Label awardDesc;

    public Image fragSign;

    private Props _awardInfo;

    public void Refresh(Props awardInfo, Transform anchor)
    {
        if (awardInfo == null)
        {
            // Returns before showing or storing anything, so the panel keeps its previous state.
            return;
        }
        gameObject.SetActive(true);
        _awardInfo = awardInfo;
        transform.position = anchor.position;
        RefreshUI();
    }

    private void RefreshUI()
    {
        // The fragment mark is shown only for items of the FRAG type.
        if (_awardInfo.type == (int)ePropsType.FRAG)
        {
            fragSign.enabled = true;
        }
        else
        {
            fragSign.enabled = false;
        }
        propIcon.overrideSprite = ResUtil.GetSmallPropIconByProp(_awardInfo);
        propColorBg.color = ResUtil.GetColorByPropColor(_awardInfo.color);
        // The name and description go to Label.Key, while the type text is looked up here through
        // Localization; an empty tname gives empty text instead of a lookup.
        awardName.Key = _awardInfo.name;
        awardType.Text = _awardInfo.tname == string.Empty ? string.Empty : Localization.Instance.GetText(_awardInfo.tname);
        awardDesc.Key = _awardInfo.desc;
    }

    public void Close()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
