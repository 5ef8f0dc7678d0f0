/*
 * Popup for opening a box and showing what came out. Init loads the box art, from a props record
 * or a purchase record depending on the box type, and starts the box animation. The award widgets
 * are built only when PlayBox runs, which happens through the static OnPlayComplete delegate each
 * instance subscribes to in Awake. If any award has props type 1 or 12, the weapon popup opens for
 * it and later PlayBox calls do nothing. The buttons offer buying again or confirming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreGetBoxPopPage : PopPageBase
{
    public Label price;
    public Image priceIcon;
    public Sprite goldSprite;
    public Sprite diamondSprite;
    public Label title;
    public GameObject giftContent;
    public GameObject awardWidgetPrefab;
    public GameObject buyMoreBtnObj;
    public GameObject okMidBtnObj;
    public GameObject okBtnObj;
    // 开箱动画控制器
    public Box3Dshow boxShow;

    private int _goodsId;
    private bool _isCanBuyMore;

    private PurchaseItem        _purchaseItem;
    private Props StorageBox;
    private Props     _awardInfo;
    private PropsRev  _awardRev;

    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();
    private List<AwardData> _awardinfoList = new List<AwardData>();

    public static playbox OnPlayComplete = null;
    public delegate void playbox();

    private BoxType _boxType;

    bool isgopage = true;

    private void Awake()
    {
        // OnPlayComplete is static, so one invocation runs PlayBox on every live instance;
        // OnDestroy removes this one.
        OnPlayComplete += PlayBox;
    }


    public override void Init(params object[] options)
    {
        base.Init(options);
        // A null first option keeps the current goods id, which is 0 on a new page, and so skips
        // the box art lookup.
        if (options[0] != null)
        {
            _goodsId = (int)options[0];
        }
        // Options are the goods id, the award list, the buy-again flag and the box type, in that
        // order.
        _awardinfoList = (List<AwardData>)options[1];
        _isCanBuyMore = (bool)options[2];//true显示再买一次 false 没有
        _boxType = (BoxType)options[3];

        if (_goodsId != 0)
        {
            // Props boxes show the props record's special icon, and box type 0 uses the purchase
            // record's icon. Only box type 0 sets _purchaseItem, which RefreshUI reads when buying
            // again is allowed.
            if (_boxType == BoxType.Props)
            {
                StorageBox = DAO<Outset.Props>.GetById(_goodsId);
                boxShow.Init(StorageBox.icon_special);
            }
            else if (_boxType == 0)
            {
                _purchaseItem = DAO<PurchaseItem>.GetById((int)_goodsId);
                boxShow.Init(_purchaseItem.icon);
            }
        }
       
        boxShow.PlayDown();
    }

    public void PlayBox()
    {
        // This turns false once a weapon award has opened its popup.
        if (isgopage)
        {
            RefreshData();
            RefreshUI();
        }
    }

    public override void Close()
    {
        // no op, only click to confirm will close this page
    }

    public void BuyBtnClicked()
    {

        // With no goods id the page stays open; the buy event is sent in both cases with a
        // quantity of 1.
        if (_goodsId != 0)
        {
            base.Close();
        }
        
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, _goodsId, 1);
    }

    public void OkBtnClicked()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
        base.Close();
    }

    protected override void OnDestroy()
    {
        OnPlayComplete -= PlayBox;
    }

    private void RefreshData()
    {
        for (int i = 0; i < _awardWidgets.Count; i++)
        {
            GameObject.Destroy(_awardWidgets[i].gameObject);
        }
        _awardWidgets.Clear();

        // create widgets

        for (var i = 0; i < _awardinfoList.Count; ++i)
        {
            var itemObj = Instantiate(awardWidgetPrefab) as GameObject;
            itemObj.transform.SetParent(giftContent.transform, false);
            var widget = itemObj.GetComponent<AwardWidget>();
            widget.Init(_awardinfoList[i]);
            _awardWidgets.Add(widget);

            // _awardInfo keeps only the last award checked.
            _awardInfo = DAO<Outset.Props>.GetById(_awardinfoList[i].id);
            //解锁新武功能
            if (_awardInfo.type == 1 || _awardInfo.type == 12)
            {
                // StartCoroutine runs GoPoppage up to its first yield at once, so the weapon popup
                // opens inside this loop; each matching award opens its own popup.
                StartCoroutine(GoPoppage(_awardinfoList[i].id, _awardinfoList[i].rev));
                isgopage = false;
            }
               
        }

        title.gameObject.SetActive(true);
        boxShow.gameObject.SetActive(false);
        // Signals the sale success after the widgets are built and the box view is hidden.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SPPP_SellSuccess);
    }

    IEnumerator GoPoppage(int id, int rev)
    {
        PageManager.Instance.PopPage("StoreGetWeaponPopPage", id, rev);
        yield return new WaitForSeconds(1);
    }

    private void RefreshUI()
    {
        // Buying again shows the buy button, the OK button and the price; otherwise only the
        // middle OK button is shown.
        if (_isCanBuyMore)
        {
            buyMoreBtnObj.SetActive(true);
            okMidBtnObj.SetActive(false);
            okBtnObj.SetActive(true);
            price.Text = _purchaseItem.price + string.Empty;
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
