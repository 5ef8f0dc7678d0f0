/*
 * Fills one promotion layout panel from the promotion id and weapon id that PackagePopPage passes
 * in, then handles that panel's purchase buttons. Init switches on the promotion id to show reward
 * amounts, prices in the right currency, a computed discount, the weapon name and icon, and random
 * prop counts. The buy methods send a reward request to PromotionService, after a store purchase
 * for paid packs or a diamond check for the gem pack. On success they close the page through the
 * PackagePopPage_ClosePageFunction event and open NewAchievementsPopPage, and CalcBuy reports the
 * click to analytics.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using SDK;
public class Packagelweight : WidgetBase
{
    /// <summary>
    /// Prop slots matched to loot items by GameObject name. Each slot needs a first child with a
    /// Text for the count.
    /// </summary>
    public List<GameObject> PropList = new List<GameObject>();

    private promotion pt;
    public Text CoinText;
    public Text JewelText;
    public Text Discount;
    public Text Yuanjia;
    public Text Xianjia;
    public GameObject MoneyBg;
    public Image WeaponIcon;
    public Text WeaponName;
    /// <summary>
    /// Weapon id from Init. It is sent as the weapon reward and used to look up icons.
    /// </summary>
    private int weaponid;
    public Image bg;
    public GameObject timeobj;
    public GameObject discountobj;
    public Image coinfuhao;
    public Image jewelfuhao;
    public Text _TimeText;
    public Text _Name;
    public GameObject Propicon;
    public Transform IConPos;
    public GameObject IconGoldBox;
    public GameObject IconJewelBox;
    public GameObject GoldJewelBox;
    public Text _CoinNumber;
    public Text _JewelNumber;
    public Image _WeaponImage;

    /// <summary>
    /// options[0] is the promotion id and options[1] the weapon id; both are required.
    /// </summary>
    public override void Init(params object[] options)
    {
        int a = (int)options[0];
        weaponid = (int)options[1];
        pt = DAO<promotion>.GetById(a);

        if (_Name != null)
        {
            _Name.text = Localization.Instance.GetText(pt.name);
        }

        // Promotion 8 is priced in gems, so only the price text is set and the rest of Init is
        // skipped.
        if (a == 8)
        {
            Xianjia.text = pt.gem.ToString();
            return;
        }
        CoinText.text="X"+ pt.gold.ToString();
        JewelText.text = "X" + pt.diamond.ToString();
        // Zero gold hides the gold row and the combined box and shows the diamond-only box; zero
        // diamonds does the reverse. With both zero, both rows hide and the last check leaves the
        // gold-only box shown.
        if (pt.gold == 0)
        {
            CoinText.transform.parent.gameObject.SetActive(false);
            if (IconGoldBox != null)
            {
                IconGoldBox.SetActive(false);
            }
            if (GoldJewelBox != null)
            {
                GoldJewelBox.SetActive(false);
            }
            if(IconJewelBox!=null)
            {
                IconJewelBox.SetActive(true);
            }
        }
        if(pt.diamond==0)
        {
            JewelText.transform.parent.gameObject.SetActive(false);
            if (IconJewelBox != null)
            {
                IconJewelBox.SetActive(false);
            }
            if (GoldJewelBox != null)
            {
                GoldJewelBox.SetActive(false);
            }
            if (IconGoldBox != null)
            {
                IconGoldBox.SetActive(true);
            }

        }
        string coinnumber = StaticVoidCtrl.MaxChapterAward(pt.gold);
        string Jehelnumber = pt.diamond.ToString();
        CurlanguageS curLanguage = Outset.Localization.Instance._curl;
        float xianjiaNum = 0;
        float yuanjiaNum = 0;
        float Cny = 0;
        if (Yuanjia != null&&Xianjia != null)

        {
            // Simplified Chinese shows yuan prices from CNY and initialprice, while the listed
            // languages show dollar prices from USD and Initial. Any other language only appends
            // Initial to the original price, leaving the current price number at 0.
            switch (curLanguage)
            {
                case CurlanguageS.ch_s:
                    string v1 = pt.CNY.ToString();
                    Xianjia.text = "¥";
                    string yv1 = pt.initialprice.ToString();
                    Yuanjia.text = "¥";
                    xianjiaNum = pt.CNY;
                    Yuanjia.text += pt.initialprice;
                    yuanjiaNum = pt.initialprice;
                    Cny = pt.CNY;
                    break;
                case CurlanguageS.en:
                case CurlanguageS.ch_t:
                case CurlanguageS.fr:
                case CurlanguageS.de:
                case CurlanguageS.jp:
                case CurlanguageS.es:
                case CurlanguageS.pt:
                case CurlanguageS.be:
                string v2 = pt.CNY.ToString();
                    Xianjia.text = "$";
                    string yv2 = pt.initialprice.ToString();
                    Yuanjia.text = "$";
                    xianjiaNum = pt.USD;
                    Yuanjia.text += pt.Initial;
                    yuanjiaNum = pt.Initial;
                    Cny = pt.USD;
                    break;
                default:
                    Yuanjia.text += pt.Initial;
                    break;
            }
        }

        if (Discount != null)
        {
            // The discount shown is 100 minus the current-to-original price percentage, truncated;
            // CNY 6 against 30 gives 0.2, then 20, so 80%. It appears only when the discount field
            // is positive, but the number is computed from the prices.
            if(pt.discount>0)
            {
                Discount.transform.parent.gameObject.SetActive(true);
                float percent = Cny / yuanjiaNum;
                

                int a1 = 100 - (int)(percent * 100);
                Discount.text = string.Format(Localization.Instance.GetText("Equip024"), a1 + "%");
            }
            else
            {
                Discount.transform.parent.gameObject.SetActive(false);
            }
        }

        // Appends the current price number after the currency symbol set above.
        if (Xianjia != null)
        {
            Xianjia.text += xianjiaNum;
        }

        // Weapon names are wrapped in a red rich-text tag and suffixed with a quantity of one.
        // Icons use the purchase item's icon name plus UINew.
        if(a==5)
        {
            WeaponInfo info = DAO<WeaponInfo>.GetById(weaponid);
            WeaponName.text = "<color=#FF0000FF>" + Localization.Instance.GetText(info.name) + "</color>" + " X 1";
            WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(info.id).icon + "UINew", true, true);
        }
        if (a == 2 || a == 3||a==4||a==9)
        {
            WeaponInfo info = DAO<WeaponInfo>.GetById(weaponid);
            WeaponName.text = "<color=#FF0000FF>" + Localization.Instance.GetText(info.name) + "</color>" + " X 1";
            WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(info.id).icon + "UINew", true, true);
            // Promotions 3 and 9 move and scale the icon to the IConPos anchor and hide the money
            // background; 2 and 4 keep the background.
            if (a == 3||a==9)
            {

                WeaponIcon.transform.localPosition = IConPos.localPosition;
                WeaponIcon.transform.localScale = IConPos.localScale;
                MoneyBg.SetActive(false);
            }
            else
            {
                MoneyBg.SetActive(true);
            }
            string[]color = info.colour.Split(',');
            if(color.Length>1)
            {
            }
            float xinneng = 0;
            xinneng += info.fire;
            string ff = xinneng.ToString();
        }
        // The timer object is visible only for countdown promotions.
        if (pt.countdown == 0)
        {
            timeobj.SetActive(false);
        }
        else
        {
            timeobj.SetActive(true);
        }
        // Promotion 6 hides every prop slot, then shows the slots named after item ids in the
        // promotion's loot package. Each count comes from the int overload of Random.Range, whose
        // upper bound is exclusive, so min 2 and max 5 gives 2, 3 or 4. A new count is rolled each
        // time Init runs.
        if(a==6)
        {
            for (int i = 0; i < PropList.Count; i++)
            {
                PropList[i].SetActive(false);
            }
            if (pt.prop > 0)
            {
                List<LootItem> LootList = DAO<LootItem>.GetAllInfos("LootItem");
                LootList.RemoveAll((p) => p.pkg_id != pt.prop);
                for (int i = 0; i < LootList.Count; i++)
                {
                    GameObject GO = PropList.Find((p) => p.transform.name == LootList[i].item_id.ToString());
                    GO.SetActive(true);
                    int Min = LootList[i].min;
                    int Max = LootList[i].max;
                    int Random1 = Random.Range(Min, Max);
                    GO.transform.GetChild(0).GetComponent<Text>().text = "x" + Random1;
                }
            }
        }
        // Promotion 4 fills the large number fields. Values of 10000 and above go through
        // TopMenu.ConvertInt and then ConverInfo, and smaller ones print as they are. Gold comes
        // from StaticVoidCtrl.MaxChapterAwardInt rather than the raw promotion value.
        if(a==4)
        {
            if(_CoinNumber!=null)
            {
                float a1 = StaticVoidCtrl.MaxChapterAwardInt(pt.gold);
                if (a1 >= 10000)
                {
                    string str = TopMenu.ConvertInt((long)a1);
                    _CoinNumber.text = TopMenu.ConverInfo(str);
                }
                else
                {
                    _CoinNumber.text = a1.ToString();
                }
            }


            if (_JewelNumber != null)
            {
                float a1 = (float)pt.diamond;
                if (a1 >= 10000)
                {
                    string str = TopMenu.ConvertInt((long)a1);
                    _JewelNumber.text = TopMenu.ConverInfo(str);
                }
                else
                {
                    _JewelNumber.text = a1.ToString();
                }
            }

            if (_WeaponImage != null)
            {
                // Looks up the PurchaseItem by the weapon id, the same id used for WeaponInfo
                // elsewhere.
                Sprite sp = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(weaponid).icon + "UINew" , true, false);
                _WeaponImage.sprite = sp;
            }
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Shows the shared cooldown from PushgitManager.cdtimer every frame when a text is assigned.
    /// </summary>
    void Update()
    {
        if (_TimeText != null)
        {
            _TimeText.text = "CD:" + PushgitManager.Instance.cdtimer;
        }
    }

    /// <summary>
    /// Checks the billing switch for pay_estimate first; if it refuses, a one-button notice appears
    /// and nothing is bought. Otherwise the store purchase for the promotion's google_play product
    /// runs. Only its success callback asks the server to grant the diamonds, gold and weapon.
    /// </summary>
    public void BuyLibao()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(new System.Action<bool>(judge =>
        {
            if (!judge)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("Equip039");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
                return;
            }

            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(pt.google_play, () =>
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                paramsDic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                paramsDic.Add("diamond", pt.diamond.ToString());
                paramsDic.Add("gold", pt.gold.ToString());
                paramsDic.Add("weapon", weaponid.ToString());
                PromotionService.Instance.PromotionPurchase(paramsDic,
                    (data) =>
                    {
                        // On server success the wait view is hidden, the page closes through the
                        // event, weapon views refresh, and the reward page opens with the
                        // diamonds, gold and weapon.
                        FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                        EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, pt.diamond, pt.gold, weaponid });
                     
                        EventDispatcher.SendEvent("OnRefreshAchievementRed");
                       
                    }, null, null);
            });
            // The click is reported once the switch allows buying, before the purchase finishes.
            CalcBuy();
           
        }),"pay_estimate");
       
    }

    /// <summary>
    /// Same purchase flow as BuyLibao but without the switch check, and it also sends the prop
    /// package id.
    /// </summary>
    public void BuyPropLibao()
      {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(pt.google_play, () =>
        {
            Dictionary<string, string> paramsDic = new Dictionary<string, string>();
            paramsDic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            paramsDic.Add("diamond", pt.diamond.ToString());
            paramsDic.Add("gold", pt.gold.ToString());
            paramsDic.Add("weapon", weaponid.ToString());
            paramsDic.Add("prop", pt.prop.ToString());
            PromotionService.Instance.PromotionPurchase(paramsDic,
                (data) =>
                {
                    EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
                    // Promotion 5 leaves a PlayerPrefs marker after purchase.
                    if(pt.id==5)
                    {
                        PlayerPrefs.SetString("pt.id==5", "value");
                    }
                    // Packs without props refresh the weapon views and show the weapon reward.
                    // Prop packs send BuyItemChangeInfo and open the reward page with fixed
                    // arguments.
                    if (pt.prop==0)
                    {
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, pt.diamond, pt.gold, weaponid });
                       
                    }
                    else
                    {
                        EventDispatcher.SendEvent("BuyItemChangeInfo");
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { false, 10,10,10,10});
                    }
                   
                }, null, null);
        });
       
        CalcBuy();
    }

    /// <summary>
    /// Spends pt.gem diamonds, sent as a negative diamond amount, and only when the balance covers
    /// it. Otherwise the not-enough-money popup appears and CalcBuy is skipped.
    /// </summary>
    public void EpMaxLibao()
    {

        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond >= pt.gem)
        {
            Dictionary<string, string> paramsDic = new Dictionary<string, string>();
            paramsDic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());           
            paramsDic.Add("diamond", (-pt.gem).ToString());
            PromotionService.Instance.PromotionPurchase(paramsDic,
                (data) =>
                {
                    // On success, marks max EP and stores the current cdtimer under
                    // PushTimeking.MaxEp before zeroing it. It then saves IsMaxEpShow, closes the
                    // page and notifies AddAndSubEpService.
                    PushgitManager.Instance.IsMaxEp = true;
                    PushgitManager.Instance.Write((int)PushTimeking.MaxEp, PushgitManager.Instance.cdtimer);
                    PlayerPrefs.SetInt("IsMaxEpShow", 1);
                    EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
                    EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                    EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                    Dictionary<string, string> di = new Dictionary<string, string>();
                    di["pid"] = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
                    PushgitManager.Instance.cdtimer = 0;
                    AddAndSubEpService.Instance.AddEpCallBack(di, (da) => { }, null, null);
                }, null, null);
        }
        else
        {
            FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(pt.gem, PriceType.Diamond,1);
            return;
        }
        CalcBuy();
    }


    /// <summary>
    /// Reports a gift click with the promotion name through UmengManager. Every buy path that goes
    /// ahead calls it.
    /// </summary>
    public void CalcBuy()
    {
        SniperSDKMgr.GetInstance().UmengManager.GiftClick(pt.name);
    }

    /// <summary>
    /// Claims the pack's gold and diamonds through the server without a store purchase. On success
    /// it shows the rewards, sets nextDayGift to 2 and refreshes the main page. The click is
    /// reported right after sending, before the reply arrives.
    /// </summary>
    public void GetNextDayGift()
    {
        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        paramsDic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        paramsDic.Add("diamond", pt.diamond.ToString());
        paramsDic.Add("gold", pt.gold.ToString());
        PromotionService.Instance.PromotionPurchase(paramsDic,
            (data) =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { pt.gold, pt.diamond });
                PlayerPrefs.SetInt("nextDayGift", 2);
                
                EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
            }, null, null);
        CalcBuy();
    }
}
