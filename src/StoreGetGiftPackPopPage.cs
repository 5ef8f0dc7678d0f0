/*
 * Popup listing the contents of a bought gift pack. Init takes the goods id and a buy-again flag,
 * then loads the purchase record and the pack's awards from StoreManager. It rebuilds one award
 * widget per award and shows either buy-again and OK buttons with the price or a single OK button.
 * The generic Close does nothing, so only the two buttons close the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreGetGiftPackPopPage : PopPageBase
{
    public Label price;
    public Image priceIcon;
    public Sprite goldSprite;
    public Sprite diamondSprite;
    public GameObject giftContent;
    public GameObject awardWidgetPrefab;
    public GameObject buyMoreBtnObj;
    public GameObject okMidBtnObj;
    public GameObject okBtnObj;

    private int _goodsId;
    private bool _isCanBuyMore;

    private List<AwardData> _awardList;
    private PurchaseItem    _purchaseItem;
    private Props _awardInfo;
    private PropsRev _awardRev;

    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

    public override void Init(params object[] options)
    {
        base.Init(options);
        // Options are a boxed int goods id, then a bool that allows a repeat purchase.
        _goodsId = (int)options[0];
        _isCanBuyMore = (bool)options[1];

        RefreshData();
        RefreshUI();
    }

    public override void Close()
    {
        // no op, only click to confirm will close this page
    }

    public void BuyBtnClicked()
    {
        // Sends a buy request for one more of the same goods before closing.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, _goodsId, 1);
        base.Close();
    }

    public void OkBtnClicked()
    {
        base.Close();
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _awardList = StoreManager.Instance.GetAwardsByGiftPackId(_goodsId);

        // Old widgets are destroyed first so repeated Init calls do not stack them.
        for (int i = 0; i < _awardWidgets.Count; i++)
        {
            GameObject.Destroy(_awardWidgets[i].gameObject);
        }
        _awardWidgets.Clear();

        // create widgets
        for (var i = 0; i < _awardList.Count; ++i)
        {
            var itemObj = Instantiate(awardWidgetPrefab) as GameObject;
            itemObj.transform.SetParent(giftContent.transform, false);
            var widget = itemObj.GetComponent<AwardWidget>();
            widget.Init(_awardList[i]);
            _awardWidgets.Add(widget);
        }
    }

    private void RefreshUI()
    {
        if (_isCanBuyMore)
        {
            buyMoreBtnObj.SetActive(true);
            okMidBtnObj.SetActive(false);
            okBtnObj.SetActive(true);
            price.Text = _purchaseItem.price + string.Empty;
            // price_type 1 shows the gold sprite; any other value shows the diamond sprite.
            priceIcon.overrideSprite = _purchaseItem.price_type == 1 ? goldSprite : diamondSprite;
        }
        else
        {
            buyMoreBtnObj.SetActive(false);
            okMidBtnObj.SetActive(true);
            okBtnObj.SetActive(false);
        }
    }
}
