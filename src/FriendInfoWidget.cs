/*
 * Shows a friend's player icon and, for a VIP level above zero, a VIP badge whose text comes from
 * the charge008 localized format.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class FriendInfoWidget : MonoBehaviour {

    public PlayerIconWidget _playerIconWidget;
    public Text _vipTxt;
    public Image _vipBg;

    public void Refresh(string icon, int vip)
    {
        _playerIconWidget.Refresh(icon, -1);

        if (vip > 0)
        {
            _vipBg.gameObject.SetActive(true);
            // vip is the only format argument, so the localized text can reference only {0}.
            _vipTxt.text = string.Format(Localization.Instance.GetText("charge008"), vip);
        } 
        else
        {
            _vipBg.gameObject.SetActive(false);
        }
    }
}
