/*
 * Base store entry holding shared label, rank and price fields, with empty virtual hooks for setup
 * from a database row and for JSON purchase success or failure replies.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using LitJson;

public class StoreItem : MonoBehaviour
{
    public Text _limit;
    public Text _name;
    public Image _rankBar;
    public Image _currencyType;
    public Text _currencyCount;
    public GameObject _limitObject;
    protected int _itemID;

    public virtual void Init(SqlDataBase sdb)
    {

    }


    /// <summary>
    /// 购买按钮上的回调函数
    /// </summary>
    public void OnclickBuyButton()
    {
    }

    public virtual void OnBuyDone(JsonData jd)
    {

    }

    public virtual void OnBuyError(JsonData jd)
    {

    }
}
