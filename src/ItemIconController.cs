/*
 * Fills an item icon widget from a Props record and shows a detail panel while the icon is
 * pressed. Init(int) looks the record up by id and does nothing when none exists. Init(Props) sets
 * the icon, count, colour and localized texts on both the icon and the detail panel. The pointer
 * handlers show the panel on press and hide it on release or when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class ItemIconController : MonoBehaviour
{
    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _count;
    [SerializeField]
    private Image _fragment;
    [SerializeField]
    private GameObject _detail;
    [SerializeField]
    private Image _detail_item_bg;
    [SerializeField]
    private Image _detail_item_icon;
    [SerializeField]
    private Text _detail_name;
    [SerializeField]
    private Text _detail_type;
    [SerializeField]
    private Text _detail_desc;

    /// <summary>
    /// Builds a resource path. An empty icon falls back to equip_01, and Item-type props always use
    /// iteml_icon_ plus their id, so id 7 gives Textures/Common/Accoutre/iteml_icon_7.
    /// </summary>
    private string GetIconName(Props prop)
    {
        string name = prop.icon;
        if (name.Equals(string.Empty))
        {
            name = "equip_01";
        }
        if (prop.type == (int)PropType.Item)
        {
            name = "iteml_icon_" + prop.id;
        }
        name = string.Format("Textures/Common/Accoutre/{0}", name);
        return name;
    }

    private string GetTypeName(Props prop)
    {
        string tname = string.Empty;
        // Uses the PropType member name, or the number as text if no member matches.
        tname = ((PropType)prop.type).ToString();
        return tname;
    }

    public void Init(int id, int count)
    {
        Props p = DAO<Props>.GetById(id);
        if (p != null)
        {
            Init(p, count);
        }
    }

    public void Init(Props prop, int count)
    {
        // The fragment marker is only switched on here and never off, so a reused widget keeps it
        // after it has shown a fragment.
        if (prop.type == (int)PropType.Fragment)
        {
            _fragment.gameObject.SetActive(true);
        }
        Sprite icon = ResUtil.GetSmallPropIconByProp(prop);
        _icon.overrideSprite = icon;
        _count.text = count.ToString();
        // One colour from prop.color tints the icon background, the detail background and the name
        // text.
        Color borderColor = ResUtil.GetColorByPropColor(prop.color);
        _detail_item_bg.color = borderColor;
        _bg.color = borderColor;
        _detail_item_icon.overrideSprite = icon;
        _detail_type.text = Localization.Instance.GetText(prop.tname);
        _detail_name.text = Localization.Instance.GetText(prop.name);
        _detail_name.color = borderColor;
        _detail_desc.text = Localization.Instance.GetText(prop.desc);
    }

    private void ShowDetail()
    {
        _detail.SetActive(true);
    }

    private void HideDetail()
    {
        _detail.SetActive(false);
    }

    public void OnPointerDown()
    {
        ShowDetail();
    }

    public void OnPointerUp()
    {
        HideDetail();
    }

    public void OnPointerExit()
    {
        HideDetail();
    }
}
