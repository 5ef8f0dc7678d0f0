using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coloured background of an item: tinted with the colour of the item's quality.
/// </summary>
public class PropColorBgWidget : MonoBehaviour
{
    public Image bg;

    public void SetColor(PropColor color)
    {
        if (bg == null)
        {
            bg = GetComponent<Image>();
        }
        if (bg != null)
        {
            bg.color = ResUtil.GetColorByPropColor((int)color);
        }
    }
}
