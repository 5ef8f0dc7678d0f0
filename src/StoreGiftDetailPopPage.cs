/*
 * Shows the contents and price of one gift pack. Init takes the goods id. RefreshData reads the
 * purchase row and the pack's award list, then rebuilds one award widget per award under
 * giftContent, and RefreshUI shows the price and currency icon. Buying is not done here: the buy
 * button broadcasts a buy event carrying the goods id, and the matching gift tile handles it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreGiftDetailPopPage : PopPageBase 
{
    [Header("----- Common Info -----")]
    public Label price;
    public Image priceIcon;

    public Sprite goldSprite;
    public Sprite diamondSprite;

    public GameObject giftContent;
    public GameObject awardWidgetPrefab;

    private int _goodsId;
    private List<AwardData> _awardList;
    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();
    private PurchaseItem _purchaseItem;

    private Props _awardInfo;
    private PropsRev _awardRev;

    public override void Init(params object[] options)
    { 
        base.Init(options);

        _goodsId = (int)options[0];
        RefreshData();
        RefreshUI();
    
    }

    public void BuyBtnClicked()
    {
        // The count 1 travels with the goods id, but StoreGiftItem listeners compare only the id
        // and buy when it matches.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, _goodsId, 1);
        base.Close();
    }

    public void CloseBtnClicked()
    {
        base.Close();
    }

    private void RefreshData()
    {
        //给予的道具
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _awardList = FrameWork.Singleton<StoreManager>.Instance.GetAwardsByGiftPackId(_goodsId);

        // Old widgets are destroyed before new ones are made, so a reused page does not stack
        // awards from an earlier pack.
        for (int i = 0; i < _awardWidgets.Count; i++)
        {
            Destroy(_awardWidgets[i].gameObject);
        }
        _awardWidgets.Clear();
        for (int i = 0; i < _awardList.Count; i++)
        {
            GameObject awardItemGo = GameObject.Instantiate(awardWidgetPrefab);
            awardItemGo.transform.SetParent(giftContent.transform, false);
            var awardWidget = awardItemGo.GetComponent<AwardWidget>();
            awardWidget.Init(_awardList[i]);
            _awardWidgets.Add(awardWidget);
        }
    }

    private void RefreshUI()
    {
        price.Text = _purchaseItem.price + string.Empty;
        // A price_type of 1 shows the gold sprite; any other value shows the diamond sprite.
        priceIcon.overrideSprite = _purchaseItem.price_type == 1 ? goldSprite : diamondSprite;
      
    }

    /// <summary>
    /// Small cards map to gold purchase items and any other card type to diamond items. BuyType.One
    /// picks the single purchase, and any other value picks the ten-purchase.
    /// </summary>
    private PurchaseItem GetPurchaseItemByCardAndBuyType(CardType cardType, BuyType buyType)
    {
        PurchaseItem item = null;
        if (cardType == CardType.Small)
        {
            if (buyType == BuyType.One)
            {
                item = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyOne();
            }
            else
            {
                item = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyTen();
            }
        }
        else
        {
            if (buyType == BuyType.One)
            {
                item = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyOne();
            }
            else
            {
                item = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyTen();
            }
        }
        return item;
    }
}
