/*
 * Defines WeekCard and YearCard. The two differ only in the Recharge group that supplies their
 * product id and in the level they store after a purchase. Each constructor reads bonus values
 * from StaticValueManager, looks up its skuID in the Recharge table and attaches a handler to the
 * billing SDK's subscription-complete event. Subscribe runs the "pay_estimate" check through
 * JudgeSwitch: it shows a one-button popup when the check reports false, and starts a purchase
 * otherwise. The completion handler stores the level and start time, updates VipController, grants
 * a weapon reward, and then notifies the server and the UI.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Commercialization;
using Outset;
using SDK;

public class WeekCard : VipCardBase
{
    public WeekCard(VipType type)
        : base(type)
    {
        // Example: a GoldAccelerate value of 0.5 gives goldPromote 1.5, and an EnegyAccelerate
        // value of 0.2 gives energyPromote 0.8.
        goldPromote = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1f;
        energyPromote = 1f - Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnegyAccelerate);
        energyMax = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnegyVipMax);
        // Find returns null when no Recharge row has type 4 and group 1, and reading google_play
        // then throws. GetAllInfos also needs the Recharge table to be loaded already.
        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find((recharge) =>
        {
            return recharge.type == 4 && recharge.group == 1;
        }).google_play;
        // The handler is attached in the constructor and never removed. Every card therefore
        // receives every completion event and filters it by skuID.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }

    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
        {
            if (!judge)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("Equip039");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                Singleton<HudManager>.Instance.PopSimplePopView(options);
            }
            else
               SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(skuID, null);
         },"pay_estimate"); 
    }

    private void OnSubScriptionComplete(string obj)
    {
        // Completions for any other product, including the other card type, are ignored.
        if (obj != skuID)
        {
            return;
        }
        // Seconds since the same fixed epoch that VipController uses, cast to int when stored.
        Int64 times = (Int64) (DateTime.Now - new DateTime(2019, 1, 1)).TotalSeconds;
        // Stores level 1 and the start time under 702, which VipController's checks read back
        // through the player module status.
        module_state.Instance.AddModule(702, new[] {1, (int) times});
        Singleton<VipController>.Instance.SendMessageToController(type);
        // The setter ignores the assigned value and records 1 under 701.
        Singleton<VipController>.Instance.hasSubTestVip = true;

        #region 奖励
        // The reward is the first weapon with s_type 3 in the newest unlocked chapter. It is
        // requested from StoreManager only when the player does not already own it, and no match
        // means no reward.
        int chapterId = Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
        var weapons = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        WeaponInfo weapon = null;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].s_type == 3 && weapons[i].chapter_id == chapterId)
            {
                weapon = weapons[i];
                break;
            }
        }

        if (weapon != null && !Singleton<StorageManager>.Instance.weaponDict.ContainsKey(weapon.id))
        {
            Singleton<StoreManager>.Instance.ReqPurchaseGoods(weapon.id, true,3,null,null);
        }
        #endregion

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["pid"] = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
        // The callback is empty, so the UI event below is sent without waiting for the server's
        // reply.
        AddAndSubEpService.Instance.AddEpCallBack(dic, (data) => { },null,null);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);
    }
}    

public class YearCard : VipCardBase
{
    public YearCard(VipType type)
        : base(type)
    {
        goldPromote = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1f;
        energyPromote = 1f - Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnegyAccelerate);
        energyMax = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnegyVipMax);
        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find((recharge) =>
        {
            // Same lookup as WeekCard but with group 3; a missing row throws in the same way.
            return recharge.type == 4 && recharge.group == 3;
        }).google_play;
        
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }

    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
        {
            if (!judge)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.ignorAndroidBack = false;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("Equip039");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                Singleton<HudManager>.Instance.PopSimplePopView(options);
            }
            else
               SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(skuID, null);
        },"pay_estimate");
    }

    private void OnSubScriptionComplete(string obj)
    {
        if (obj != skuID)
        {
            return;
        }
        Int64 times = (Int64) (DateTime.Now - new DateTime(2019, 1, 1)).TotalSeconds;
        // Level 3 here, so CheckVipState measures this card against a year of seconds.
        module_state.Instance.AddModule(702, new[] {3, (int) times});
        Singleton<VipController>.Instance.SendMessageToController(type);
        Singleton<VipController>.Instance.hasSubTestVip = true;

        #region 奖励
        int chapterId = Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
        var weapons = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        WeaponInfo weapon = null;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].s_type == 3 && weapons[i].chapter_id == chapterId)
            {
                weapon = weapons[i];
                break;
            }
        }

        // As in WeekCard, a weapon already in weaponDict is not requested again.
        if (weapon != null && !Singleton<StorageManager>.Instance.weaponDict.ContainsKey(weapon.id))
        {
            Singleton<StoreManager>.Instance.ReqPurchaseGoods(weapon.id, true, 3, null, null);
        }
        #endregion

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["pid"] = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
        AddAndSubEpService.Instance.AddEpCallBack(dic, (data) => { },null,null);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);
    }
}
