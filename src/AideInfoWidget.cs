using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name and icon of the aide in a slot; Init takes the aide's item id (0 for an empty slot).
/// </summary>
public class AideInfoWidget : MonoBehaviour
{
    public Text nameText;
    public Image icon;

    public void Init(int id)
    {
        PurchaseItem item = id != 0 ? DAO<PurchaseItem>.GetById(id) : null;
        if (nameText != null)
        {
            nameText.text = item != null ? Localization.Instance.GetText(item.name) : string.Empty;
        }
        if (icon != null)
        {
            icon.gameObject.SetActive(item != null);
            if (item != null)
            {
                icon.overrideSprite = ResUtil.GetPropIconByIconName(item.icon, false);
            }
        }
    }
}
