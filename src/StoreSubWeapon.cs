/*
 * Shows one weapon goods entry in a store list and buys it. Init stores the goods id and the
 * number already bought. RefreshData then loads the purchase row, props, revision, weapon info
 * and, optionally, max-level weapon data. RefreshUI renders only from those fields, so it depends
 * on RefreshData having run. A purchase starts either from the buy button or from a UI_SP_BuyGoods
 * event carrying this widget's goods id. A successful purchase raises the bought count and either
 * re-renders the entry or announces that it is sold out.
 */
using System;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class StoreSubWeapon : WidgetBase
{
    [Header("----- Weapon Info -----")]
    public Image weaponIcon;               // 武器图片
    public Image weaponSign;               // 武器系别图片
    public Image weaponframe;              // 武器框
    public Label weaponSignName;           // 武器系别文本
    public Label weaponRate;                // 武器星级
    public Label weaponMaxFire;            // 武器最大火力
    public Label weaponName;               // 武器名字
    public Label maxStarTip;               // 展示满星提示
    public StarLvWidget curStarLvWidget;   // 武器满星星级
    public StarLvWidget maxStarLvWidget;   // 武器最大满星星级，显示满星
    public Text currrent;
    public Text max;
    public Text maxFirePower;
    public PropColorBgWidget propColorBg;  // 武器背景条
    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;     // 限时购买 Object
    public GameObject saleLimitBuyObj;     // 售卖次数 Object
    public GameObject rentTimeObj;         // 租赁时间
    public Label weaponUseType;            // 武器类型（购买还是租赁）
    public Label timeBuyTip;                // 限时购买时间
    public Label saleBuyTip;                // 售卖次数
    public Label rentTimeDesc;              // 租赁时间和到期时长描述
    public Image priceIcon;                // 钻石或金币 Image
    public Label price;                     // 购买价格

    private int _goodsId;                  // 商品 Id
    private int _boughtCount;              // 当前已售次数
    private PurchaseItem _purchaseItem;    // 购买信息
    private Props _props;                  // Props 对象
    private PropsRev _propsRev;            // PropsRev 对象
    private WeaponInfo _weaponInfo;        // 武器详情
    private WeaponData _maxLvWeaponData;   // 最大满星星级
    /// <summary>
    /// Starts at 0. Buy raises it to 1 before the first request, and nothing else here changes it,
    /// so every request from this widget asks for a count of 1.
    /// </summary>
    private int _buyingCount;              // 目前正在购买的武器数量

    private void Start()
    {
        AttachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        // Both options must be boxed ints: the goods id, then the number of units already bought.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];

        RefreshData();
        RefreshUI();
    }

    public void BuyBtnClicked()
    {
        Buy();
    }

    public void ItemClicked()
    {
        PageManager.Instance.PopPage("StoreWeaponDetailPopPage", _goodsId);
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
        _weaponInfo = DAO<WeaponInfo>.GetById(_props.id);
        // Max-level data is loaded only when a revision row exists and its bIsDisableMaxAttrInShop
        // flag is 0. Otherwise it stays null, and RefreshUI uses that null to choose the rent-time
        // display over the max-fire display.
        if (_propsRev != null && _propsRev.bIsDisableMaxAttrInShop == 0)
            _maxLvWeaponData = WeaponSkillData.GetMaxLvWeaponDataWithId(_props.id, _propsRev.id, _propsRev.appraise);
        else
            _maxLvWeaponData = null;
    }

    private void RefreshUI()
    {
        weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon);

        weaponSign.overrideSprite = ResUtil.GetWeaponPropIconByWeaponSubType((WeaponSkillData)_maxLvWeaponData);
        weaponSign.SetNativeSize();
        // SetNativeSize applies the sprite's own pixel size first, and the 0.6 scale then shrinks
        // it uniformly.
        weaponSign.rectTransform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
        weaponSignName.Key = _weaponInfo.type_desc;

        weaponRate.Text = _weaponInfo.appraise;
        weaponRate.transform.GetComponent<Text>().color = ResUtil.GetWeaponColorByPropColor(_weaponInfo.appraise);
        weaponName.Key = _weaponInfo.name;

        if (_maxLvWeaponData != null)
        {
            weaponframe.color = ResUtil.GetWeaponColorByPropColor(_weaponInfo.appraise);

            maxStarTip.gameObject.SetActive(true);
            weaponMaxFire.gameObject.SetActive(true);
            rentTimeObj.SetActive(false);
            // The localized label is followed by the max-level power value on a new line, wrapped
            // in a rich-text color tag.
            weaponMaxFire.Text = Localization.Instance.GetText("shop019") + string.Format("\n<color=#E69800FF>{0}</color>", _maxLvWeaponData.power.Value);
        }
        else
        {
            maxStarTip.gameObject.SetActive(false);
            weaponMaxFire.gameObject.SetActive(false);
            // The rent row is shown only when a revision exists. Its day count is lease divided by
            // 1440 and truncated; for example, a lease of 4320 gives 3.
            rentTimeObj.SetActive(_propsRev != null);
            if (_propsRev != null)
                rentTimeDesc.Text = Localization.Instance.GetText("shop038")
                + string.Format(Localization.Instance.GetText("shop031"), (int)(_propsRev.lease / 1440f));
        }
        // With no revision or a lease of 0, the entry is labeled as a purchase (shop016).
        // Otherwise it is labeled as a rental (shop037).
        if (_propsRev == null || _propsRev.lease == 0)
            weaponUseType.Key = "shop016";//购买
        else
            weaponUseType.Key = "shop037";//租赁

        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            // Shows the remaining count over the limit. For example, a limit of 5 with 2 already
            // bought displays "3/5".
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }

        if (IsLimitBuyTime())
        {
            timeLimitBuyObj.SetActive(true);
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }
        price.Text = string.Empty + _purchaseItem.price;
    }

    private bool IsLimitBuyCount()
    {
        // A limit of 0 means unlimited purchases. Likewise, an end of 0 in IsLimitBuyTime means
        // there is no time limit.
        return _purchaseItem.limit == 0 ? false : true;
    }

    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end == 0 ? false : true;
    }

    /// <summary>
    /// Returns the remaining time in the largest whole unit that is at least 1: days, then hours,
    /// then minutes. Integer division truncates, so 1 day and 23 hours shows as 1 day. If less than
    /// a minute remains, or the end time has passed, every quotient is at most 0 and an empty
    /// string is returned.
    /// </summary>
    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        int remainSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
        int remainDay = remainSec / TimeUtil.SecsInADay;
        if (remainDay > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), remainDay);
        }

        int hour = remainSec / TimeUtil.SecsInHour;
        if (hour > 0)
            return string.Format(Localization.Instance.GetText("shop032"), hour);

        int remainMinute = remainSec / 60;
        if (remainMinute > 0)
            return string.Format(Localization.Instance.GetText("shop033"), remainMinute);

        return string.Empty;
    }

    // 购买预设武器
    private void Buy()
    {
        // 判断钻石和金币是否足够
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            // When money is short, the not-enough-money view for the item's price type is shown
            // and no request is sent.
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        // 判断是否超过限购数量
        if (_purchaseItem.limit != 0 && _boughtCount > _purchaseItem.limit)
        {
            // This branch runs only when the bought count is strictly above the limit. It sends
            // the sold-out event and skips the request. Reaching the limit exactly is handled in
            // the success callback below.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
            return;
        }

        if (_buyingCount == 0)
            _buyingCount++;

        // The success callback updates counts and UI. The error callback is empty, so a failed
        // request leaves the entry unchanged.
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, 1, (awards) =>
        {
            // 货币刷新事件
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _goodsId);

            if (IsLimitBuyCount())
            {
                // Each success adds 1. For example, with a limit of 3 and 2 already bought, the
                // count reaches 3, so the sold-out event is sent instead of refreshing the UI.
                _boughtCount += 1;
                if (_boughtCount >= _purchaseItem.limit)
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId); // 物品显示售罄
                else
                    RefreshUI();
            }

            // The weapon reward pop-up opens only when a revision exists and its star value is
            // above 2.
            if (_propsRev != null && _propsRev.star > 2)
                PageManager.Instance.PopPage("StoreGetWeaponPopPage", _purchaseItem.item1_id, _purchaseItem.item1_rev_id);

        }, (ec, em) =>
        {

        });
    }

    /// <summary>
    /// Maps star counts 1 to 10 to letter grades, from G through SSS. Any other value returns an
    /// empty string.
    /// </summary>
    private string SwitchStar(int startCount)
    {
        string star = string.Empty;
        switch (startCount)
        {
            case 1:
                star = "G";
                break;
            case 2:
                star = "F";
                break;
            case 3:
                star = "E";
                break;
            case 4:
                star = "D";
                break;
            case 5:
                star = "C";
                break;
            case 6:
                star = "B";
                break;
            case 7:
                star = "A";
                break;
            case 8:
                star = "S";
                break;
            case 9:
                star = "SS";
                break;
            case 10:
                star = "SSS";
                break;
            default:
                break;
        }
        return star;
    }

    // 绑定事件
    private void AttachEvent()
    {
        // This handler is registered in Start and removed only in OnDestroy, so it stays active
        // while the widget is disabled.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, new EventDispatcher.OnEvent(OnBuyWeapon));
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, new EventDispatcher.OnEvent(OnBuyWeapon));
    }

    private object[] OnBuyWeapon(bool hasCallback, object[] options)
    {
        // Every listening widget receives this event, and only the one whose goods id matches
        // performs the purchase. Any count in options[1] is ignored here.
        int goodsId = (int)options[0];
        if (goodsId == _goodsId)
            Buy();

        return null;
    }
}
