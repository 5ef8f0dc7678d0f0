/*
 * Sends game analytics events through SDK.GAEventKey, mostly building each event name by appending
 * a level, stage, SKU, gift or weapon id to a base key. DirectSendEvent carries a value,
 * CalculateSendEvent feeds counters, SingleSendEvent sends only a name, and RecordSendEvent is
 * used for first coin spending. Once-only events keep PlayerPrefs flags keyed by the event name.
 * EndGameSdkRecord is the end-of-level path. It reads skill use, button counts, hold-breath count
 * and game time from other singletons, sends them, and resets the counters it read. It also keeps
 * a running stage-time total in PlayerPrefs so it can report an average per win.
 */
using UnityEngine;
using SDK;
using System.Runtime;

public class GAManager
{
    public GAManager()
    {

    }
    /// <summary>
    /// 关卡结束后的ga记录
    /// </summary>
    public void EndGameSdkRecord()
    {
        // The level here is the current one from SectionManager, while the consumption methods use
        // the highest stage won.
        var levelid = SectionManager.Instance.CurLevelId;
        // Starts as BtManager's total use count; uses of skill 4 are subtracted in the loop, so
        // InvincibleUse carries only the rest. For example, 5 uses with skill 4 used twice sends
        // 3.
        var UseCount = BtManager.Instance.BtUse();
        for (int i = 0; i < PVEGameManager.Instance.skills.Count; i++)
        {
            // Skill ids 1 to 4 each map to their own per-level event, and any other id sends
            // nothing.
            if (PVEGameManager.Instance.skills[i].skillId == 1)
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.APUse + levelid, PVEGameManager.Instance.skills[i].RealUsedCount);
            else if (PVEGameManager.Instance.skills[i].skillId == 2)
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.BPUse + levelid, PVEGameManager.Instance.skills[i].RealUsedCount);
            else if (PVEGameManager.Instance.skills[i].skillId == 3)
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.MedkitUse + levelid, PVEGameManager.Instance.skills[i].RealUsedCount);
            else if (PVEGameManager.Instance.skills[i].skillId == 4)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvinciblekitUse + levelid, PVEGameManager.Instance.skills[i].RealUsedCount);
                UseCount -= PVEGameManager.Instance.skills[i].RealUsedCount;
            }  
        }
        // At zero or below nothing is sent.
        if (UseCount > 0)
        {
            SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvincibleUse + levelid, UseCount);
        }
        // Cleared only after BtUse was read above, so the next level counts from zero; clearing
        // earlier would lose this level's figure.
        BtManager.Instance.ClearBtCount();
        // The hold-breath count is sent first and then reset to zero on the shared GA SDK object,
        // so each level reports only its own holds.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.HoldBreathUse + levelid, SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount);
        SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount = 0;

        // "StageTime"+level holds the total game time across every call for that level, not just
        // wins. The average divides that total by the level's win count. For example, a stored 120
        // plus 60 this game gives 180, and 3 wins gives 60.
        var StageTimeC  = PlayerPrefs.GetFloat("StageTime" + levelid, 0);
        StageTimeC = StageTimeC + PVELevelManager.Instance.GameTime;
        var avgTime = StageTimeC / StageManager.Instance.GetWinCountByStageID(levelid);

        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.AverageEndTime + levelid, avgTime);
        // The average and the running total sit under different keys, "Stage" and "StageTime", so
        // writing one never overwrites the other.
        PlayerPrefs.SetFloat("Stage" + levelid, avgTime);
        PlayerPrefs.SetFloat("StageTime" + levelid, StageTimeC);
        // Sends the per-level tutorial event at most once, and only while the tutorial phase is
        // still below All.
        TutorialStageCheck("Tutorial" + levelid);
    }
    /// <summary>
    /// 货币消耗，关卡+金币
    /// </summary>
    /// <param name="gold"></param>
    public void ConsumGlod(int gold)
    {
        // The level is the highest stage won so far, so spending on the menu is tied to progress
        // rather than to a level in play.
        var levelid = StageManager.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGold + levelid, gold);
    }
    /// <summary>
    /// 货币消耗，关卡+钻石
    /// </summary>
    /// <param name="gem"></param>
    public void ConsumGem(int gem)
    {
        var levelid = StageManager.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGold + levelid, gem);
    }
    /// <summary>
    /// 金币减少 关卡+金币+钻石
    /// </summary>
    public void ConsumCoin()
    {
        var levelid = StageManager.Instance.GetMaxStageLevelIdWinned();
        // Sends 1 per call, so this event counts spending occasions, not amounts.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeCoin + levelid, 1); 
    }
    /// <summary>
    /// 首次金币消费
    /// sku+coin
    /// </summary>
    /// <param name="Sku"></param>
    /// <param name="coin"></param>
    public void MaxConsumCoin(string Sku, float coin)
    {
        var levelid = StageManager.Instance.GetMaxStageLevelIdWinned();
        // The name joins the base key, level and SKU, so for level 7 and SKU "a" the event is
        // FirstConsumeCoin followed by "7a".
        SDK.GAEventKey.RecordSendEvent(SDK.GAEventKey.FirstConsumeCoin + levelid + Sku, coin);
    }
    /// <summary>
    /// ep为0
    /// </summary>
    public void EPisZero()
    {
        var levelid = StageManager.Instance.GetMaxStageLevelIdWinned();
        // Here the level is the value sent rather than part of the event name, so all levels share
        // one event.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UseUpEp, levelid);
    }
    /// <summary>
    /// 购买SKU CoinType CoinNum CoinCount
    /// </summary>
    /// <param name="Sku"></param>
    /// <param name="Coin"></param>
    public void BuySKU(string Sku,float Coin)
    {
        // Two counters per SKU: one adds the coin amount and the next adds 1, giving the total
        // amount and the number of purchases separately.
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinNum + Sku, Coin);
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinCount + Sku, 1);
    }
    /// <summary>
    /// 点击SKU
    /// </summary>
    /// <param name="Sku"></param>
    public void ClickSKU(string Sku)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinClickCount + Sku, 1);
    }
    /// <summary>
    /// 关卡开始奖励次数
    /// </summary>
    /// <param name="StageID"></param>
    /// <param name="Count"></param>
    public void RewardStart(int StageID,int Count)
    {
        // Count is passed through as the counter increment for this stage, so a call with 3 adds
        // 3.
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardStartCount + StageID, Count);
    }
    /// <summary>
    /// 关卡胜利奖励次数
    /// </summary>
    /// <param name="StageID"></param>
    /// <param name="Count"></param>
    public void RewardWin(int StageID, int Count)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardWinCount + StageID, Count);
    }
    /// <summary>
    /// 礼包显示
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftShow(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftDisplayCount + GiftName, 1);
    }
    /// <summary>
    /// 礼包购买数
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftClick(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftClickCount + GiftName, 1);
    }
    /// <summary>
    /// 礼包购买成功
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftBuySucceed(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftPurchasedCount + GiftName, 1);
    }
    /// <summary>
    /// 7日签到领取
    /// </summary>
    /// <param name="Sing7ID"></param>
    public void Sign7Day(int Sing7ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayReward, Sing7ID);
    }
    /// <summary>
    /// 最后一天领取
    /// </summary>
    /// <param name="Sing7LastID"></param>
    public void Sign7DayMax(int Sing7LastID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayLastReward, Sing7LastID);
    }
    /// <summary>
    /// 关卡开始
    /// </summary>
    /// <param name="ID"></param>
    public void StageEnter(int ID)
    {
        // Stage start, win and loss use SingleSendEvent with the DR keys and no value; the
        // daily-task versions further down send a value of 1 with different keys.
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.StartCoutDR + ID);
    }
    /// <summary>
    /// 关卡胜利
    /// </summary>
    /// <param name="ID"></param>
    public void StageWin(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.WinCoutDR + ID);
    }
    /// <summary>
    /// 关卡失败
    /// </summary>
    /// <param name="ID"></param>
    public void StageLose(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.LoseCoutDR + ID);
    }
    /// <summary>
    /// 广告展示+点击
    /// </summary>
    /// <param name="GAEventName"></param>
    public void Advertisement(string GAEventName)
    {
        // The caller supplies the full event name, and each call sends 1 under it.
        SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
    }

    /// <summary>
    /// 看广告完成
    /// </summary>
    /// <param name="adtype"></param>
    /// <param name="advt"></param>
    public void AdvertismentComplete(AdvertisementType adtype,AdvertisementType advt= AdvertisementType.None)
    { 
        // advt serves only as a flag. Any value other than None makes each case append
        // RewardVideo10Finish to the name, producing one combined event rather than two.
        // AdvertisementType values not listed in a case send nothing in either branch.
        if (advt != AdvertisementType.None)
        {
            switch (adtype)
            {
                case AdvertisementType.MainPageExcitation:
                    // Goes through SniperSDKMgr's gaManager rather than this instance, so the
                    // event uses whichever GAManager that singleton holds.
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.TaskPageExcitation:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.EPPop:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.TaskPageRandom:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.DoubleReward:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.StoreExcitationGem:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.StoreExcitationGold:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.CoinNotEnough:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.LosePageNoEP:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.AllDoubleReward:
                    // AllDoubleReward sends RewardVideo10Finish alone in both branches, so advt
                    // makes no difference for this type.
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.DailyTaskQuicklyComplete:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.LevelUpDouble:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
            }
        }
        else
        {
            switch (adtype)
            {
                case AdvertisementType.MainPageExcitation:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Finish);
                    break;
                case AdvertisementType.TaskPageExcitation:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Finish);
                    break;
                case AdvertisementType.EPPop:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Finish);
                    break;
                case AdvertisementType.TaskPageRandom:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Finish);
                    break;
                case AdvertisementType.DoubleReward:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Finish);
                    break;
                case AdvertisementType.StoreExcitationGem:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Finish);
                    break;
                case AdvertisementType.StoreExcitationGold:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Finish);
                    break;
                case AdvertisementType.CoinNotEnough:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Finish);
                    break;
                case AdvertisementType.LosePageNoEP:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Finish);
                    break;
                case AdvertisementType.AllDoubleReward:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.DailyTaskQuicklyComplete:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Finish);
                    break;
                case AdvertisementType.LevelUpDouble:
                    SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Finish);
                    break;
            }
        }
    }
    /// <summary>
    /// 点击&显示
    /// </summary>
    /// <param name="GAEventName"></param>
    public void TutorialCheck(string GAEventName)
    {
        // A flag of 0, which is also what a missing key gives, means not sent yet; setting it to 1
        // makes later calls skip the send.
        if (PlayerPrefs.GetInt(GAEventName, 0) == 0)
        {
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }
        // The log runs on every call, including those where the event was already sent and
        // skipped.
        Outset.Log.D(Outset.Log.Color.lightblue, "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + GAEventName);
    }
    /// <summary>
    /// 点击&显示
    /// </summary>
    /// <param name="GAEventName"></param>
    public void TutorialStageCheck(string GAEventName)
    {
        // Needs both a fresh flag and a tutorial phase below All. If the phase has reached All,
        // nothing is sent and the flag stays unset.
        if(PlayerPrefs.GetInt(GAEventName,0)==0 && GlobalMiscData.TutorialPhase<GlobalMiscData.TutorialType.All)
        {        
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }
    }
    /// <summary>
    /// 用于升级武器部件进度及速度阀值。
    /// </summary>
    /// <param name="name"></param>
    public void UpgradeFaster(string name)
    {
        // The event name is the base key with the part name appended, sent with value 1.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UpgradePartFaster + name, 1);
    }
    /// <summary>
    /// 用于试玩武器。
    /// </summary>
    /// <param name="name"></param>
    public void TryWeapon(string name)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WeaponTryOFF + name, 1);
    }

    /// <summary>
    /// VIP礼包点击
    /// </summary>
    public void VipGiftClick()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.VIPGiftClick, 1);
    }
    /// <summary>
    /// 去广告按钮点击
    /// </summary>
    public void CloseADClick()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftClick, 1);
    }
    /// <summary>
    /// 去广告礼包集 购买VIP
    /// </summary>
    public void CloseADBuy()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftBuy, 1);
    }
    /// <summary>
    /// 每日任务开始
    /// </summary>
    /// <param name="ID"></param>
    public void StageEnterDay(int ID)
    {
        // Daily-task start, win and loss send value 1 under the non-DR keys with the task id
        // appended.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.StartCout + ID, 1);
    }

    /// <summary>
    /// 每日任务胜利
    /// </summary>
    /// <param name="ID"></param>
    public void StageWinDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WinCout + ID, 1);
    }
    /// <summary>
    /// 每日任务失败
    /// </summary>
    /// <param name="ID"></param>
    public void StageLoseDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.LoseCout + ID, 1);
    }
    /// <summary>
    /// 缺失武器购买
    /// </summary>
    /// <param name="weaponID"></param>
    public void WeaponBuy(int weaponID)
    {
        // The weapon id is appended to the name, giving one event per weapon bought.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.BuyWeapon + weaponID, 1);
    }
}
