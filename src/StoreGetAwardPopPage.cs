/*
 * Popup showing the result of a fine-weapon card draw. Init receives the card type, buy type and
 * award list, then picks the matching purchase record and decides whether the result is a single
 * weapon. A single weapon gets its icon, type, name color and stars; any other result gets one
 * award widget per item. When more than one award came back, every weapon among them is passed to
 * StorageManager for display. The generic Close does nothing. The page closes only through its two
 * buttons, which both restore the game music, and the buy button also asks for the same draw
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreGetAwardPopPage : PopPageBase
{
    public Button confirmButton;

    [Header("----- Common Info -----")]
    public Label title;
    public Label buyTip;
    public Label price;
    public Image priceIcon;
    public Sprite goldSprite;
    public Sprite diamondSprite;

    [Header("----- Normal Award Info -----")]
    public GameObject normalAwardObj;
    public GameObject awardWidgetPrefab;

    [Header("----- Weapon Award Info -----")]
    public GameObject weaponAwardObj;
    public Image weaponIcon;
    public Label weaponType;
    public Label weaponName;
    public StarLvWidget starLvWidget;

    private CardType _cardType;
    private BuyType _buyType;
    private List<AwardData> _awardList;

    private PurchaseItem        _purchaseItem;
    private Props     _awardInfo;
    private bool                _isWeapon;
    private PropsRev  _awardRev;

    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

    /// <summary>
    /// PlayGotAwardMusic reads _awardList and _isWeapon, so Init must have run before Start.
    /// </summary>
    private void Start()
    {
        PlayGotAwardMusic();
    }

    public override void Init(params object[] options)
    {
        base.Init(options);
        // Options are the card type, the buy type and the award list, in that order.
        _cardType = (CardType)options[0];
        _buyType = (BuyType)options[1];
        _awardList = (List<AwardData>)options[2];

        RefreshData();
        RefreshUI();

        // Runs after the page content is built; it does nothing for a single award.
        ShowSpecialWeapons();
    }

    public override void Close()
    {
        // no op, only click to confirm will close this page
    }

    public void BuyBtnClicked()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1f, true);
        // Sends the same card and buy type so the draw repeats, then closes.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, _cardType, _buyType);
        base.Close();
    }

    public void OkBtnClicked()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1f, true);
        base.Close();
    }

    private void RefreshData()
    {
        _purchaseItem = GetPurchaseItemByCardAndBuyType(_cardType, _buyType);

        // A single weapon uses the weapon panel; the first award's id and rev select its props and
        // revision data.
        _isWeapon = IsWeaponAward(_awardList);
        if (_isWeapon)
        {
            _awardInfo = StorageManager.Instance.GetProps(_awardList[0].id);
            _awardRev = DAO<PropsRev>.GetById(_awardList[0].rev);
        }
        else
        {
            // Old widgets are destroyed before new ones are made, so running Init again does not
            // stack them.
            for (int i = 0; i < _awardWidgets.Count; i++)
            {
                GameObject.Destroy(_awardWidgets[i].gameObject);
            }
            _awardWidgets.Clear();

            // create widgets
            for (var i = 0; i < _awardList.Count; ++i)
            {
                var itemObj = Instantiate(awardWidgetPrefab) as GameObject;
                itemObj.transform.SetParent(normalAwardObj.transform, false);
                var widget = itemObj.GetComponent<AwardWidget>();
                widget.Init(_awardList[i]);
                _awardWidgets.Add(widget);
            }
        }
    }

    private void RefreshUI()
    {
        title.Text = GetTitle(_cardType, _buyType);
        buyTip.Key = _buyType == BuyType.One ? "button060" : "button061";
        price.Text = _purchaseItem.price + string.Empty;
        // price_type 1 shows the gold sprite; any other value shows the diamond sprite.
        priceIcon.overrideSprite = _purchaseItem.price_type == 1 ? goldSprite : diamondSprite;

        if (_isWeapon)
        {
            normalAwardObj.SetActive(false);
            weaponAwardObj.SetActive(true);

            weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_awardInfo.icon, true);
            weaponType.Key = _awardInfo.stname;
            weaponName.Key = _awardInfo.name;
            // The name color comes from the revision's appraise value, not from the props color.
            weaponName.OriginalText.color = ResUtil.GetColorByPropColor(WeaponData.GetWeaponColorWithStarLv(_awardRev.appraise));
            starLvWidget.SetShowLv(_awardRev.star);
        }
        else
        {
            normalAwardObj.SetActive(true);
            weaponAwardObj.SetActive(false);
        }
    }

    private PurchaseItem GetPurchaseItemByCardAndBuyType(CardType cardType, BuyType buyType)
    {
        PurchaseItem result = null;
        // The Small card maps to the gold offers and any other card type to the diamond offers.
        // Buy type One picks the single offer; anything else picks the ten-pack.
        if (cardType == CardType.Small)
        {
            if (buyType == BuyType.One)
            {
                result = StoreManager.Instance.GetGoldBuyOne();
            }
            else
            {
                result = StoreManager.Instance.GetGoldBuyTen();
            }
        }
        else
        {
            if (buyType == BuyType.One)
            {
                result = StoreManager.Instance.GetDiamondBuyOne();
            }
            else
            {
                result = StoreManager.Instance.GetDiamondBuyTen();
            }
        }

        return result;
    }

    private bool IsWeaponAward(List<AwardData> awards)
    {
        var result = false;
        // check if it's a weapon
        if (awards.Count == 1)
        {
            var itemInfo = StorageManager.Instance.GetProps(awards[0].id);
            if (itemInfo.type == 1)
            {
                result = true;
            }
        }
        return result;
    }

    private string GetTitle(CardType cardType, BuyType buyType)
    {
        string cardTypeStr = string.Empty;
        if (cardType == CardType.Small)
        {
            if (buyType == BuyType.One)
            {
                cardTypeStr = Localization.Instance.GetText("shop039") + "X1";
            }
            else
            {
                cardTypeStr = Localization.Instance.GetText("shop039") + "X10";
            }
        }
        else
        {
            if (buyType == BuyType.One)
            {
                cardTypeStr = Localization.Instance.GetText("shop040") + "X1";
            }
            else
            {
                cardTypeStr = Localization.Instance.GetText("shop040") + "X10";
            }
        }

        // For example, Small with One gives the shop039 text plus "X1", which is then inserted
        // into the shop014 format string.
        return string.Format(Localization.Instance.GetText("shop014"), cardTypeStr);
    }

    private void ShowSpecialWeapons()
    {
        if (_awardList.Count > 1)
        {
            List<KeyValuePair<int, int>> weapons = new List<KeyValuePair<int, int>>();
            for (int i = 0, len = _awardList.Count; i < len; ++i)
            {
                var item = _awardList[i];
                Outset.Props props = StorageManager.Instance.GetProps(item.id);
                // Awards with no props data are skipped; type 1 marks a weapon, as in
                // IsWeaponAward.
                if (props != null && props.type == 1)
                {
                    weapons.Add(new KeyValuePair<int, int>(item.id, item.rev));
                }
            }
            if (weapons.Count > 0)
            {
                StorageManager.Instance.ShowAllGotWeapons(weapons);
            }
        }
    }

    private void PlayGotAwardMusic()
    {
        // No sound effect is played for multi-item results.
        if (_awardList.Count == 1)
        {
            if (_isWeapon)
            {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Obtain_Gun);
            }
            else
            {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Got_DaoJu);
            }
        }
    }
}
