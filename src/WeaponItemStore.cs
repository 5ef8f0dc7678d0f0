/*
 * Shop entry for a weapon. Init looks up the weapon info by item1_id and fills the rank, name,
 * price and type texts, hiding the limit marker.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器商店Item
/// </summary>
public class WeaponItemStore : StoreItem
{
    public Text _firePowerInfo;
    public Text _weaponRank;
    public Image _typeIcon;
    public Text _typeName;

    /// <summary>
    /// 当前武器等级
    /// </summary>
    public int _curRankLevel;

    /// <summary>
    /// 最大武器等级
    /// </summary>
    public int _maxRankLevel;


    public override void Init(Outset.SqlDataBase sdb)
    {
        // The argument must be a PurchaseItem, because any other type makes p null.
        Outset.PurchaseItem p = sdb as Outset.PurchaseItem;
        var v = Outset.DAO<Outset.WeaponInfo>.GetById(p.item1_id);
        _weaponRank.text = v.appraise;
        _name.text = p.name;
        _currencyCount.text = p.price.ToString();
        _typeName.text = v.type_desc;
        _limitObject.SetActive(false);
        _itemID = p.id;
    }

}
