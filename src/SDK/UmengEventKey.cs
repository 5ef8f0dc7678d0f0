/*
 * Names the analytics event IDs used across the game and provides helpers that send them through
 * the Umeng wrapper on SniperSDKMgr, several gated or added up in PlayerPrefs under GAEventName.
 * DirectSendEvent always sends a count event with the value as text. CalculateSendEvent adds to a
 * stored running total and sends the increment. RecordSendEvent and SingleSendEvent send only
 * while the stored value is still zero. Every helper needs InitALLSDK to have assigned MyUmengSDK.
 */
using UnityEngine;
using SDK;

namespace SDK
{
    public static class UmengEventKey
    {
        public static readonly string StartCout = "StartCout";//开局SAB（不算双倍）
        public static readonly string WinCout = "WinCout";//胜利SAB（不算双倍）
        public static readonly string LoseCout = "LoseCout";//失败SAB（不算双倍）
        public static readonly string StartCoutDR = "StartCoutDR";//开局神盾（不算双倍）
        public static readonly string WinCoutDR = "WinCoutDR";//胜利神盾（不算双倍）
        public static readonly string LoseCoutDR = "LoseCoutDR";//失败神盾（不算双倍）
        public static readonly string InvincibleUse = "InvincibleUse";//无敌神盾使用统计
        public static readonly string APUse = "APUse";//护甲药包使用统计
        public static readonly string BPUse = "BPUse";//子弹药包使用统计
        public static readonly string MedkitUse = "MedkitUse";//急救包使用统计
        public static readonly string InvinciblekitUse = "InvinciblekitUse";//无敌药包使用统计
        public static readonly string HoldBreathUse = "HoldBreathUse";//屏息使用统计
        public static readonly string AverageEndTime = "AverageEndTime";//消耗体力时间（平均战局结了需要的时间）
        public static readonly string ConsumeGold = "ConsumeGold";//消耗金币
        public static readonly string ConsumeGem = "ConsumeGem";//消耗钻石
        public static readonly string ConsumeCoin = "ConsumeCoin";//消耗真实货币
        public static readonly string FirstConsumeCoin = "FirstConsumeCoin";//首次消耗真实货币
        public static readonly string UseUpEp = "UseUpEp";//玩家续关时候，当前体力消耗完

        public static readonly string RewardStartCount = "RewardStartCount";//超级幸运币使用统计
        public static readonly string RewardWinCount = "RewardWinCount";//超级胜利槽使用统计
        public static readonly string PurchaseCoinNum = "PurchaseCoinNum";//玩家成功购买幸运币数量
        public static readonly string PurchaseCoinCount = "PurchaseCoinCount";//玩家成功购买幸运币次数
        public static readonly string PurchaseCoinClickCount = "PurchaseCoinClickCount";//玩家购买幸运币尝试（点击购买按钮）
        public static readonly string GiftDisplayCount = "GiftDisplayCount";//礼包持续时间内礼包总计出现次数
        public static readonly string GiftClickCount = "GiftClickCount";//礼包持续时间内内玩家总计点击次数
        public static readonly string GiftPurchaseCount = "GiftPurchaseCount";//礼包持续时间内玩家总购买尝试次数
        public static readonly string GiftPurchasedCount = "GiftPurchasedCount";//礼包持续时间内玩家总购买成功次数
        public static readonly string SignSevenDayReward = "SignSevenDayReward";//玩家参与七日签到任务人数统计
        public static readonly string SignSevenDayLastReward = "SignSevenDayLastReward";//完成七日签到任务人数统计

        public static readonly string PurchaseEpCount = "PurchaseEpCount";//成功购买体力统计

        /// <summary>
        /// Unlike the other IDs, this value ends in a colon, and it must match the text callers
        /// expect.
        /// </summary>
        public static readonly string EnterNewChapter = "EnterNewChapter:";//进入新战区统计

        //神盾退出战场事件
        public static readonly string ExitBattleEP = "ExitBattleEP";

        //免费拿实验统计
        public static readonly string RewardVideo1Click = "RewardVideo1Click";//免费领取弹药获取广告按钮
        public static readonly string RewardVideo1Finish = "RewardVideo1Finish";//免费领取弹药观看后领取
        public static readonly string RewardVideo2Click = "RewardVideo2Click";//免费领取声波药包获取广告按钮
        public static readonly string RewardVideo2Finish = "RewardVideo2Finish";//免费领取声波药包观看后领取
        public static readonly string RewardVideo3Click = "RewardVideo3Click";//免费领取狙击药包获取广告按钮
        public static readonly string RewardVideo3Finish = "RewardVideo3Finish";//免费领取狙击药包观看后领取
        public static readonly string RewardVideo4Click = "RewardVideo4Click";//免费领取强化药包获取广告按钮
        public static readonly string RewardVideo4Finish = "RewardVideo4Finish";//免费领取强化药包观看后领取
        public static readonly string RewardVideo5Click = "RewardVideo5Click";//免费领取黄金SAB获取广告按钮
        public static readonly string RewardVideo5Finish = "RewardVideo5Finish";//免费领取黄金SAB观看后领取
        public static readonly string RewardVideo6Click = "RewardVideo6Click";//免费领取神盾获取广告按钮
        public static readonly string RewardVideo6Finish = "RewardVideo6Finish";//免费领取神盾观看后领取
        public static readonly string RewardVideo7Click = "RewardVideo7Click";//免费领取增益风向获取广告按钮
        public static readonly string RewardVideo7Finish = "RewardVideo7Finish";//免费领取增益风向观看后领取
        public static readonly string RewardVideo8Click = "RewardVideo8Click";//免费领取眩晕箱获取广告按钮
        public static readonly string RewardVideo8Finish = "RewardVideo8Finish";//免费领取眩晕箱观看后领取
        public static readonly string RewardVideo9Click = "RewardVideo9Click";//免费领取声波降噪获取广告按钮
        public static readonly string RewardVideo9Finish = "RewardVideo9Finish";//免费领取声波降噪观看后领取
        public static readonly string RewardVideo10Click = "RewardVideo10Click";//免费领取十字准星获取广告按钮
        public static readonly string RewardVideo10Finish = "RewardVideo10Finish";//免费领取十字准星观看后领取
        public static readonly string RewardVideo11Click = "RewardVideo11Click";//免费领取优质药包获取广告按钮
        public static readonly string RewardVideo11Finish = "RewardVideo11Finish";//免费领取优质药包观看后领取
        public static readonly string RewardVideo12Click = "RewardVideo12Click";//免费领取装备获取广告按钮
        public static readonly string RewardVideo12Finish = "RewardVideo12Finish";//免费领取装备观看后领取


        //广告礼包统计
        public static readonly string CloseAdGiftClick = "CloseAdGiftClick";//取消广告礼包点击金币购买按钮统计
        public static readonly string CloseAdGiftBuy = "CloseAdGiftBuy";//取消广告礼包购买统计
        //VIP 礼包统计
        public static readonly string VIPGiftClick = "VIPGiftClick";//VIP 礼包点击金币购买按钮统计
        public static readonly string VIPGiftBuy = "VIPGiftBuy";//VIP 礼包购买统计

        //关键行为统计
        public static readonly string  WeaponTryOFF = "WeaponTryOFF";//精华消耗转化为等级和精华（武器试用）
        public static readonly string UpgradePartFaster = "UpgradePartFaster";//金币消耗加速部件升级
        public static readonly string BuyWeapon = "BuyWeapon";//金币消耗购买武器

        //日常事件
        public static readonly string Login3DaysEvent = "Login3DaysEvent";//首次做登陆3日玩家统计
        public static readonly string Tutorials = "Tutorials";//新手教程完成量

        /// <summary>
        /// Sends GAEventName as the map key and the value as text. Example: Value 3 goes out as
        /// "3"; the string overload passes its text unchanged.
        /// </summary>
        public static void DirectSendEvent(string EventID, string GAEventName, float Value)
        {
            SniperSDKMgr.GetInstance().MyUmengSDK.TraceCountEvent(EventID, GAEventName, Value.ToString());
        }

        public static void DirectSendEvent(string EventID, string GAEventName, string Value)
        {
            SniperSDKMgr.GetInstance().MyUmengSDK.TraceCountEvent(EventID, GAEventName, Value);
        }

        /// <summary>
        /// Example: a stored 2.5 plus AddValue 1.7 saves 4.2, while only the increment, cast to int
        /// as 1, is sent with empty map key and value; the running total stays in PlayerPrefs and
        /// is never sent.
        /// </summary>
        public static void CalculateSendEvent(string EventID, string GAEventName, float AddValue)
        {
            float savedValue = PlayerPrefs.GetFloat(GAEventName, 0);
            savedValue += AddValue;
            PlayerPrefs.SetFloat(GAEventName, savedValue);

            SniperSDKMgr.GetInstance().MyUmengSDK.TraceCalculateEvent(EventID, string.Empty, string.Empty, (int)AddValue);
        }

        /// <summary>
        /// Sends only while the stored value is zero and stores AddValue at the same time. Example:
        /// a first call with 5 stores 5 and sends, and later calls find 5 and send nothing; an
        /// AddValue of 0 leaves 0 stored, so the next call sends again.
        /// </summary>
        public static void RecordSendEvent(string EventID, string GAEventName, float AddValue)
        {
            float savedValue = PlayerPrefs.GetFloat(GAEventName, 0);
            if (savedValue == 0)
            {
                PlayerPrefs.SetFloat(GAEventName, AddValue);
                SniperSDKMgr.GetInstance().MyUmengSDK.TraceCountEvent(EventID, GAEventName, savedValue.ToString());
            }
        }

        /// <summary>
        /// Uses an int flag under GAEventName: the first call sends "1" and then sets the flag, so
        /// each key is sent once per device until PlayerPrefs is cleared.
        /// </summary>
        public static void SingleSendEvent(string EventID, string GAEventName)
        {
            int savedValue = PlayerPrefs.GetInt(GAEventName, 0);
            if (savedValue == 0)
            {
                SniperSDKMgr.GetInstance().MyUmengSDK.TraceCountEvent(EventID, GAEventName, "1");
                PlayerPrefs.SetInt(GAEventName, 1);
            }
        }
    }
}
