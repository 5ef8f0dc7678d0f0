using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 网络状态显示
/// </summary>
public class NetworkWidget : MonoBehaviour
{
    /// <summary>
    /// 网络状态图标
    /// </summary>
    public Image _imgNetIcon;

    /// <summary>
    /// 网络状态文字
    /// </summary>
    public Label _lbNet;

    /// <summary>
    /// 网络延迟数字
    /// </summary>
    public Label _lbPing;

    /// <summary>
    /// Stored only; nothing here updates the icon or labels from it.
    /// </summary>
    private int _currentPing;

    void Start ()
    {
    }

    public void Refresh(int ping)
    {
        _currentPing = ping;
    }
}
