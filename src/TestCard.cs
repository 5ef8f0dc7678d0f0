/*
 * Test VIP card, built like the monthly card but taken from Recharge type 4, group 4. Subscribe
 * goes straight to the SDK subscription call. Completion activates VIP, grants the chapter's card
 * weapon if it is missing, and refreshes the weapon display once the EP service responds.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using SDK;
using Outset;
using FrameWork.Commercialization;
using LitJson;

public class TestCard : VipCardBase
{
    public TestCard(VipType type) : base(type)
    {
        goldPromote = StaticValueManager.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1;
        energyPromote = 1 - StaticValueManager.Instance.GetStaticValue(StaticType.EnegyAccelerate);
        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnegyVipMax);
        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find((Recharge recharge) =>
        {
            return recharge.type == 4 && recharge.group == 4;
        }).google_play;

        // Every completed subscription reaches this handler, whatever its product.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }

    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Subscription(skuID);
    }

    private void OnSubScriptionComplete(string obj)
    {
        // The key is reset before the product check, so it is cleared even when another product
        // completes.
        PlayerPrefs.SetInt("SubVipCardKey", 0);
        if (obj != skuID)
        {
            return;
        }

        VipController.Instance.hasSubTestVip = true;
        VipController.Instance.SendMessageToController(type);
        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        List<WeaponInfo> weaponInfoList = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        WeaponInfo cardWeaponInfo = null;
        for (int i = 0; i < weaponInfoList.Count; i++)
        {
            // The first weapon with s_type 3 in the newest unlocked chapter becomes the card
            // reward.
            if (weaponInfoList[i].s_type == 3 && weaponInfoList[i].chapter_id == chapterId)
            {
                cardWeaponInfo = weaponInfoList[i];
                break;
            }
        }

        //当玩家没有赠送的武器时，赠送
        if (cardWeaponInfo != null && !StorageManager.Instance.weaponDict.ContainsKey(cardWeaponInfo.id))
        {
            StoreManager.Instance.ReqPurchaseGoods(cardWeaponInfo.id, true, 3,null,null);
        }

        Dictionary<string, string> postParams = new Dictionary<string, string>();
        postParams["pid"] = UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
        AddAndSubEpService.Instance.AddEpCallBack(postParams, (JsonData data) =>
        {
            // The refresh event fires only if the EP service calls the success callback.
            EventDispatcher.SendEvent("UI_DisplayWeapon_Refresh");
        }, null, null);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);
    }
}
