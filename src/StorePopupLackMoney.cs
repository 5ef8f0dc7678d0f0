/*
 * Shows a not-enough-currency pop-up that offers three recharge packages. Init reads what is being
 * paid for, the currency type and a count, and works out the shortfall. It picks the cheapest
 * package of that currency that covers the shortfall, or the largest package when none does. It
 * then fills three item widgets from that package and the two rows it points to. Item clicks are
 * wired to OnBuy in Init and unwired in OnExit. OnBuy checks the billing switch, runs the store
 * purchase, confirms it with the server, notifies other pages and closes.
 */
using System;
using System.Collections.Generic;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using Outset;

/// <summary>
/// 金币不足界面
/// </summary>
public class StorePopupLackMoney : PopPageBase
{
    [SerializeField] Sprite mSpriteRewardGold;
    [SerializeField] Sprite mSpriteRewardDiomand;

    [SerializeField] Color mColorGold;
    [SerializeField] Color mColorDiomand;

    [SerializeField] Text mTextTittle;
    [SerializeField] StorePopupLackMoney_Item[] mItems;

    private PriceType mPriceType;

    public override void Init(params object[] options)
    {
        base.Init(options);
        // Options layout: [0] is a PurchaseItem or a float or int amount, [1] is a PriceType, and
        // [2] is an int count. A missing or differently typed entry fails on the cast.
        mPriceType = (PriceType)options[1];
        mTextTittle.text = Localization.Instance.GetText("mall34");
        if (mPriceType == PriceType.Gold)
        {
            mTextTittle.text += Localization.Instance.GetText("mall1");
        }
        else if (mPriceType == PriceType.Diamond)
        {
            mTextTittle.text += Localization.Instance.GetText("mall2");
        }
        int count = (int)options[2];
        object o = options[0];
        float change = 0;
        int money = FrameWork.Singleton<UserRoleManager>.Instance.GetMoneyWithType(mPriceType);
        // change starts as the balance minus the cost and is negated below, so it ends as the
        // shortfall. Example: money 300, price 100, count 5, no discount gives 300 - 500 = -200,
        // so 200 is missing. A non-zero discount makes the cost price times discount, and count is
        // then unused. Any other option type leaves change at 0.
        if (o is PurchaseItem) // 玩家购买物品，物品不足
        {
            PurchaseItem item = (PurchaseItem)o;
            if (item.discount != 0)
            {
                change = money - item.price * item.discount;
            }
            else
            {
                change = money - item.price * count;
            }
        }
        else if (o is float)
        {
            float m = (float)o;
            change = money - m;
        }
        else if (o is int)
        {
            float m = (int)o;
            change = money - m;
        }
        change = -change;
        List<Recharge> rechargeDic = DAO<Recharge>.GetAllInfos("Recharge");
        Recharge area1Recharge = null;
        Recharge maxRecharge = null;
        Recharge rechargeimp = null;
        // A single pass keeps two candidates. area1Recharge is the matching-type row whose amount
        // is strictly above the shortfall with the lowest price_us. maxRecharge is the row with
        // the largest amount of the chosen currency across all rows of any type.
        for (int i = 0; i < rechargeDic.Count; i++)
        {
            rechargeimp = rechargeDic[i];
            if ((mPriceType == PriceType.Gold && rechargeimp.type == (int)E_ShopType.Gold && rechargeimp.gold > change) || (mPriceType == PriceType.Diamond && rechargeimp.type == (int)E_ShopType.Diamond && rechargeimp.diamond > change))
            {
                if (area1Recharge == null || rechargeimp.price_us < area1Recharge.price_us)
                {
                    area1Recharge = rechargeimp;
                }
            }
            if (maxRecharge == null || (mPriceType == PriceType.Gold && rechargeimp.gold > maxRecharge.gold) || (mPriceType == PriceType.Diamond && rechargeimp.diamond > maxRecharge.diamond))
            {
                maxRecharge = rechargeimp;
            }
        }
        // When no package covers the shortfall, the largest one is used instead. With an empty
        // table, both candidates stay null.
        if (area1Recharge == null)
        {
            area1Recharge = maxRecharge;
        }
        Sprite spriteReward = GetSpriteReward(mPriceType);
        Color lightColor = GetLightColor(mPriceType);
        mItems[0].Init(area1Recharge, 
            mPriceType, 
            GetName(area1Recharge, mPriceType), 
            GetReadableNum(mPriceType, area1Recharge), 
            GetPrice(area1Recharge), 
            spriteReward, 
            GetSpriteIcon(mPriceType, area1Recharge),
            lightColor);

        // The second and third widgets show the rows whose ids are stored in area2 and area3 of
        // the chosen package. The third widget reuses the name and icon computed for the second
        // row.
        rechargeimp = DAO<Recharge>.GetById(area1Recharge.area2);
        string name = GetName(rechargeimp, mPriceType);
        Sprite spriteIcon = GetSpriteIcon(mPriceType, rechargeimp);
        mItems[1].Init(rechargeimp, 
            mPriceType, 
            name, 
            GetReadableNum(mPriceType, rechargeimp), 
            GetPrice(rechargeimp), 
            spriteReward, 
            spriteIcon,
            lightColor);
        
        rechargeimp = DAO<Recharge>.GetById(area1Recharge.area3);
        mItems[2].Init(rechargeimp, 
            mPriceType, 
            name, 
            GetReadableNum(mPriceType, rechargeimp), 
            GetPrice(rechargeimp), 
            spriteReward, 
            spriteIcon,
            lightColor);

        // Each subscription added here is removed in OnExit. A second Init without an exit in
        // between would run OnBuy twice per click.
        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i].Action_OnClick += OnBuy;
        }
    }

    protected override void OnExit()
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i].Action_OnClick -= OnBuy;
        }
    }

    /// <summary>
    /// Name keys are "mall" plus an offset plus the row group. Gold uses 13, so group 2 gives
    /// mall15. Diamond uses 6, so group 2 gives mall8. Any other type gives an empty string.
    /// </summary>
    private String GetName(Recharge recharge, PriceType priceType)
    {
        string strNamePrefix = "mall";
        int num = 0;
        if (priceType == PriceType.Gold)// 金币
        {
            num = 13;
            num += recharge.group;
            string strNameKey = strNamePrefix + num;
            return Localization.Instance.GetText(strNameKey);
        }
        else if (priceType == PriceType.Diamond) // 钻石
        {
            num = 6;
            num += recharge.group;
            string strNameKey = strNamePrefix + num;
            return Localization.Instance.GetText(strNameKey);
        }
        return string.Empty;
    }

    /// <summary> 获取金币奖杯/钻石4 </summary>
    private Sprite GetSpriteReward(PriceType priceType)
    {
        if (priceType == PriceType.Gold)
        {
            return mSpriteRewardGold;
        }
        else if (priceType == PriceType.Diamond)
        {
            return mSpriteRewardDiomand;
        }
        return null;
    }

    /// <summary>
    /// Icons are looked up by a coin or jewel prefix joined with the group, so a gold row in group
    /// 3 gives coin3.
    /// </summary>
    private Sprite GetSpriteIcon(PriceType priceType, Recharge recharge)
    {
        if (priceType == PriceType.Gold)
        {   // 金币1
            return ResUtil.Store_GetIconByGroup("coin" + recharge.group);
        }
        else if (priceType == PriceType.Diamond)
        {   // 钻石1
            return ResUtil.Store_GetIconByGroup("jewel" + recharge.group);
        }
        return null;
    }

    private Color GetLightColor(PriceType priceType)
    {
        if (priceType == PriceType.Gold)// 金币
        {
            return mColorGold;
        }
        else if (priceType == PriceType.Diamond) // 钻石
        {
            return mColorDiomand;
        }
        return Color.white;
    }

    /// <summary>
    /// Simplified Chinese shows price_cn after a yuan sign. The other listed languages show
    /// price_us after a dollar sign. Any unlisted language yields an empty string.
    /// </summary>
    private string GetPrice(Recharge recharge)
    {
        CurlanguageS curLang = Localization.Instance._curl;
        string price = string.Empty;
        switch (curLang)
        {
            case CurlanguageS.ch_s:
                price = "¥" + recharge.price_cn;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                price = "$" + recharge.price_us;
                break;
            default:
                break;
        }
        return price;
    }

    /// <summary>
    /// Every non-gold type is treated as diamond. Gold amounts first go through MaxChapterAwardInt.
    /// Values of 10000 or more are formatted by the TopMenu helpers, while smaller ones print as
    /// plain digits, so 9500 stays 9500.
    /// </summary>
    private string GetReadableNum(PriceType priceType, Recharge recharge)
    {
        int num = 0;
        if (priceType == PriceType.Gold)// 金币
        {
            num = recharge.gold;
            num = StaticVoidCtrl.MaxChapterAwardInt(num);
        }
        else // 钻石
        {
            num = recharge.diamond;
        }
        string sttige;
        if (num >= 10000)
        {
            var numStr = TopMenu.ConvertInt(num); //以<K>和<M>为单位显示数字
            sttige = TopMenu.ConverInfo(numStr);
        }
        else
        {
            sttige = num.ToString();
        }
        return sttige;
    }

    /// <summary>
    /// The billing switch callback picks the path. When it reports false, a one-button notice is
    /// shown and nothing is bought. When it reports true, the store purchase runs, and only after
    /// it succeeds is the server order sent.
    /// </summary>
    private void OnBuy(Recharge recharge)
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(delegate (bool judge)
        {
            if (!judge)
            {
                var opt = new SimplePopPage.Options();
                opt.style = SimplePopPage.Style.OneBtn;
                opt.ignorAndroidBack = false;
                opt.title = string.Empty;
                opt.content = Localization.Instance.GetText("Equip039");
                opt.tipMBtn = Localization.Instance.GetText("Equip014");
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(opt);
            }
            else
            {
                Dictionary<string, string> paramDict = new Dictionary<string, string>();
                paramDict.Add("gp", recharge.id.ToString());
                paramDict.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                bool IsDouble = false;

                // The first-purchase flag is read before buying, so it reflects the state before
                // this SKU is recorded below.
                if (module_state.Instance.GetFirstSku(recharge.google_play))
                {
                    paramDict.Add("isFirstTime", 1.ToString());
                }
                else
                {
                    paramDict.Add("isFirstTime", 0.ToString());
                }

                SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(recharge.google_play, delegate
                {
                    DBuyService.Instance.dBuy(paramDict, delegate (LitJson.JsonData succ)
                    {
                        // On server success, the SKU is recorded in module_state and PlayerPrefs.
                        // Then pages are notified, the reward page opens and this pop-up closes.
                        // The failure callback does nothing.
                        module_state.Instance.RecordSku(recharge.google_play);
                        PlayerPrefs.SetString(recharge.google_play, 1.ToString());
                        // Gold and diamond send the same events, and other price types send none.
                        // IsDouble is always false here.
                        switch (mPriceType)
                        {
                            case PriceType.Gold:
                                EventDispatcher.SendEvent("StorePageLS_OpenPopPage", recharge, IsDouble);
                                EventDispatcher.SendEvent("WeaponPartInfo_Refresh");    //购买武器或染料后刷新武器部件购买按钮
                                EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                                break;
                            case PriceType.Diamond:
                                EventDispatcher.SendEvent("StorePageLS_OpenPopPage", recharge, IsDouble);
                                EventDispatcher.SendEvent("WeaponPartInfo_Refresh");    //购买武器或染料后刷新武器部件购买按钮
                                EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                                break;
                            default:
                                break;
                        }
                        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", recharge);
                        Close();
                    },
                    delegate (int fail)
                    {
                    });
                });
            }
        }, "pay_estimate");
    }

    /// <summary>
    /// Compared against Recharge.type to match the selected currency.
    /// </summary>
    private enum E_ShopType
    {
        Gold = 1,   // 金币
        Diamond = 2,    // 钻石
    }

}
