/*
 * Shows a player icon with a loading indicator and an optional VIP level label. Refresh turns the
 * indicator on and updates the VIP text and background, and OnDestroy calls ClearTask.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class PlayerIconWidget : MonoBehaviour
{
    public Image _icon;
    public Image _loading;
    public Text _vip;
    public Image _vipBgImg;

    int _taskId;

    Label _vipLab;
    private void Awake()
    {
        _loading.gameObject.SetActive(false);

        if (_vip != null)
        {
            // An optional Label on the same object as _vip gets a copy of its text.
            _vipLab = _vip.gameObject.GetComponent<Label>();
        }
    }

    void OnDestroy()
    {
        ClearTask();
    }

    /// <summary>
    /// 设置PlayerIcon
    /// vip等于0，去掉vip标记;
    /// vip大于0，显示vip等级;
    /// </summary>
    public void Refresh(string url, int vip = -1)
    {
        _loading.gameObject.SetActive(true);

        // The default of -1 leaves the VIP display as it is, so Refresh(url) only turns on the
        // loading indicator.
        if (vip > 0)
        {
            if(_vip != null)
                _vip.text = string.Format(Outset.Localization.Instance.GetText("charge008"),vip);

            if (_vipLab != null)
            {
                // _vipLab is set only when _vip is non-null, so _vip.text can be read here.
                _vipLab.Text = _vip.text;
            }
            if (_vipBgImg != null)
            { 
                _vipBgImg.gameObject.SetActive(true);
            }
        }
        else if (vip == 0)
        {
            if (_vipBgImg != null)
            {
                _vipBgImg.gameObject.SetActive(false);
            }
        }
    }

    #region net


    void ClearTask()
    {
        if (_taskId > 0)
        {
        }
    }
    #endregion
}
