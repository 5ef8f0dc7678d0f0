/*
 * Defines event name strings sent as design events, and four ways of sending them through the
 * MyGASDK object of the SniperSDKMgr singleton. DirectSendEvent sends a value as given.
 * CalculateSendEvent keeps a running total in PlayerPrefs and sends that total. RecordSendEvent
 * sends only while nothing has been stored yet, and SingleSendEvent sends 1 once. The stateful
 * helpers use the event name itself as the PlayerPrefs key, so their values persist across
 * sessions and are shared by every caller that uses the same name.
 */
using UnityEngine;
namespace SDK
{
    public static class GAEventKey
    {
        /// <summary>
        /// Each field's value equals its name, so the name serves both as the event sent and, for
        /// the stateful helpers, as the storage key.
        /// </summary>
        public static readonly string StartCout = "StartCout";
        public static readonly string WinCout = "WinCout";
        public static readonly string LoseCout = "LoseCout";

        //复活数据
        public static readonly string StartCoutDR = "StartCoutDR";
        public static readonly string WinCoutDR = "WinCoutDR";
        public static readonly string LoseCoutDR = "LoseCoutDR";

        //道具数据
        public static readonly string InvincibleUse = "InvincibleUse";
        public static readonly string APUse = "APUse";
        public static readonly string BPUse = "BPUse";
        public static readonly string MedkitUse = "MedkitUse";
        public static readonly string InvinciblekitUse = "InvinciblekitUse";
        public static readonly string HoldBreathUse = "HoldBreathUse";

        //平均结束时间  关卡总计时/胜利次数 = 平均时间

        public static readonly string AverageEndTime = "AverageEndTime";


        //资源消耗
        public static readonly string ConsumeGold = "ConsumeGold";
        public static readonly string ConsumeGem= "ConsumeGem";
        public static readonly string ConsumeCoin = "ConsumeCoin";
        public static readonly string FirstConsumeCoin = "FirstConsumeCoin";
        public static readonly string UseUpEp= "UseUpEp";


        //奖励模式
        public static readonly string RewardStartCount = "RewardStartCount";
        public static readonly string RewardWinCount = "RewardWinCount";
    
        //购买数据
        public static readonly string PurchaseCoinNum= "PurchaseCoinNum";
        public static readonly string PurchaseCoinCount= "PurchaseCoinCount";

        public static readonly string PurchaseCoinClickCount = "PurchaseCoinClickCount";

        /// <summary>
        /// GiftPurchaseCount and GiftPurchasedCount are separate keys, so they are stored and
        /// reported independently.
        /// </summary>
        public static readonly string GiftDisplayCount= "GiftDisplayCount";
        public static readonly string GiftClickCount = "GiftClickCount";
        public static readonly string GiftPurchaseCount = "GiftPurchaseCount";
        public static readonly string GiftPurchasedCount = "GiftPurchasedCount";  

        //签到数据
        public static readonly string SignSevenDayReward= "SignSevenDayReward";

        //签到数据 GAEventKey.SignSevenDayLastReward
        public static readonly string SignSevenDayLastReward = "SignSevenDayLastReward";

        public static readonly string PurchaseEpCount= "PurchaseEpCount";

        //看广告buff数据
        public static readonly string RewardVideo1Click = "RewardVideo1Click";
        public static readonly string RewardVideo1Finish = "RewardVideo1Finish";
        public static readonly string RewardVideo2Click = "RewardVideo2Click";
        public static readonly string RewardVideo2Finish = "RewardVideo2Finish";

        public static readonly string RewardVideo3Click = "RewardVideo3Click";
        public static readonly string RewardVideo3Finish = "RewardVideo3Finish";
        public static readonly string RewardVideo4Click = "RewardVideo4Click";
        public static readonly string RewardVideo4Finish = "RewardVideo4Finish";

        public static readonly string RewardVideo5Click = "RewardVideo5Click";
        public static readonly string RewardVideo5Finish = "RewardVideo5Finish";
        public static readonly string RewardVideo6Click = "RewardVideo6Click";
        public static readonly string RewardVideo6Finish = "RewardVideo6Finish";

        public static readonly string RewardVideo7Click = "RewardVideo7Click";
        public static readonly string RewardVideo7Finish = "RewardVideo7Finish";
        public static readonly string RewardVideo8Click= "RewardVideo8Click";
        public static readonly string RewardVideo8Finish = "RewardVideo8Finish";

        public static readonly string RewardVideo9Click = "RewardVideo9Click";
        public static readonly string RewardVideo9Finish = "RewardVideo9Finish";
        public static readonly string RewardVideo10Click = "RewardVideo10Click";
        public static readonly string RewardVideo10Finish = "RewardVideo10Finish";

        public static readonly string RewardVideo11Click = "RewardVideo11Click";
        public static readonly string RewardVideo11Finish = "RewardVideo11Finish";
        public static readonly string RewardVideo12Click = "RewardVideo12Click";
        public static readonly string RewardVideo12Finish = "RewardVideo12Finish";


        //免广告
        public static readonly string CloseAdGiftClick = "CloseAdGiftClick";
        public static readonly string CloseAdGiftBuy = "CloseAdGiftBuy";
        //vipgift  
        public static readonly string VIPGiftClick = "VIPGiftClick";
        public static readonly string VIPGiftBuy = "VIPGiftBuy";

        //把试用枪支关闭的行为修改 试枪关闭勾选框事件
        public static readonly string WeaponTryOFF = "WeaponTryOFF";

        //部件提速养成
        public static readonly string UpgradePartFaster = "UpgradePartFaster";

        //买枪
        public static readonly string BuyWeapon = "BuyWeapon";














        /// <summary>
        /// Sends the value without touching PlayerPrefs, so repeated calls report independent
        /// values.
        /// </summary>
        public static void DirectSendEvent(string GAEventName, float Value)
        {
            SniperSDKMgr.GetInstance().MyGASDK.AddDesignEvents(GAEventName, Value);
        }
        //可累加数据
        public static void CalculateSendEvent(string GAEventName, float AddValue)
        {
            // Reads the stored total (0 if absent), adds AddValue and saves the result before
            // sending. For example, a stored 3 with AddValue 2 stores and sends 5. A negative
            // AddValue lowers the total.
            float initValue = PlayerPrefs.GetFloat(GAEventName, 0);
            initValue += AddValue;
            PlayerPrefs.SetFloat(GAEventName, initValue);
            // The accumulated total is reported, not the increment.
            SniperSDKMgr.GetInstance().MyGASDK.AddDesignEvents(GAEventName, initValue);
        }
        public static void RecordSendEvent(string GAEventName, float AddValue)
        {
            // Acts only while the stored value is 0 or absent: the first call stores and sends
            // AddValue, and later calls do nothing. An AddValue of 0 stores 0, so the next call
            // still sends.
            float initValue = PlayerPrefs.GetFloat(GAEventName, 0);
            if (initValue == 0)
            {
                PlayerPrefs.SetFloat(GAEventName, AddValue);
                SniperSDKMgr.GetInstance().MyGASDK.AddDesignEvents(GAEventName, AddValue);
            }
        }
        public static void SingleSendEvent(string GAEventName)
        {
            // Uses an int flag under the event name. The first call sends 1 and sets the flag;
            // every later call is ignored until the key is cleared.
            if (PlayerPrefs.GetInt(GAEventName, 0) == 0)
            {
                SniperSDKMgr.GetInstance().MyGASDK.AddDesignEvents(GAEventName, 1);
                PlayerPrefs.SetInt(GAEventName, 1);
            }
        }

    }
}
