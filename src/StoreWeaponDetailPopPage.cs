/*
 * Pop-up that shows the details of one weapon goods entry: icon, name, description, discounted
 * price, color frame, current and max-level attribute rows, and a quantity slider. Init takes the
 * goods id, RefreshData loads the related rows, and RefreshUI renders from them. The buy button
 * does not purchase anything itself. It sends UI_SP_BuyGoods with the goods id and chosen count,
 * then closes; a StoreSubWeapon listening for the same id performs the purchase.
 */
using System;
using FrameWork;
using UnityEngine.UI;
using Outset;
using UnityEngine;

public class StoreWeaponDetailPopPage : PopPageBase
{
    [Header("----- Weapon Desc Info -----")]
    public Image icon;                                       // 武器图片
    public Label name;                                       // 武器名字
    public Label desc;                                       // 武器描述
    public Image priceIcon;                                  // 武器预设包价格显示类型
    public Label price;                                      // 价格
    public PropColorBgWidget propColorBg;                    // 武器颜色背景
    public Image share;
    public Image Comment;
    public GameObject btn;
    [SerializeField]
    private Slider _slider;
    [Header("----- Weapon Attr Info -----")]
    public Label[] selectedAttrLabels;                       // 所选武器属性
    public Label[] selectedAttrMaxLabels;                    // 所选武器最大属性

    public Text BuyCountText;
    public Text MaxCountText;

    private int _goodsId;                                   // 商店商品 Id

    private Props _props;                                    // 道具对象
    private PropsRev _propsRev;                              // 道具修订对象
    private WeaponInfo _weaponInfo;                          // 武器子类信息

    private WeaponData _weaponCurData;                        // 所选武器星级数据
    private WeaponData _weaponMaxData;                       // 所选武器满星星级数据

    private PurchaseItem _purchaseItem;                      // 购买信息

    /// <summary>
    /// Starts at 0 and is normally updated from the slider in OnSliderValueChanged.
    /// </summary>
    private int BuyCount;

    /// <summary>
    /// The numeric values double as label indexes: label i shows attribute (Attr)i, so the label
    /// arrays must follow this enum order.
    /// </summary>
    private enum Attr
    {
        Fire = 0,
        Damage = 1,
        AP = 2,
        Crit = 3,
        FireRate = 4,
        Clip = 5,
        Reload = 6,
        Precision = 7,
        Recoil = 8,
        Range = 9,
    }

    public override void Init(params object[] options)
    {
        base.Init(options);

        _goodsId = (int)options[0];

        RefreshData();
        RefreshUI();
    }

    public void BuyBtnClicked()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, _goodsId, BuyCount);
        Close();
    }

    public void CloseBtnClicked()
    {
        Close();
    }

    public void OnSliderValueChanged()
    {
        // The slider value is truncated to an int, and the limit text is refreshed along with the
        // count.
        BuyCount = (int)_slider.value;
        BuyCountText.text = BuyCount.ToString();
        MaxCountText.text = _purchaseItem.limit.ToString();
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        int itemId = _purchaseItem.item1_id;
        int itemRevId = _purchaseItem.item1_rev_id;

        _props = StorageManager.Instance.GetProps(itemId);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
        _weaponInfo = DAO<WeaponInfo>.GetById(_props.id);
        _weaponCurData = WeaponData.GetWeaponDataWithId(itemId, itemRevId);
        // Unlike StoreSubWeapon, this always reads _propsRev.appraise, so the purchase row must
        // reference an existing revision.
        _weaponMaxData = WeaponData.GetMaxLvWeaponDataWithId(itemId, itemRevId, _propsRev.appraise);
    }

    private void RefreshUI()
    {
        // 武器图标
        icon.overrideSprite = StorageManager.Instance.GetPropIconByPropId(_purchaseItem.item1_id);
        name.Key = _weaponInfo.name;
        if (_weaponInfo.desc != null)
            desc.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("pinfo017"), Localization.Instance.GetText(_weaponInfo.desc));
        else
            desc.Text = null;

        // 打折前后的价格显示
        if (_purchaseItem.discount == 0)
            price.Text = string.Empty + _purchaseItem.price;
        else
            price.Text = string.Empty + Mathf.Ceil(_purchaseItem.price * _purchaseItem.discount);

        // 武器框颜色显示
        propColorBg.SetColor((PropColor)WeaponData.GetWeaponColorWithStarLv(_propsRev.appraise));

        // 武器属性显示
        for (int i = 0; i < selectedAttrLabels.Length; ++i)
        {
            // If a label array is longer than the enum, the extra indexes fall to the default
            // branches and show "0".
            selectedAttrLabels[i].Text = DataShowFormat(GetAttrDataWithIndex(_weaponCurData, (Attr)i), (Attr)i);
        }

        // 武器满星属性显示
        for (int i = 0; i < selectedAttrMaxLabels.Length; ++i)
        {
            if (i == 1)
            {
                // The max-level value at index 1 (Damage) is halved for display. The formatted
                // integer is parsed back and divided by 2 with integer division, so 151 shows as
                // 75.
                selectedAttrMaxLabels[i].Text = Convert.ToString((int.Parse(DataShowFormat(GetAttrDataWithIndex(_weaponMaxData, (Attr)i), (Attr)i)))/2);
            }
            else
            {
                selectedAttrMaxLabels[i].Text = DataShowFormat(GetAttrDataWithIndex(_weaponMaxData, (Attr)i), (Attr)i);
            }
           
        }
        BuyCountText.text = BuyCount.ToString();
        // A nonzero limit caps the slider at that limit. A limit of 0 reaches the final branch,
        // which caps the slider at 50.
        if (_purchaseItem.limit != 0)
        {
            _slider.maxValue = _purchaseItem.limit;
            MaxCountText.text = _purchaseItem.limit.ToString();
        }
        else if (_purchaseItem.limit == 1)
        {
            BuyCount = (int)_slider.maxValue;
            BuyCountText.text = BuyCount.ToString();
            MaxCountText.text = _purchaseItem.limit.ToString();
        }
        else
        {
            _slider.maxValue = 50;
            MaxCountText.text = "50";
        }
        // Goods 30007 shows the share image and goods 30008 shows the comment image, and both hide
        // the buy button. All other goods show only the buy button.
        if (_purchaseItem.id == 30007)
        {
            share.gameObject.SetActive(true);
            Comment.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
        }
        else if (_purchaseItem.id == 30008)
        {
            share.gameObject.SetActive(false);
            Comment.gameObject.SetActive(true);
            btn.gameObject.SetActive(false);
        }
        else
        {
            Comment.gameObject.SetActive(false);
            share.gameObject.SetActive(false);
            btn.gameObject.SetActive(true);
        }
    }

    // 根据 WeaponData 和 属性类型 获取属性值
    private float GetAttrDataWithIndex(WeaponData weaponData, Attr type)
    {
        // Reads one attribute from the given WeaponData. Each enum value maps to one field, and
        // the default branch only catches undefined values.
        switch (type)
        {
            case Attr.Fire:
                return weaponData.power.Value;
            case Attr.Damage:
                return weaponData.damage.Value;
            case Attr.AP:
                return weaponData.penetrate.Value;
            case Attr.Crit:
                return weaponData.crit.Value;
            case Attr.FireRate:
                return weaponData.shotsPerSec.Value;
            case Attr.Clip:
                return weaponData.ammo.Value;
            case Attr.Reload:
                return weaponData.reload.Value;
            case Attr.Precision:
                return weaponData.accuracy.Value;
            case Attr.Recoil:
                return weaponData.recoil.Value;
            case Attr.Range:
                return weaponData.range.Value;
            default:
                return 0;
        }
    }

    // 根据不同的属性类型进行数值格式化
    private string DataShowFormat(float data, Attr type)
    {
        // Fire, damage, fire rate, clip and range are rounded up to whole numbers. AP and crit are
        // shown as percentages with one decimal (0.125 shows as 12.5 with a percent sign). Reload,
        // precision and recoil use one fixed decimal, so 2.34 shows as 2.3.
        switch (type)
        {
            case Attr.Fire:
            case Attr.Damage:
            case Attr.FireRate:
            case Attr.Clip:
            case Attr.Range:
                return Mathf.CeilToInt(data) + string.Empty;
            case Attr.AP:
            case Attr.Crit:
                return string.Format("{0:p1}", data);
            case Attr.Reload:
            case Attr.Precision:
            case Attr.Recoil:
                return string.Format("{0:f1}", data);
            default:
                return "0";
        }
    }

    public void GoogleComment()
    {
        // The store page opens only from the confirm callback of the warn078 prompt, so dismissing
        // the prompt does nothing.
        HudManager.Instance.PopPromoteWarnTip(() => {
            UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        }, Localization.Instance.GetText("warn078"));
    }

}
