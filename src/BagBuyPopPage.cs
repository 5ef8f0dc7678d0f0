/*
 * Purchase popup for one store item, built by Init from the item passed as options[0]. RefreshUi
 * adds one BuyPropValue row per entry in the item's group_price, sets every PropIcon and shows the
 * owned count. The minus and plus handlers read the count from takenumber and keep it between 1
 * and 99. They also recompute the total and colour it against the gold or diamond balance.
 * OnBuyBtnClick checks funds through StoreManager, then either opens a shortage popup or sends the
 * purchase and closes on success. Init must run before any handler, since item and prop are set
 * there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagBuyPopPage : PopPageBase 
{
    public Image Propimage;
    public Image MoneyImage;
    public Text Moneytext;
    public Text takenumber;

    private Outset.PurchaseItem item;
    private Outset.PurchaseItem prop;

    public Sprite coin;
    public Sprite jewel;
    string value;
    int Value;
    bool minus;
    bool plus;

    float m_Delay;
    float p_Delay;
    float lastInvokeTime;
    public float interval = 0.5f;
    public float delay = 0.8f;

    private int _buyingCount = 1;

    public Image Plus;
    public Image Minus;
    public Material BlackOrWhite;
    Material None;
    int Values;
    string values;

    public Image BG;
    public Sprite bg;
    public Image Low;
    public Sprite low;
    public Image MineImage;
    public Sprite minesprite;
    public Image PlusImage;
    public Sprite plussprite;
    public Image[] PropIcon;
    public Text OneText;
    public Text TenText;
    public Text TenTenText;



    void Start()
    {
    }


    public override void Init(params object[] options)
    {
        uri = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
                base.Init(options);
        // options[0] must be a PurchaseItem: an empty array throws IndexOutOfRangeException and
        // another type throws InvalidCastException.
        item = (Outset.PurchaseItem)options[0];
        RefreshUi();
    }

    void RefreshImage()
    {
        a++;
        BG.sprite = bg;
        Low.sprite = low;
        MineImage.sprite = minesprite;
        PlusImage.sprite = plussprite;
    }

    public override void Close()
    {
        base.Close();
    }

    public void RefreshUi()
    {
        string targetValue = item.group_price.ToString();
        // group_price holds entries separated by '_', and each row parses its own entry on ':'.
        // For example, "1:1_10:0.9" yields two rows, one with count 1 and multiplier 1 and one
        // with count 10 and multiplier 0.9.
        string[] condictions = targetValue.Split('_');
        for (int i = 0; i < condictions.Length; i++)
        {
            // Rows are appended under objPrent and existing children are not removed here, so each
            // call adds another full set.
            GameObject tempObj = GameObject.Instantiate(obj);
            tempObj.transform.SetParent(objPrent);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localScale = Vector3.one;
            // The obj prefab must carry a BuyPropValue component, or GetComponent returns null and
            // this call throws.
            tempObj.GetComponent<BuyPropValue>().init(condictions[i], item);
        }

        prop = item;
        // Every PropIcon receives the same big icon of the item.
        for (int i = 0; i < PropIcon.Length; i++)
        {
            PropIcon[i].sprite = Outset.ResUtil.GetItemBigIconById(prop.icon);
        }

        var propInfo = new PropInfo();
        // TryGetValue overwrites the new PropInfo, so an id missing from consumableDict leaves it
        // null and HaveCountText keeps its old text.
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(prop.item1_id, out propInfo);
        if (propInfo != null)
        {
            HaveCountText.text = propInfo.count.ToString();
        }
    }

    public void OnClickMinus()
    {
        minus = false;
        value = takenumber.text;
        // The count comes from the label text, so non-numeric text makes Convert.ToInt32 throw
        // FormatException.
        Value = System.Convert.ToInt32(value);

        // Decrements only from 2 through 99, so 5 becomes 4, while 1 stays 1.
        if (Value <= 99 && Value > 1)
        {
            Value--;
        }

        takenumber.text = Value.ToString();
        _buyingCount = Value;

        // At 1, the minus button is greyed with BlackOrWhite and stops receiving clicks.
        if (Value <= 1)
        {
            Minus.material = BlackOrWhite;
            Minus.raycastTarget = false;
        }
        else
        {
            Plus.material = None;
            Minus.raycastTarget = true;
        }

        // After any minus click there is room to go up again, so plus is made clickable.
        Plus.raycastTarget = true;
        // The total is unit price times count; for example, price 20 with count 4 shows 80.
        Moneytext.text = (prop.price * Value).ToString();

        // price_type 1 is checked against gold, and every other type against diamond; red marks a
        // balance below the total.
        if (item.price_type == 1)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
        else
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
    }

    public void OnClickPlus()
    {
        plus = false;
        value = takenumber.text;
        Value = System.Convert.ToInt32(value);

        // Increments only from 0 through 98, so 99 is the upper cap.
        if (Value < 99 && Value >= 0)
        {
            Value++;
        }

        takenumber.text = Value.ToString();
        _buyingCount = Value;

        // At 99, the plus button is greyed and stops receiving clicks.
        if (Value >= 99)
        {
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;
        }
        else
        {
            Minus.material = None;
            Plus.raycastTarget = true;
        }

        Minus.raycastTarget = true;
        Moneytext.text = (prop.price * Value).ToString();

        if (item.price_type == 1)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
        else
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
    }

    public void OnMinusPress()
    {
        minus = true;
    }

    public void OnPlusPress()
    {
        plus = true;
    }

    /// <summary>
    /// BuyCount comes from the caller and is passed unchanged to both the fund check and the
    /// request.
    /// </summary>
    public void OnBuyBtnClick(int BuyCount)
    {
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(item.id, BuyCount))
        {
            // The item is fetched again by id so that the popup receives the stored record.
            Outset.PurchaseItem tempItem = Outset.DAO<Outset.PurchaseItem>.GetById(item.id);
      
            // Price types 1 and 2 use HudManager's shortage popup with the count; any other type
            // gets a one-button popup that leads to StorePageLS.
            if (tempItem.price_type == 1 || tempItem.price_type == 2)
            {
                FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(tempItem, BuyCount);
            }
            else
            {
                SimplePopPage.Options opt = new SimplePopPage.Options
                {
                    style = SimplePopPage.Style.OneBtn,
                    title = String.Empty,
                    content = Outset.Localization.Instance.GetText("Equip009"),
                    tipMBtn = Outset.Localization.Instance.GetText("Equip008"),
                    actionMBtn = () =>
                    {
                        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS");
                    },


                };

                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(opt);

            }

            // Returning here keeps the purchase request from being sent when funds are short.
            return;
        }

        // The request carries the item id, the count, false and the price type; the success
        // callback runs the refresh steps below.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(
            item.id, BuyCount, false, item.price_type, new Action<List<AwardData>>(awards =>
            {
                EventDispatcher.SendEvent("EquipItemChangeInfo");
                var propInfo = new PropInfo();
                // Re-reads the owned count the same way RefreshUi does.
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(prop.item1_id, out propInfo);
                if (propInfo != null)
                {
                    HaveCountText.text = propInfo.count.ToString();

                }
                EventDispatcher.SendEvent("BuyItemChangeInfo");
                // Close runs only after both change events have been sent.
                Close();
            }), new Action<int, string>((ec, em) =>
            {
            }));
    }

    public Text HaveCountText;
    private float HaveCount; 

    public GameObject obj;
    public Transform objPrent;

    private Outset.PurchaseItem _purchaseItem;
    private int a;

    private UserRoleInfo uri;
}
