/*
 * Holds a reference to the label used for loading tips.
 */
using UnityEngine;

/// <summary>
/// 加载提示
/// </summary>
public class TipsUtils : MonoBehaviour
{
    public Label _loadingTips;
}
