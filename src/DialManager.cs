/*
 * Holds the turntable entries built from the Dial table and answers every lookup by table id:
 * sprites, display names, random draws and reward issuing. InitDialData must run before any
 * lookup. GetRandomReward picks an id using weights from Dial.GetWeight. IssueReward grants that
 * id either as a currency reward through DGAddService or as a store purchase, then opens
 * NewAchievementsPopPage with the result.
 */
using FrameWork;

using System;
using System.Collections.Generic;

using UnityEngine;

using Outset;

using LitJson;

public class DialManager : FrameWork.Singleton<DialManager>
{
    private  List<Dial> dialList = new List<Dial>();

    public bool Init()
    {
        return true;
    }
    public void InitDialData()
    {
        // Rows are appended without clearing the list, so a second call adds duplicates and
        // lookups keep returning the first copy.
        var dialInfos = DAO<LuckCicleData>.GetAllInfos("Dial");
        for (int i = 0; i < dialInfos.Count; i++)
        {
            Dial tmp = new Dial();
            tmp.id = dialInfos[i].id;
            tmp.goodsid = dialInfos[i].goodsid;
            tmp.ID = dialInfos[i].goodsid;
            tmp.name = dialInfos[i].name;
            tmp.icon = dialInfos[i].icon;
            tmp.num = dialInfos[i].num;
            tmp.weight = dialInfos[i].weight;
            tmp.pic = dialInfos[i].pic;
            // Weapon rows point ID at the store's current activity weapon instead of goodsid.
            // RefreshWeaponInfo repeats this step later.
            if(dialInfos[i].goodsid == 1)
            {
                tmp.ID = StoreManager.Instance.GetActivityWeapon();
            }
            dialList.Add(tmp);
        }
    }

    public void RefreshWeaponInfo()
    {
        // Looks up table id 1, not goodsid 1, and uses the result directly, so an entry with id 1
        // must exist.
        Dial tmp = GetDialByItemId(1);
        tmp.ID = StoreManager.Instance.GetActivityWeapon();
    }

    public Sprite GetSprite(int id)
    {
        // Starts at 900001, so an unknown id falls into the coin branch.
        int goodsid = 900001;
        Sprite sp;
        Dial goods = GetDialByItemId(id);
        if (goods != null)
        {
            goodsid = goods.goodsid;
        }

        if (goodsid == 1)
        {
            sp = GetWeaponSprite(goods);
        }
        else if (goodsid == 900001)
        {
            sp = GetCoinSprite(goods);
        }
        else
        {
            sp = GetGoodsSprite(goods);
        }
        return sp;
    }

    public Sprite GetWeaponSprite(Dial goods)
    {
        // The weapon icon comes from the PurchaseItem for ID with UINew appended, so ID must be a
        // valid PurchaseItem id.
        Sprite sp = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(goods.ID).icon + "UINew", true, true);
        return sp;
    }
    public Sprite GetGoodsSprite(Dial goods)
    {
        Sprite sp = ResUtil.GetItemBigIconById(goods.icon);
        return sp;
    }
    public Sprite GetCoinSprite(Dial goods)
    {
        Sprite sp = ResUtil.Store_GetIconByGroup("coin" + goods.icon);
        return sp;
    }

    public string  GetGoodsName(int id)
    {
        Dial goods = GetDialByItemId(id);
        // Unknown ids return an empty string. Weapons return just the localized name, and other
        // goods append X and the scaled amount, such as X225.
        string name = string.Empty;
        if(goods != null)
        {
            if(goods.isWeapon())
            {
                name = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(goods.ID).name);
                return name;
            }
            else
            {
                name = Localization.Instance.GetText(goods.name);
                return name + "X" + goods.GetNum().ToString();
            }
        }
        return name;
    }

    public Sprite GetBgSprite(int id)
    {
        var dial = GetDialByItemId(id);
        Sprite sp = null;
        if (dial != null)
        {
            sp = ResUtil.BigAwardsSprite(dial.pic);
        }
        return sp;
    }

    public Sprite GetPropertySprite(int id)
    {
        var dial = GetDialByItemId(id);
        Sprite sp = null;
        if(dial != null)
        {
            if(dial.isWeapon())
            {
                sp = ResUtil.BigAwardsSprite("Last_PermanentIcon");
            }
            else
            {
                // Non-weapon entries get an overlay only when their background pic is
                // Last_BigAwardsBG2. Otherwise null is returned.
                if (dial.pic == "Last_BigAwardsBG2")
                {
                    sp = ResUtil.BigAwardsSprite("Last_BigAwardsIcon");
                }      
            }
        }
        return sp;
    }

    static System.Action<AddMoney> ase;
    static System.Action<int, string> asf;
    public Dial GetDialByItemId(int id)
    {
        // Linear search by table id, where the first match wins.
        for(int i = 0; i < dialList.Count; i++)
        {
            if(dialList[i].id == id)
            {
                return dialList[i];
            }
        }
        return null;
    }

    public int GetRandomReward(int lotteryTimes)
    {
        // Roulette selection. All weights are summed first so that each entry's share below is
        // normalized to the range 0 to 1.
        float sum = 0;
        for(int i = 0; i < dialList.Count ; i++)
        {
            float w = dialList[i].GetWeight(lotteryTimes);
            sum += w;
        }
        float r = UnityEngine.Random.Range(0f, 1f);
        // Walks the cumulative shares. Weights 1 and 3 give shares 0.25 and 0.75; r = 0.6 passes
        // the first entry (r becomes 0.35) and lands on the second.
        for(int i = 0; i < dialList.Count; i++)
        {
            float rate = dialList[i].GetWeight(lotteryTimes) / sum; 
            if (r < rate)
            {
                return dialList[i].id;
            }
            r -= rate;
        }

        // Returns -1 when no entry is chosen, for example when every weight is 0: 0/0 is NaN, and
        // r < NaN is always false.
        return -1;
    }

    public void IssueReward(int itemId)
    {
        Dial goods = GetDialByItemId(itemId);
        // itemId must exist. Goods with goodsid 900001 go to AddReward as the first amount, with 0
        // as the second.
        if (goods.goodsid == 900001)
        {
            DGAddService.Instance.AddReward(goods.GetNum(), 0, (AddMoney awards) => 
            {
                AddMoney am = awards;
                // The popup shows the Gold and Gem values returned by the service.
                PageManager.Instance.PopPage("NewAchievementsPopPage", am.Gold, am.Gem);
            });
        }
        else
        {
            // Other goods are bought through the store with the scaled amount and the
            // PurchaseItem's price_type. The failure callback does nothing.
            StoreManager.Instance.ReqPurchaseGoodswithCount(goods.ID, goods.GetNum(), true, DAO<PurchaseItem>.GetById(goods.ID).price_type, (List<AwardData> awards) =>
            {
                // Branches on table id 1 and passes the weapon ID to the popup.
                if(goods.id == 1)
                {
                    PageManager.Instance.PopPage("NewAchievementsPopPage", true, 0, 0, goods.ID);
                }
                else
                {
                    // Maps four ids to amounts so the popup gets one argument per id, and only
                    // goods.ID's slot becomes non-zero. If goods.ID is none of the four, the
                    // indexer adds a fifth key and all four arguments stay 0.
                    Dictionary<int, int> dic = new Dictionary<int, int>();
                    dic.Add(200001, 0);
                    dic.Add(200002, 0);
                    dic.Add(200003, 0);
                    dic.Add(200004, 0);

                    dic[goods.ID] = goods.GetNum();

                    int lansqExp = dic[200001];
                    int weaponExp = dic[200002];
                    int gemStoneId = dic[200003];
                    int lansqGemStoneId = dic[200004];

                    PageManager.Instance.PopPage("NewAchievementsPopPage", false, lansqExp, weaponExp, gemStoneId, lansqGemStoneId);
                }
            }, (int ec, string em) =>
            {

            });
        }
    }

}
