/*
 * Redeems a typed code through the SDK and grants whatever the returned product ID stands for. A
 * product found in Recharge either starts a VIP subscription through SetVIP, adds gold and
 * diamonds directly, or leads to a promotion; otherwise the promotion is looked up by product ID.
 * Promotion rewards go through PromotionService, with CalcWeapon choosing the weapon and
 * loot-package rolls stored in canshu. Failures show their message in a rotating set of labels
 * that hide after 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections;
using LitJson;
using System;
using FrameWork.Commercialization;

public class CDKExchangePopPage : PopPageBase
{
    public InputField inputField;
    public List<Text> faileds;
    /// <summary>
    /// Index of the label the next failure message uses; it wraps around faileds.
    /// </summary>
    int failedIndex = 0;

    /// <summary>
    /// Rolled amount per item ID. It lives on the page, so entries from an earlier exchange stay
    /// until they are overwritten.
    /// </summary>
    private Dictionary<int, int> canshu = new Dictionary<int, int>();


    public void OnExchangeClicked()
    {
        string cdkey = inputField.text;
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.CDKExchange(cdkey,
             (productID) =>
             {
                 Outset.promotion pr = null;
                 Recharge r = DAO<Outset.Recharge>.GetAllInfos("Recharge").Find(a => a.product_id == productID);
                 if (r != null)
                 {
                     // These product IDs go only to SetVIP, and nothing else is granted here.
                     if (productID == "24" || productID == "25" || productID == "26" || productID == "27")
                     {
                         SetVIP(productID);
                         return;
                     }
                     else if (r.promotion == 0)
                     {
                         var dia = r.diamond;

                         // Gold passes through StaticVoidCtrl.MaxChapterAwardInt before it is
                         // granted, while the diamond amount is used as stored.
                         int gold = StaticVoidCtrl.MaxChapterAwardInt(r.gold);

                         DGAddService.Instance.AddReward(gold, dia, awards =>
                         {
                             AddMoney DGAwards = awards;

                             Debug.Log("AddReward==============="+ dia.ToString());

                             // The pop-up shows the amounts returned by the service, not the
                             // requested ones.
                             FrameWork.Singleton<PageManager>.Instance.PopPage(PageName.NewAchievementsPopPage, DGAwards.Gold, DGAwards.Gem);
                         });

                         return;
                     }
                     pr = DAO<Outset.promotion>.GetById(r.promotion);
                 }
                 // Reached when no Recharge row matches or when its promotion ID finds no
                 // promotion.
                 if (pr == null)
                 {
                     pr = DAO<Outset.promotion>.GetAllInfos("promotion").Find(p => p.product_id == productID);
                 }

                 // A weapon is picked for every promotion, but it is only sent and shown when
                 // pr.weapon is nonzero.
                 Outset.WeaponInfo w = CalcWeapon(pr.id);
                 Dictionary<string, string> pair = new Dictionary<string, string>();
                 pair.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                 pair.Add("diamond", pr.diamond.ToString());
                 pair.Add("gold", StaticVoidCtrl.MaxChapterAwardInt(pr.gold).ToString());
                 if (pr.weapon != 0) pair.Add("weapon", w.id.ToString());
                 pair.Add("prop", pr.prop.ToString());
                 PromotionService.Instance.PromotionPurchase(pair, data =>
                 {
                     EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
                     // A promotion without a prop package refreshes the weapon UI and shows
                     // diamonds, gold and the weapon. When pr.weapon is 0, the weapon argument
                     // passed is that 0.
                     if (pr.prop==0)
                     {
                         EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                         EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                           if (pr.weapon != 0)
                           {
                               FrameWork.Singleton<PageManager>.Instance.PopPage(PageName.NewAchievementsPopPage,true, pr.diamond, StaticVoidCtrl.MaxChapterAwardInt(pr.gold), w.id);
                           }
                           else
                           {
                               FrameWork.Singleton<PageManager>.Instance.PopPage(PageName.NewAchievementsPopPage, true, pr.diamond, StaticVoidCtrl.MaxChapterAwardInt(pr.gold), pr.weapon);
                           }

                           gameObject.SetActive(false);
                       }
                       else
                       {
                           List<LootItem> items = DAO<LootItem>.GetAllInfos("LootItem");
                           items.RemoveAll(p => p.pkg_id != pr.prop);
                           for (int i = 0; i < items.Count; i++)
                           {
                               PurchaseItem p = DAO<PurchaseItem>.GetById(items[i].item_id);
                               int min = items[i].min;
                               int max = items[i].max;
                               // Random.Range with int arguments excludes max, so min 1 and max 5
                               // gives a value from 1 to 4.
                               int result = UnityEngine.Random.Range(min, max);
                               canshu[items[i].item_id] = result;
                           }

                           // The pop-up always reads these four item IDs from canshu.
                           int num1 = canshu[200001];
                           int num2 = canshu[200002];
                           int num3 = canshu[200003];
                           int num4 = canshu[200004];
                           FrameWork.Singleton<PageManager>.Instance.PopPage(PageName.NewAchievementsPopPage,false, num1, num2, num3, num4);
                       }
                     
                 }, null);
             },
             (err) =>
             {
                 var arr = err.Split(':');
                 // The message shown is the part between the first and second colon of the error
                 // text; for example, "E:Code used:x" shows "Code used".
                 faileds[failedIndex].text = arr[1];
                 faileds[failedIndex].gameObject.SetActive(true);
                 StartCoroutine(VanishFailedText(failedIndex));
                 // With three labels the index goes 0, 1, 2, 0, so a fourth failure reuses the
                 // first label. The coroutine already holds the index it was given.
                 failedIndex = (failedIndex + 1) % faileds.Count;
             });
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the wait does not advance while time scale is 0.
    /// </summary>
    IEnumerator VanishFailedText(int index)
    {
        yield return new WaitForSeconds(1.5f);
        faileds[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the weapon for a promotion ID: the highest fire value among candidates filtered by the
    /// promotion's weapon field.
    /// </summary>
    public Outset.WeaponInfo CalcWeapon(int ID)
    {
        var awardID = ID;
        int rdmin = 1;

        var p = DAO<Outset.promotion>.GetById(awardID);
        var weapons = new List<WeaponInfo>();
        weapons = DAO<Outset.WeaponInfo>.GetInfosWithSql(string.Format(@"select * from WeaponInfo where type_desc={0}", (int)PartType.PART_WEAPON));
        var pis = new List<PurchaseItem>();
        pis = DAO<Outset.PurchaseItem>.GetAllInfos("PurchaseItem");
        pis.RemoveAll(q => q.shop_type != (int)STORE_TYPE.EVENT);
        // Keeps only the first pis.Count weapons, one per event-shop purchase item; for example,
        // 40 weapons and 12 items leaves the first 12.
        weapons.RemoveRange(pis.Count, weapons.Count - pis.Count);
        if (p.weapon == 1)
        {
            int unlockMaxChapter = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
            weapons.RemoveAll(u => DAO<PurchaseItem>.GetById(u.id).price_type == (int)GoodsPriceType.PRICE_DIAMOND);
            // id % 10000 / 1000 takes the thousands digit: an ID of 123456 gives 3456 and then 3,
            // which must equal the newest unlocked chapter.
            weapons.RemoveAll(q => DAO<PurchaseItem>.GetById(q.id).id % 10000 / 1000 != unlockMaxChapter);
            weapons.RemoveAll(q => q.s_type == (int)Outset.WEAPON_SERIAL_TYPE.OUTMODE);
            weapons.RemoveAll(q => q.id == 102522);
            weapons.RemoveAll(q => q.id == 102322);
        }
        else if (p.weapon == 2)
        {
            // Removes unlocked weapons whose unlock type is not NoType, keeping locked ones and
            // those with NoType.
            weapons.RemoveAll(q => !FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(q.id).islock && !(FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(q.id).UnlockType == UnLockType.NoType));
            weapons.RemoveAll(q => q.id == 102322);
            weapons.RemoveAll(q => q.id == 103024);
        }
        else if (p.weapon != 0)
        {
            // Any other nonzero value is itself a WeaponInfo ID and becomes the only candidate.
            weapons.Clear();
            weapons.Add(DAO<WeaponInfo>.GetById(p.weapon));
        }

        // Bubble sort by fire, ascending. Equal values are also swapped, so ties do not keep their
        // order.
        for (int i = 0; i < weapons.Count; i++)
        {
            for (int j = 0; j < weapons.Count - i - 1; j++)
            {
                if (weapons[j].fire >= weapons[j + 1].fire)
                {
                    var temp = weapons[j + 1];
                    weapons[j + 1] = weapons[j];
                    weapons[j] = temp;
                }
            }
        }

        // With rdmin at 1 this is the last element, the one with the highest fire value.
        return weapons[weapons.Count - rdmin];

    }

    /// <summary>
    /// Grants a VIP subscription for a redeemed product, requests one chapter weapon and shows a
    /// confirmation.
    /// </summary>
    public void SetVIP(string productId)
    {
        int vipID = 1;
        VipType type = VipType.Week;
        // 24, 25 and 26 map to VIP IDs 1 to 3; any other ID, such as 27, keeps VIP 1 and Week.
        switch (productId)
        {
            case "24":
                vipID = 1;
                type = VipType.Week;
                break;
            case "25":
                vipID = 2;
                type = VipType.Month;
                break;
            case "26":
                vipID = 3;
                type = VipType.Year;
                break;
        }
        // Seconds elapsed since a fixed reference time, stored with the VIP ID as the module
        // state.
        var time = System.DateTime.Now - new System.DateTime(2019, 1, 1);

        module_state.Instance.AddModule((int)Outset.MODULE_TYPE.VIP_TYPE, new int[] { vipID, (int)time.TotalSeconds });
        FrameWork.Singleton<VipController>.Instance.SendMessageToController(type);
        FrameWork.Singleton<VipController>.Instance.hasSubTestVip = true;

        int unlockMaxChapter = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();

        List<WeaponInfo> weapons = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        WeaponInfo w = null;
        // The first WeaponInfo with s_type 3 in the newest unlocked chapter is used; if none is
        // found, no purchase is requested.
        for(int i=0;i< weapons.Count;i++)
        {
            if(weapons[i].s_type == 3&& weapons[i].chapter_id == unlockMaxChapter)
            {
                w = weapons[i];
                break;
            }
        }

        // A weapon already in weaponDict is not bought again.
        if (w!=null&& !FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(w.id))
            FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(w.id, true, (int)PurchaseType.VIPBUY, null, null);

        Dictionary<string, string> pair = new Dictionary<string, string>();
        pair["pid"] = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
        AddAndSubEpService.Instance.AddEpCallBack(pair, data =>
        {

        });

        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);
        SimplePopPage.Options options = new SimplePopPage.Options();
        options.style = SimplePopPage.Style.OneBtn;
        options.ignorAndroidBack = false;
        options.title = string.Empty;
        options.content = Outset.Localization.Instance.GetText("Member22");
        options.tipMBtn = Outset.Localization.Instance.GetText("Equip014");
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
    }
}
