/*
 * Implements the monthly VIP card. The constructor derives multipliers from static values, takes
 * the product ID from the Recharge row with type 4 and group 2, and listens for completed
 * subscriptions. Subscribe runs the billing SDK's switch check with the pay_estimate key: on
 * failure it shows a one-button popup, otherwise it buys the product. Completion for this product
 * records module state, activates VIP, grants the chapter's card weapon if it is missing, calls
 * the EP service and broadcasts success.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using SDK;
using Outset;
using FrameWork.Commercialization;
using LitJson;

public class MonthCard : VipCardBase
{
    public MonthCard(VipType type) : base(type)
    {
        // For example, GoldAccelerate 0.5 gives goldPromote 1.5, and EnegyAccelerate 0.2 gives
        // energyPromote 0.8.
        goldPromote = StaticValueManager.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1;
        energyPromote = 1 - StaticValueManager.Instance.GetStaticValue(StaticType.EnegyAccelerate);
        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnegyVipMax);
        // List.Find returns null when no row matches, so the table must contain such a row.
        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find((Recharge recharge) =>
        {
            return recharge.type == 4 && recharge.group == 2;
        }).google_play;

        // The event fires for any completed product, so the handler filters by skuID.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }

    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(delegate (bool judge)
        {
            if (!judge)
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.OneBtn;
                op.ignorAndroidBack = false;
                op.title = string.Empty;
                op.content = Localization.Instance.GetText("Equip039");
                op.tipMBtn = Localization.Instance.GetText("Equip014");
                HudManager.Instance.PopSimplePopView(op);
            }
            else
            {
                SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(skuID, null);
            }
        }, "pay_estimate");
    }

    private void OnSubScriptionComplete(string obj)
    {
        if (obj != skuID)
        {
            return;
        }
        // Stores 2 together with the whole seconds elapsed since a fixed reference time.
        module_state.Instance.AddModule(702, new int[] { 2, (int)(System.DateTime.Now - new System.DateTime(2019, 1, 1)).TotalSeconds });

        VipController.Instance.hasSubTestVip = true;
        VipController.Instance.SendMessageToController(type);
        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        List<WeaponInfo> weaponInfoList = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");

        WeaponInfo cardWeaponInfo = null;
        // Takes the first weapon with s_type 3 that belongs to the newest unlocked chapter.
        for (int i = 0; i < weaponInfoList.Count; i++)
        {
            if (weaponInfoList[i].s_type == 3 && weaponInfoList[i].chapter_id == chapterId)
            {
                cardWeaponInfo = weaponInfoList[i];
                break;
            }
        }

        // The grant is skipped when the weapon is already owned, so repeated completions do not
        // duplicate it.
        if (cardWeaponInfo != null && !StorageManager.Instance.weaponDict.ContainsKey(cardWeaponInfo.id))
        {
            StoreManager.Instance.ReqPurchaseGoods(cardWeaponInfo.id, true, 3,null,null);
        }

        Dictionary<string, string> postParams = new Dictionary<string, string>();
        postParams["pid"] = UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
        AddAndSubEpService.Instance.AddEpCallBack(postParams, (JsonData data) =>
        {
        }, null, null);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);
    }
}
