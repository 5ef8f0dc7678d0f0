using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One award of AwardGetInfo: the item's icon and amount. Gold (900001) is shown scaled to the
/// player's chapter, as the game grants it.
/// </summary>
public class AllGameAwardItemWidgets : MonoBehaviour
{
    public Image icon;
    public Text numText;

    public void init(int id, int revId, int num)
    {
        if (numText != null)
        {
            numText.text = (id == 900001 ? StaticVoidCtrl.MaxChapterAwardInt(num) : num).ToString();
        }
        Props prop = Singleton<StorageManager>.Instance.GetProps(id);
        if (icon != null && prop != null)
        {
            icon.overrideSprite = ResUtil.GetBigPropIconByProp(prop, DAO<WeaponInfo>.GetById(id) != null);
        }
    }
}
