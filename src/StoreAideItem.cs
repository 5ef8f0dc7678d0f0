/*
 * Shows one shop entry for an aide item, identified by a purchase-table id and a count already
 * bought. Init stores both, loads the PurchaseItem, prop and PropsRev records, and fills in the
 * discount, name, power or rent duration, use type, purchase-limit and time-limit labels, and the
 * price. A button click, or a UI_SP_BuyGoods event carrying this id, leads to Buy. Buy checks
 * funds, sends the request, and on success updates the bought count, signals a sell-out once the
 * limit is reached, and opens the aide award page. The event listener is added in Start and
 * removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;

public class StoreAideItem : WidgetBase
{
    #region Inspector Input
    [Header("----- Aide Info -----")]
    public Image aideIcon;
    public Image aideSign;
    public Label aideSignName;
    public Label aideMaxFire;
    public Label aideName;
    public Label maxStarTip;
    public Text current;
    public Text max;
    public StarLvWidget curStarLvWidget;
    public StarLvWidget maxStarLvWidget;
	public PropColorBgWidget propColorBg;

    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;
    public GameObject saleLimitBuyObj;
    public GameObject rentTimeObj;
    public GameObject discount;
    public Label lastNum;
    public Label countNum;
    public Label aideUseType;
    public Label timeBuyTip;
    public Label saleBuyTip;
    public Label rentTimeDesc;
    public Image priceIcon;
    public Image frame;
    public Label price;
    #endregion Inspector Input

    #region Member Definitions
    /// <summary>
    /// The purchase-table id, which is also matched against broadcast buy events.
    /// </summary>
    private int _goodsId;

    /// <summary>
    /// The count already bought, compared against PurchaseItem.limit for the remaining-count label
    /// and the sell-out check.
    /// </summary>
    private int _boughtCount;

    private PurchaseItem _purchaseItem;

    private Props       _props;
	
	private PropsRev    _propsRev;

    /// <summary>
    /// RefreshUI shows battle power only when this is non-null, and RefreshData sets it to null.
    /// </summary>
    private RoleAttribute _maxAttr;

    #endregion Member Definitions

    #region MonoBehaviour methods

    /// <summary>
    /// The listener stays registered for the object's whole life, even while inactive.
    /// </summary>
    void Start()
    {
        AttachEvent();
    }

    #endregion

    #region frwk callbacks
    public override void Init(params object[] options)
    {
        // options[0] and options[1] must be boxed ints, or the casts throw.
        _goodsId = (int)options[0];

        _boughtCount = (int)options[1];

        RefreshData();
        RefreshUI();
    }
    #endregion

    void OnDestroy()
    {
        DetachEvent();
    }

    #region user events

    public void BuyBtnClicked()
    {
        Buy();
    }

    public void ItemClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StoreAideDetailPopPage", this._goodsId);
    }

    #endregion

    #region private methods

    void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);

        // The prop is looked up by item1_id, while the revision record comes from item1_rev_id.
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
		_propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);

        LansquenetRoleSrvData lansqData = new LansquenetRoleSrvData();
        lansqData.id = 0;
        lansqData.lansq_id = _purchaseItem.item1_id;
        lansqData.lv = _propsRev.level;
        lansqData.exp = 0;
        lansqData.star = _propsRev.star;
        lansqData.equips = new int[5];
        for (int i = 0; i < 5; i++)
        {
            lansqData.equips[i] = _propsRev.widget_level;
        }
        lansqData.primary = 0;

        _maxAttr = null;
    }

    void RefreshUI()
    {
        // A discount of 0 hides the badge. Otherwise, for example, discount 0.8 and price 100 show
        // roughly 20 as the off figure and 80 as the discounted price.
        if (_purchaseItem.discount == 0.0f)
        {
            discount.SetActive(false);
        }
        else
        {
            discount.SetActive(true);
            countNum.Text = String.Format(Localization.Instance.GetText("shop011"), (1f - _purchaseItem.discount) * 100);
            lastNum.Text = string.Empty + _purchaseItem.discount * _purchaseItem.price;
        }

        aideName.Key = _purchaseItem.name;

		// 战斗力
        if (_maxAttr != null)
        {
            this.aideMaxFire.gameObject.SetActive(true);
            this.maxStarLvWidget.gameObject.SetActive(true);
            this.rentTimeObj.SetActive(false);
            // Battle power is truncated to an int before formatting.
            aideMaxFire.Text = string.Format("{0}\n<color=#F49612FF>{1}</color>", Localization.Instance.GetText("shop020"), (int)_maxAttr.battlePower);
        }
        else
        {
            this.aideMaxFire.gameObject.SetActive(false);
            this.maxStarLvWidget.gameObject.SetActive(false);
            this.rentTimeObj.SetActive(true);

            // The lease is divided by 1440 and truncated, so 4320 gives 3. The result uses the
            // same template that GetRemainTimeDesc uses for whole days.
            this.rentTimeDesc.Text = Localization.Instance.GetText("shop038") + string.Format(Localization.Instance.GetText("shop031"), (int)( _propsRev.lease / (24 * 60.0f)));
        }

        // 设置买到后应该做什么
        if (_propsRev.lease == 0)
        {
            aideUseType.Key = "shop016";
        }
        else
        {
            aideUseType.Key = "shop037";
        }

		// 今日限购剩余次数
        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}",                                            
                Localization.Instance.GetText("shop017"),                                            
                _purchaseItem.limit - _boughtCount,
                _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }

		// 限时购买剩余时间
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

    // 判断是否限量购买,如果不是,则长度购买时间,如果是,是否限时
    bool IsLimitBuyCount()
    {
        // A limit of 0 means unlimited.
        return !(_purchaseItem.limit == 0);
    }

    bool IsLimitBuyTime()
    {
        // An end of 0 means there is no time limit.
        return !(_purchaseItem.end == 0);
    }

    string GetRemainTimeDesc(int since1970SecUtc)
    {
        // Returns only the largest whole unit: 90000 s gives 1 day, and 7200 s gives 2 hours.
        // Anything under a minute, including a past end time, gives an empty string.
        int remainSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());

        int days = remainSec / TimeUtil.SecsInADay;
        if (days > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), days);
        }
        int hours = remainSec / TimeUtil.SecsInHour;
        if (hours > 0)
        {
            return string.Format(Localization.Instance.GetText("shop032"), hours);
        }
        int minutes = remainSec / 60;
        if (minutes > 0)
        {
            return string.Format(Localization.Instance.GetText("shop033"), minutes);
        }
        return string.Empty;
    }


    /// <summary>
    /// 购买商品
    /// </summary>
    void Buy()
    {
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        // The request is never free and always for quantity 1; its failure callback does nothing.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1,
                                                       (List<AwardData> awards) => 
                                                       {
            // For limited goods the count is tracked locally. Reaching the limit sends the
            // sell-out event so the list can drop this entry; otherwise the view redraws to show
            // the new remaining count.
            if (IsLimitBuyCount())
            {
                _boughtCount++;
                if (_boughtCount >= _purchaseItem.limit)
                {
                    // sold out
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
                }
                else
                {
                    RefreshUI();
                }

				// The award page opens whether or not the item sold out.
				FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetAidePopPage",this._goodsId);

            }
            else
            {
				FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetAidePopPage",this._goodsId);
            }
        },
                                                       (int ec, string em) =>
        {

        });
    }

    /// <summary>
    /// Maps star counts 1 to 10 to grades from G up to SSS; any other value returns an empty
    /// string.
    /// </summary>
    string SwitchStar(int startCount)
    {
        string result = string.Empty;
        switch (startCount)
        {
            case 1:
                result = "G";
                break;
            case 2:
                result = "F";
                break;
            case 3:
                result = "E";
                break;
            case 4:
                result = "D";
                break;
            case 5:
                result = "C";
                break;
            case 6:
                result = "B";
                break;
            case 7:
                result = "A";
                break;
            case 8:
                result = "S";
                break;
            case 9:
                result = "SS";
                break;
            case 10:
                result = "SSS";
                break;
        }

        return result;
    }
    #endregion

    #region event dispatcher


    void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAide);
    }

    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAide);
    }
    
    private object[] OnBuyAide(bool hasCallback, object[] options)
    {
        // Every item hears this broadcast, so only the entry with the same goods id buys.
        int goodsId = (int)options[0];

        if (goodsId == _goodsId)
        {
            Buy();
        }

        return null;
    }
    #endregion
}
