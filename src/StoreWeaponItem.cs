/*
 * Displays one weapon goods entry in the shop and runs its purchase. Init takes the goods id and
 * the count already bought, loads the related rows in RefreshData and draws them in RefreshUI. A
 * purchase starts from the buy button or from the UI_SP_BuyGoods event, which carries an id and a
 * count, and both paths end in Buy. Buy checks money and the purchase limit before asking
 * StoreManager to purchase. The event listener lives from Start to OnDestroy, and each item
 * answers only events for its own id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// 武器商城商品
/// </summary>
public class StoreWeaponItem : WidgetBase
{
    [Header("----- Weapon Info -----")]
    /// <summary> 武器Icon </summary>
    public Image weaponIcon;
    /// <summary> 武器品阶Sprite </summary>
    public Image weaponSign;
    /// <summary> 武器Frame </summary>
    public Image weaponframe;
    /// <summary> 武器类型文字Sprite </summary>
    public Label weaponSignName;
    /// <summary> 武器评分Sprite </summary>
    public Label weaponRate;
    /// <summary> 武器最大火力值 </summary>
    public Label weaponMaxFire;
    /// <summary> 武器名称Sprite </summary>
    public Label weaponName;
    /// <summary> “满星武器” </summary>
    public Label maxStarTip;
    public Label WeaponLV;
    /// <summary> 武器满星/0星界面 </summary>
    public StarLvWidget curStarLvWidget;
    public StarLvWidget maxStarLvWidget;
    /// <summary> 当前星数 </summary>
    public Text currrent;
    /// <summary> 最大星数 </summary>
    public Text max;
    /// <summary> 武器背景(属性颜色) </summary>
    public PropColorBgWidget propColorBg;

    [Header("----- Buy Info -----")]
    /// <summary> 限时购买提示 </summary>
    public GameObject timeLimitBuyObj;
    /// <summary> 限量购买提示 </summary>
    public GameObject saleLimitBuyObj;
    /// <summary> 出租期限显示节点 </summary>
    public GameObject rentTimeObj;
    /// <summary> 折扣节点提示 </summary>
    public GameObject discount;
    /// <summary> 折扣百分比 </summary>
    public Label discountNum;
    /// <summary> 商品原价 </summary>
    public Label lastNum;
    /// <summary> 武器类型文字 </summary>
    public Label weaponUseType;
    /// <summary> 限时购买提示文字 </summary>
    public Label timeBuyTip;
    /// <summary> 限量购买提示文字 </summary>
    public Label saleBuyTip;
    /// <summary> 出租期限文字 </summary>
    public Label rentTimeDesc;
    /// <summary> 商品现价Icon </summary>
    public Image priceIcon;
    /// <summary> 商品现价 </summary>
    public Label price;
    /// <summary> 购买按钮 </summary>
    public GameObject buyBtn;

    public GameObject faceBookBtn;

    public GameObject GoogleBtn;

    /// <summary> 商品id </summary>
    private int _goodsId;
    /// <summary> 商品已购买次数 </summary>
    private int _boughtCount;
    /// <summary> 购买数量 </summary>
    private int _buyingCount;
    /// <summary> 商品数据对象 </summary>
    private PurchaseItem _purchaseItem;
    /// <summary> 商品道具数据对象 </summary>
    private Props _props;
    /// <summary> 商品道具品质数据对象 </summary>
    private PropsRev _propsRev;
    /// <summary> 商品对应武器信息数据对象 </summary>
    private WeaponInfo _weaponInfo;
    /// <summary> 商品满级武器数据对象 </summary>
    private WeaponData _maxLvWeaponData;
    /// <summary> 商品对应武器品质对象  </summary>
    private WeaponAppraise _weaponapprise;

    /// <summary>
    /// The list price before any discount. It is only valid after Init has loaded the purchase row.
    /// </summary>
    public int Price { get { return _purchaseItem.price; } }

    #region Mono Event Function

    void Start()
    {
        AttachEvent();
    }

    void OnDestroy()
    {
        DetachEvent();
    }
    #endregion

    #region Init

    /// <summary>
    /// options[0] is the goods id and options[1] the times already bought; both must be ints.
    /// </summary>
    public override void Init(params object[] options)
    {
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];
        RefreshData();
        RefreshUI();
    }

    #endregion

    #region Button Event Function

    public void BuyBtnClicked()
    {
        Buy();
    }

    public void ItemClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StoreWeaponDetailPopPage", new object[1] { _goodsId });
    }

    #endregion

    #region Data Maniputate

    private void RefreshData()
    {
        // The prop comes from StorageManager by item1_id, while the quality row and weapon info
        // come from tables. The weapon info is looked up by the prop's id.
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        //商品品质属性道具
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
        _weaponInfo = DAO<WeaponInfo>.GetById(_props.id);
        // Max-level data is built only when the quality row exists and bIsDisableMaxAttrInShop is
        // 0. Otherwise it stays null, and RefreshUI shows the rent-time node instead of max power.
        if (_propsRev != null && (_propsRev.bIsDisableMaxAttrInShop==0))
        {   //配置了ds_prPropsRev表中的bIsDisableMaxAttrInShop字段, 能控制是否游戏商城展示武器的满级属性数据
            _maxLvWeaponData = WeaponData.GetMaxLvWeaponDataWithId(_props.id, _propsRev.id, _propsRev.appraise);
        }
        else
        {
            _maxLvWeaponData = null;
        }
    }

    private void RefreshUI()
    {
        weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon);
        if (_maxLvWeaponData != null)
        {   //显示满级武器相关属性数据
            weaponframe.color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);

            maxStarTip.gameObject.SetActive(true);

            weaponMaxFire.gameObject.SetActive(true);
            rentTimeObj.SetActive(false);
            weaponMaxFire.Text = Localization.Instance.GetText("shop019") + string.Format("\n<color=#E69800FF>{0}</color>", _maxLvWeaponData.power.Value);    //商城显示<最大战斗力>
        }
        else
        {   //不显示满级武器属性数据
            maxStarTip.gameObject.SetActive(false);
            weaponMaxFire.gameObject.SetActive(false);
            rentTimeObj.SetActive(true);
        }
        // 价格
        if (_purchaseItem.discount == 0)
        {   //没有折扣
            price.Text = "" + _purchaseItem.price;
        }
        else
        {
            discount.SetActive(true);
            discountNum.Text = string.Format(Localization.Instance.GetText("shop011"), (1 - _purchaseItem.discount) * 100);
            lastNum.Text = "" + _purchaseItem.price;
            price.Text = "" + Mathf.Ceil(_purchaseItem.price * _purchaseItem.discount);
        }

        // The remaining stock is limit minus bought, so a limit of 5 with 2 bought shows 3/5. A
        // limit of 0 means unlimited and hides the node.
        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }
        // end is an absolute UTC second count; 0 means no time limit.
        if (IsLimitBuyTime())
        {   //限时
            timeLimitBuyObj.SetActive(true);
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }
        // A zero price switches the price icon and leaves the buttons as they are. Goods 30007 and
        // 30008 hide the buy button and show the Facebook or Google button instead. This parse
        // relies on price.Text holding the whole number written just above.
        if (int.Parse(price.Text) == 0)
        {
            priceIcon.overrideSprite = ResManager.GetInstance().Load("Textues/Common/MenuIcon/FaceBook", false) as Sprite;
        }
        else if (_purchaseItem.id == 30007)//Facebook
        {
            faceBookBtn.gameObject.SetActive(true);
            GoogleBtn.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
        }
        else if (_purchaseItem.id == 30008)//GooglePlay
        {
            faceBookBtn.gameObject.SetActive(false);
            GoogleBtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
    }
    #region 是否限购
    private bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }

    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end != 0;
    }

    /// <summary>
    /// Shows the remaining time in the largest whole unit. 100000 seconds left gives 1 day, 7200
    /// gives 2 hours and 150 gives 2 minutes. Under a minute, or a time already past, gives an
    /// empty string.
    /// </summary>
    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        int sec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
        int day = sec / TimeUtil.SecsInADay;
        if (day > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), day);
        }
        int hour = sec / TimeUtil.SecsInHour;
        if (hour > 0)
        {
            return string.Format(Localization.Instance.GetText("shop032"), hour);
        }
        int min = sec / 60;
        if (min > 0)
        {
            return string.Format(Localization.Instance.GetText("shop033"), min);
        }

        return string.Empty;
    }

    /// <summary>
    /// Checks run in order. Not enough money opens the not-enough-currency view for the item's
    /// price type. A limited item whose bought count is above its limit reports sold out. Otherwise
    /// a zero buying count becomes one, so a button click buys one unit.
    /// </summary>
    private void Buy()
    {
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {   //货币不足
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }
        if (_purchaseItem.limit != 0 && _boughtCount > _purchaseItem.limit)
        {   //已售罄
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
            return;
        }
        if (_buyingCount == 0)
        {
            _buyingCount++;
        }
        // On success, money displays refresh. A limited item adds the units bought, then either
        // reports sold out or redraws. The obtained-weapon page opens in both cases. Failures are
        // ignored, and _buyingCount is never reset, so a later button click reuses the last count.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, 1, (List<AwardData> awards) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _goodsId);
            if (IsLimitBuyCount())
            {
                _boughtCount += _buyingCount;
                if (_boughtCount >= _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
                }
                else
                {
                    RefreshUI();
                }
            }
            FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetWeaponPopPage", _purchaseItem.item1_id, _purchaseItem.item1_rev_id);
        }, (int ec, string em) =>
        {
        });
    }

    #endregion 是否限购

    /// <summary>
    /// Maps 1 to 10 onto the grades G, F, E, D, C, B, A, S, SS, SSS; other values give an empty
    /// string.
    /// </summary>
    private string SwitchStar(int startCount)
    {
        string s = string.Empty;
        switch (startCount)
        {
            case 1:
                s = "G";
                break;
            case 2:
                s = "F";
                break;
            case 3:
                s = "E";
                break;
            case 4:
                s = "D";
                break;
            case 5:
                s = "C";
                break;
            case 6:
                s = "B";
                break;
            case 7:
                s = "A";
                break;
            case 8:
                s = "S";
                break;
            case 9:
                s = "SS";
                break;
            case 10:
                s = "SSS";
                break;
        }
        return s;
    }

    #endregion

    #region Event

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
    }

    private object[] OnBuyWeapon(bool hasCallback, params object[] options)
    {
        // options[0] is the goods id and options[1] the count to buy. Events for other ids are
        // ignored.
        int goodsId = (int)options[0];
        if (goodsId == _goodsId)
        {   //回调匹配
            _buyingCount = (int)options[1];
            Buy();
        }
        return null;
    }

    #endregion


    #region 分享按钮
    /// <summary>
    /// 分享按钮
    /// </summary>
    public void shareFaceBook()
    {
        FBShare();
    }
    /// <summary>
    /// 分享FB
    /// </summary>
    public void FBShare()
    {
    }
    #endregion

    #region 从谷歌评论
    public void GoogleComment()
    {
        // After the player confirms the prompt, the store page opens and the purchase runs
        // immediately, without waiting for the player to return.
        FrameWork.Singleton<HudManager>.Instance.PopPromoteWarnTip(() =>
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
            Buy();
        }, Localization.Instance.GetText("warn078"));
    }
    #endregion


}
