/*
 * A single purchase-option row in the buy popup. init parses an entry "count:multiplier" and sets
 * the cost to item price times count times multiplier. It fills the count, cost and currency icon,
 * and shows the original price and multiplier labels only when the multiplier is not 1. Buyprop
 * compares the matching balance with that cost, opens a one-button popup leading to StorePageLS
 * when short, and otherwise requests the purchase with count and multiplier. On success it sends
 * change events and plays a particle effect and a sound. init must run before Buyprop, which reads
 * p, BuyCount, NeedMoney and dazhe.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class BuyPropValue : MonoBehaviour {

    public Text PropCount;
    public Text PropMoney;
    private int BuyCount;
    private float NeedMoney;
    private float dazhe;

    public Sprite Coin;
    public Sprite Jweel;
    public Image MoneyIcon;
    public Color CoinColor;
    public Color JweelColor;

    public Text ZheKouText;
    public string ZheKou;

    public ParticleSystem Gold;
    public ParticleSystem Jewel;


    public Outset.PurchaseItem p;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject yuanjia;
    public Text yuantext;

    public void init(string str, Outset.PurchaseItem item)
    {
        p = item;
        // An entry without ':' makes value[1] throw. Convert.ToSingle parses with the current
        // culture, so the decimal separator depends on it.
        string[] value = str.Split(':');
        int _value = System.Convert.ToInt32(value[0]);
        float _value2 = System.Convert.ToSingle(value[1]);
        dazhe = _value2;
        float _Value = _value;
        // For example, "10:0.8" with price 50 gives 50 × 10 × 0.8 = 400, shown as "+10" and 400.
        float jewel = item.price * _value * _value2;
        NeedMoney = jewel;
        BuyCount = (int)_Value;
        PropCount.text = "+" + _Value.ToString();
        PropMoney.text = jewel.ToString();

        // A price_type other than 1 or 2 leaves the icon and colours as set in the prefab.
        if (item.price_type == 1)
        {
            MoneyIcon.sprite = Coin;
            MoneyIcon.color = CoinColor;
            PropMoney.color = CoinColor;
        }

        if (item.price_type == 2)
        {
            MoneyIcon.sprite = Jweel;
            MoneyIcon.color = JweelColor;
            PropMoney.color = JweelColor;
        }
        // ZheKou is a localization key whose format receives the multiplier times ten, so 0.8
        // passes 8.
        ZheKouText.text = string.Format(Localization.Instance.GetText(ZheKou), _value2*10);

        // A plain "1" parses to exactly 1.0, so this equality comparison hides both labels for
        // that entry.
        if (_value2 == 1)
        {
            ZheKouText.transform.parent.gameObject.SetActive(false);
            yuanjia.SetActive(false);
        }
        else
        {
            ZheKouText.transform.parent.gameObject.SetActive(true);
            yuanjia.SetActive(true);
            // Shows the total before the multiplier; 50 × 10 gives 500.
            yuantext.text = "" + item.price * _value;
        }

        Vector3 temp = Gold.transform.localPosition;
        // Spaces the effects by row position: sibling index 0 gives x 500, index 1 gives 250, and
        // index 2 gives 0.
        temp.x = 500 - transform.GetSiblingIndex() * 250;
        Gold.transform.localPosition = temp;

        Vector3 temp2 = Jewel.transform.localPosition;
        temp2.x = 500 - transform.GetSiblingIndex() * 250;
        Jewel.transform.localPosition = temp2;
    }

    public void Buyprop()
    {
        if (p.price_type == 1)
        {
            // The balance is compared with the cost that includes the multiplier, as computed in
            // init.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < NeedMoney)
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

                return;
            }
        }
        else if (p.price_type == 2)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < NeedMoney)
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

                return;
            }
        }


        // This overload also receives dazhe, so the server request carries the same multiplier
        // used for the displayed cost.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(p.id, BuyCount, false, p.price_type,dazhe,new Action<System.Collections.Generic.List<AwardData>>(
              awards =>
            {
                EventDispatcher.SendEvent("EquipItemChangeInfo");
                var propInfo = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(p.item1_id, out propInfo);

                EventDispatcher.SendEvent("BuyItemChangeInfo");
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                // price_type 1 plays the gold effect, and every other type plays the jewel effect.
                if (p.price_type == 1)
                {
                    Gold.gameObject.SetActive(true);
                    Gold.Play();
                }
                else
                {
                    Jewel.gameObject.SetActive(true);
                    Jewel.Play();
                }

                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);


            }), new Action<int, string>((ec, em) =>
            {
            }));
    }
}
