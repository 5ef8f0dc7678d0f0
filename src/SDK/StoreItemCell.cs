/*
 * Drives one store cell in the shop screen. Init takes a Recharge row and, based on _thistype,
 * fills in the gold, diamond or gift-package visuals; RefreshUi then sets the title, the
 * first-purchase badge and the price text. OnClick and BuyLibao run the purchase only after the
 * billing switch check passes, then report to a server service and broadcast refresh events. Init
 * must run before any other call, because r, id, promotion, weaponid and canshu are all filled
 * there and read later. The video methods turn the cell into an ad-reward slot, and the file also
 * holds a blocking HTTP GET helper and two language code constants.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;

public class StoreItemCell : MonoBehaviour
{
    /// <summary>
    /// Chooses the branch that Init and OnClick take, so it must hold the intended value before
    /// Init is called.
    /// </summary>
    public StoreItemTypeNew _thistype;
    public Text _Price_Us;
    public Text _Price_Cn;
    public Text _Reward;
    public Image _ShowImage;
    public Text _Discount;
    private int id;
    private int country;
    /// <summary>
    /// Store row passed to Init; every later method reads it, so none of them may run first.
    /// </summary>
    private Recharge r;

    public int GiftID;
    public PackagePopPage Pack;
    public Text WeaponName;
    public Text CoinText;
    public Image WeaponIcon;
    public Text[] PropText;
    public GameObject WeaponObj;
    public GameObject PropObj;
    /// <summary>
    /// Gift package row cached by Init for BuyLibao, which sends its diamond, gold and prop values.
    /// </summary>
    private promotion promotion;
    /// <summary>
    /// Weapon chosen by CalcWeapon for a weapon gift; it stays 0 for prop gifts and is still sent
    /// as the weapon parameter.
    /// </summary>
    private int weaponid=0;

    public Sprite[] sprite;
    public Image image;
    public GameObject _Double;
    public List<GameObject> PropList = new List<GameObject>();
    public Image _PropIcon;
    public Label ItemOFF;
    public Text JewelText;

    public GameObject CoinObj;
    public GameObject VideoObj;
    public GameObject VideoObjBG;
    public Text _VideoMoneyText;
    public Label Name;
    public GameObject Dikuang1;
    public GameObject Dikuang2;

    public GameObject GoldIconBox;
    public GameObject JewelIconBox;

    /// <summary>
    /// Maps prop item id to the random count rolled in Init. BuyLibao reads keys 200001 to 200004
    /// from it, so a prop gift needs all four rolled. Entries are only ever added here.
    /// </summary>
    Dictionary<int, int> canshu = new Dictionary<int, int>();

    /// <summary>
    /// options[0] must be a Recharge; any other entries are ignored.
    /// </summary>
    public void Init(params object[] options)
    {
        this.r = (Recharge)options[0];

        // Paired with the UnRegEvent in OnDestroy so the dispatcher stops calling back into a
        // destroyed cell.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Refresh_StoreItemCell, Refresh);
        switch (_thistype)
        {
            case StoreItemTypeNew.Gold:

                _ShowImage.sprite = ResUtil.Store_GetIconByGroup("coin" + r.group);
                int bb = StaticVoidCtrl.MaxChapterAwardInt(r.gold);
                // Amounts of 10000 or more go through the TopMenu converters to get a compact
                // label; smaller amounts print as plain digits.
                if (bb >= 10000)
                {
                    string b = TopMenu.ConvertInt(bb);
                    _Reward.text = TopMenu.ConverInfo(b);
                }
                else
                {
                    _Reward.text = bb.ToString();
                }
                break;

            case StoreItemTypeNew.Dimond:


                _ShowImage.sprite = ResUtil.Store_GetIconByGroup("jewel" + r.group);

                _Reward.text = r.diamond.ToString();
                break;
            case StoreItemTypeNew.Gift:

                promotion p = DAO<promotion>.GetById(r.promotion);

                promotion = p;

                WeaponInfo w = CalcWeapon(r.promotion);

                // prop 0 means a weapon gift with optional coin and diamond; any other value shows
                // the prop list instead.
                if (p.prop == 0)
                {
                    WeaponObj.SetActive(true);
                    PropObj.SetActive(false);
                    WeaponName.text = Localization.Instance.GetText(w.name) + "X1";
                    int coin = StaticVoidCtrl.MaxChapterAwardInt(p.gold);
                    CoinText.text = "X" + coin;
                    JewelText.text = "X" + p.diamond.ToString();
                    // Each zero amount hides its own row and icon box, and either one being zero
                    // also hides the shared _PropIcon.
                    if (coin == 0)
                    {
                        CoinText.transform.parent.gameObject.SetActive(false);
                        GoldIconBox.SetActive(false);
                        _PropIcon.enabled = false;
                    }
                    if (p.diamond == 0)
                    {
                        JewelText.transform.parent.gameObject.SetActive(false);
                        JewelIconBox.SetActive(false);
                        _PropIcon.enabled = false;
                    }
                    if (p.diamond == 0 && coin == 0)
                    {
                        _PropIcon.enabled = false;
                        JewelIconBox.SetActive(false);
                        GoldIconBox.SetActive(false);
                    }
                    
                    WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(w.id).icon + "UINew", true, true);
                    weaponid = w.id;
                    // The whole cell is hidden when storage already holds data for this weapon, so
                    // a weapon the player owns is not offered.
                    WeaponData _w = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(weaponid);
                    if (_w != null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        gameObject.SetActive(true);
                    }
                }
                else
                {
                    WeaponObj.SetActive(false);
                    PropObj.SetActive(true);
                    if (p.prop > 0)
                    {
                        List<LootItem> list = DAO<LootItem>.GetAllInfos("LootItem");
                        // Keeps only the loot rows whose pkg_id matches this gift's prop package.
                        list.RemoveAll(loot =>{ return loot.pkg_id != promotion.prop; });
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Each loot row's UI entry is found by GameObject name, which must
                            // equal the item id as text.
                            GameObject OBJ = PropList.Find(go => { return go.transform.name == list[i].item_id.ToString(); });

                            PurchaseItem item = DAO<PurchaseItem>.GetById(list[i].item_id);
                            OBJ.SetActive(true);
                            int min = list[i].min;
                            int max = list[i].max;
                            // Unity's integer Range excludes max, so min 1 and max 5 yields a
                            // count from 1 to 4. A count of 0 or less hides the entry but is still
                            // stored in canshu.
                            int random = UnityEngine.Random.Range(min, max);

                            OBJ.transform.GetComponent<Text>().text = Localization.Instance.GetText(item.name) + "X " + random;
                            if (random <= 0)
                            {
                                OBJ.SetActive(false);
                            }
                  
              canshu.Add(System.Convert.ToInt32(OBJ.transform.name), random);
                        }
                    }
                }
                // Promotions 6, 4 and 2 pick sprite[0], sprite[1] and sprite[2]; any other value
                // keeps the current image.
                if (r.promotion == 6)
                {
                    image.sprite = sprite[0];

                }
                if (r.promotion == 4)
                {
                    image.sprite = sprite[1];
                }
                if (r.promotion == 2)
                {
                    image.sprite = sprite[2];
                }
                    // RefreshUi runs after this and replaces Name when r.type is 1 or 2.
                    Name.Text = Localization.Instance.GetText(p.name);
                break;
        }
        // Stored for OnClick, which sends it as the gp parameter.
        id = r.id;

        RefreshUi();

    }
    /// <summary>
    /// Event callback for UI_Refresh_StoreItemCell; it ignores its arguments and returns null.
    /// </summary>
    private object[] Refresh(bool hasCallback, object[] options)
    {

        RefreshUi();
        return null;
    }

    /// <summary>
    /// Picks the weapon for a gift. It starts from the WeaponInfo rows with type_desc 0 and narrows
    /// them by promo.weapon: 0 applies no filter, 1 and 2 apply their own rule sets, and any other
    /// value is taken as a WeaponInfo id. It then returns the entry with the highest fire value.
    /// </summary>
    public WeaponInfo CalcWeapon(int ID)
    {

        int id = ID;
        //根据此操作的id查询相应的商品
        promotion promo = DAO<promotion>.GetById(id);

        List<WeaponInfo> list = new List<WeaponInfo>();
        list = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));

        List<PurchaseItem> list1 = new List<PurchaseItem>();
        list1 = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        //删除其他非武器物品
        list1.RemoveAll(p => (p.shop_type != 1));
        // Trims the weapon list to as many entries as there are shop_type 1 purchase items,
        // keeping the front of the list; with 40 weapons and 30 such items, entries 30 to 39 are
        // removed.
        list.RemoveRange(list1.Count, list.Count - list1.Count);


        if (promo.weapon == 1)
        {
            int key = (int)FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();

            list.RemoveAll(p => { return DAO<PurchaseItem>.GetById(p.id).price_type == 1; });
            // Keeps weapons whose id has the unlocked chapter in its thousands digit: id 102345
            // gives 2345 / 1000 = 2, so it survives only when key is 2.
            list.RemoveAll(p => { return DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != key; });
            list.RemoveAll(p => { return p.s_type == 3 || p.s_type == 4; });
            list.RemoveAll(p => { return p.id == 102522; });
            list.RemoveAll(p => { return p.id == 103024; });
            list.RemoveAll(p => { return p.id == 104024; });
            list.RemoveAll(p => { return p.id == 103522; });
            list.RemoveAll(p => { return p.id == 104024; });
            list.RemoveAll(p => { return p.id == 102322; });
        }
        else if (promo.weapon == 2)
        {
            // Drops weapons that are unlocked and have an unlock type other than NoType.
            list.RemoveAll(p => { return !FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType; });
            list.RemoveAll(p => { return p.id == 102322; });
            list.RemoveAll(p => { return p.id == 103024; });
            list.RemoveAll(p => { return p.id == 104024; });
        }

        else if (promo.weapon != 0)
        {
            list.Clear();
            list.Add(DAO<WeaponInfo>.GetById(promo.weapon));
        }
        // Bubble sort by fire in ascending order, so the last element holds the highest fire
        // value.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count - i - 1; j++)
            {
                if (list[j].fire >= list[j + 1].fire)
                {
                    WeaponInfo info = list[j + 1];

                    list[j + 1] = list[j];
                    list[j] = info;
                }

            }
        }

        return list[list.Count - 1];
    }
    /// <summary>
    /// 根据刷新机制刷新
    /// </summary>
    public void RefreshUi()
    {

        // The title key is "mall" plus an offset plus r.group: type 1 with group 2 gives "mall15",
        // and type 2 with group 2 gives "mall8". Other types keep the current Name.
        string U = "mall";
        int y = 0;
        if (r.type == 1)
        {
            y = 13;
            y += r.group;
            string x = U + y;
            Name.Text= Localization.Instance.GetText(x);
        }
        if (r.type == 2)
        {
            y = 6;
            y += r.group;
            string x = U + y;
            Name.Text = Localization.Instance.GetText(x);
        }


        // The badge and the two frames flip together: when GetFirstSku is true for this sku,
        // _Double and Dikuang1 show; otherwise Dikuang2 shows. This whole step is skipped when no
        // _Double is assigned.
        if (_Double != null)
        {

            if (!module_state.Instance.GetFirstSku(r.google_play))
            {
                _Double.SetActive(false);
                Dikuang1.SetActive(false);
                Dikuang2.SetActive(true);
            }
            else
            {
                _Double.SetActive(true);
                Dikuang1.SetActive(true);
                Dikuang2.SetActive(false);
            }

        }

        // Only _Price_Cn is written. Simplified Chinese shows price_cn with a yuan sign, the
        // listed languages show price_us with a dollar sign, and any other language leaves the
        // text as it was.
        switch (Localization.Instance._curl)
        {


            case CurlanguageS.ch_s:
                _Price_Cn.text = "¥" + r.price_cn.ToString();
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                _Price_Cn.text = "$" + r.price_us.ToString();
                break;

            default:
                break;
        }

    }
    /// <summary>
    /// Buys a gold or diamond pack; gift cells return after the switch check and use BuyLibao
    /// instead.
    /// </summary>
    public void OnClick()
    {
        // The purchase runs only if JudgeSwitch passes true to the callback; false shows a
        // one-button notice and stops.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
        {
            if (!judge)
            {
                var options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("Equip039");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
                return;
            }




            if (_thistype == StoreItemTypeNew.Gift)
            {
                Debug.Log("_thistype == StoreItemTypeNew.Gift");
                return;
            }
            Dictionary<string, string> paramDict = new Dictionary<string, string>();

            paramDict.Add("gp", this.id.ToString());  //礼包id
            paramDict.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());


            bool IsDouble = false;

            // The first-purchase state is read before buying and captured in IsDouble, so the
            // popup event gets the state as it was when the buy began, even though RecordSku runs
            // afterward.
            if (module_state.Instance.GetFirstSku(r.google_play))
            {
                paramDict.Add("isFirstTime", "1");
                IsDouble = true;
            }
            else
            {
                paramDict.Add("isFirstTime", "0");


            }
            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(r.google_play, () =>
            {
                // The server is told through dBuy only after the store purchase succeeds; the
                // failure callback is empty, so on failure nothing is recorded or refreshed.
                DBuyService.Instance.dBuy(paramDict, (succ) =>
                {

                  // Records the sku in module_state and PlayerPrefs; the RefreshUi call that
                  // follows redraws the badge from GetFirstSku.
                  module_state.Instance.RecordSku(r.google_play);
                     PlayerPrefs.SetString(r.google_play, "1");
                    switch (_thistype)
                    {
                        case StoreItemTypeNew.Gold:
                            EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                            EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                            EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                            RefreshUi();
                            break;

                        case StoreItemTypeNew.Dimond:
                            EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                            EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                            EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                            RefreshUi();
                            break;
                        case StoreItemTypeNew.Gift:
                            break;
                    }
                }, (fail) =>
                {
                }, null);

            });
        }, "pay_estimate");


    }

    /// <summary>
    /// 购买礼包类型物品
    /// </summary>
    public void BuyLibao()
    {
        // Same switch check and notice as OnClick.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
        {
            if (!judge)
            {
                var options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("Equip039");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
                return;
            }

            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(r.google_play, () =>

            {


                // Sends the cached promotion amounts and weaponid, so Init must have run on a Gift
                // cell for promotion to be set.
                Dictionary<string, string> ItemDict = new Dictionary<string, string>();
                ItemDict.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                ItemDict.Add("diamond", this.promotion.diamond.ToString());
                ItemDict.Add("gold", this.promotion.gold.ToString());
                ItemDict.Add("weapon", this.weaponid.ToString());
                ItemDict.Add("prop", this.promotion.prop.ToString());

                PromotionService.Instance.PromotionPurchase(ItemDict, (data) =>
                {
                    EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");

                    // Weapon gifts refresh the weapon UI, show the reward popup with the diamond,
                    // gold and weapon, and hide the cell; prop gifts show the four rolled counts
                    // from canshu instead.
                    if (promotion.prop == 0)
                    {
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", true, promotion.diamond, promotion.gold, weaponid);
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        int key = canshu[200001];  //数量1
                        int key2 = canshu[200002]; //数量2
                        int key3 = canshu[200003]; //数量3
                        int key4 = canshu[200004]; //数量4
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", false, key, key2, key3, key4);
                    }
                }, null, null);
            });
        }, "pay_estimate");


    }




    //对广告的操作
    public void RefashVideo(int num,bool bl)
    {
        // Switches the cell to its ad layout by hiding the coin part and the double badge.
        CoinObj.SetActive(false);
        VideoObj.SetActive(true);
        VideoObjBG.SetActive(false);
        _Double.SetActive(false);
        // When bl is false, num is first scaled through MaxChapterAwardInt; bl also picks the
        // Free002 or Free001 title. For example, num 25000 with bl true skips scaling and, being
        // 10000 or more, is formatted by TopMenu.
        if (bl==false)
        {
            num = StaticVoidCtrl.MaxChapterAwardInt(num);
        }
        if (num >= 10000)
        {
            string a = TopMenu.ConvertInt(num);
            _VideoMoneyText.text = TopMenu.ConverInfo(a);
        }
        else
        {
            _VideoMoneyText.text = num.ToString();
        }
        if (bl)
        {
            Name.Text = Localization.Instance.GetText("Free002");
        }
        else
        {
            Name.Text = Localization.Instance.GetText("Free001");
        }
    }
    public void PlayCoinVideo()
    {
        // All work happens inside the ad callback.
        FrameWork.Singleton<AdvertisingManager>.Instance.PlayShopGoldAdvertise((tag) =>
        {
            Advertising p1 = DAO<Advertising>.GetById(11);
            // Gold from Advertising row 11 is scaled through MaxChapterAwardInt, whereas the
            // diamond-ad path uses row 10 and sends its gold unscaled.
            int key = StaticVoidCtrl.MaxChapterAwardInt(p1.gold);
            int key2 = p1.gem;
            DGAddService.Instance.AddReward(key, key2, (awards) =>
            {

                AddMoney ad = awards;
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", ad.Gold, ad.Gem);

            });

            // The cell hides at once, without waiting for the reward reply, and the parent narrows
            // by 350 to close the gap: a width of 1400 becomes 1050.
            gameObject.SetActive(false);

            RectTransform rect = transform.parent.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x - 350, rect.sizeDelta.y);
            EventDispatcher.SendEvent("StorePageLS_FalseVideo");
        });
    }
    public void PlayDimVideo()
    {
        FrameWork.Singleton<AdvertisingManager>.Instance.PlayShopDiamondAdvertise((tag) =>
        {
            Advertising p1 = DAO<Advertising>.GetById(10);
            int key = p1.gold;
            int key2 = p1.gem;

            DGAddService.Instance.AddReward(key, key2, (awards) =>
            {
                AddMoney ad = awards;
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", ad.Gold, ad.Gem);

            });

            // Hides the cell but leaves the parent width unchanged, unlike the coin path.
            gameObject.SetActive(false);

            RectTransform rect = transform.parent.GetComponent<RectTransform>();
            EventDispatcher.SendEvent("StorePageLS_FalseVideo");
        });
    }

    /// <summary>
    /// Removes the handler that Init registered.
    /// </summary>
    private void OnDestroy()
    {

        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Refresh_StoreItemCell, Refresh);
    }
}
namespace SDK
{
    using System.IO;
    using System.Net;
    using System;

    /// <summary>
    /// Blocking GET that returns the whole response body as text. The calling thread waits until
    /// the body is read, and exceptions from creating or sending the request reach the caller.
    /// </summary>
    public class HttpUtil
    {
        public static string Get(string url)
        {
            string result = string.Empty;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            try
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }
            finally
            {
                // Runs even if reading throws, so the stream is closed on both paths.
                stream.Close();
            }
            return result;
        }
    }
}
namespace SDK
{
    using UnityEngine;
    using System.Collections.Generic;
    /// <summary>
    /// Language code strings kept as shared constants.
    /// </summary>
    public class Lan
    {
        public static string lan_en = "en";
        public static string lan_zh_cn = "zh_cn";
    }
}
