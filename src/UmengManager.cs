/*
 * Turns gameplay and shop actions into analytics events sent through one of UmengEventKey's four
 * send methods, chosen per method here. Most labels are the event key plus a stage id, SKU, gift
 * or item name, so each level or product gets its own bucket. EndGameSdkRecord reports one level's
 * skill uses, hold-breath count and average clear time, clears the counters it reports, and keeps
 * running totals in PlayerPrefs. The tutorial checks use PlayerPrefs flags so an event is sent at
 * most once while its flag is stored.
 */
using FrameWork;
using SDK;
using UnityEngine;

public class UmengManager
{
    public UmengManager()
    {
    }

    public void EndGameSdkRecord()
    {
        // The current level id is the suffix of every label below and part of each PlayerPrefs
        // key.
        int key = SectionManager.Instance.CurLevelId;
        int btUseCount = BtManager.Instance.BtUse();
        // Skills are matched by id 1 to 4 to their own events; any other id sends nothing.
        for (int i = 0; i < PVEGameManager.Instance.skills.Count; i++)
        {
            if (PVEGameManager.Instance.skills[i].skillId == 1)
            {
                UmengEventKey.DirectSendEvent(UmengEventKey.APUse, UmengEventKey.APUse + key, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if (PVEGameManager.Instance.skills[i].skillId == 2)
            {
                UmengEventKey.DirectSendEvent(UmengEventKey.BPUse, UmengEventKey.BPUse + key, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if (PVEGameManager.Instance.skills[i].skillId == 3)
            {
                UmengEventKey.DirectSendEvent(UmengEventKey.MedkitUse, UmengEventKey.MedkitUse + key, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if (PVEGameManager.Instance.skills[i].skillId == 4)
            {
                UmengEventKey.DirectSendEvent(UmengEventKey.InvinciblekitUse, UmengEventKey.InvinciblekitUse + key, PVEGameManager.Instance.skills[i].RealUsedCount);
                // Kit uses are taken off the BtManager total, so InvincibleUse reports only what
                // remains: 5 total with 2 kit uses sends 3.
                btUseCount -= PVEGameManager.Instance.skills[i].RealUsedCount;
            }
        }

        // Sent only when something remains, but the counter is cleared either way so the next
        // level starts from zero.
        if (btUseCount > 0)
        {
            UmengEventKey.DirectSendEvent(UmengEventKey.InvincibleUse, UmengEventKey.InvincibleUse + key, btUseCount);
        }
        BtManager.Instance.ClearBtCount();

        UmengEventKey.DirectSendEvent(UmengEventKey.HoldBreathUse, UmengEventKey.HoldBreathUse + key, SDK.SniperSDKMgr.GetInstance().MyUmengSDK.HoldBreathCount);
        SDK.SniperSDKMgr.GetInstance().MyUmengSDK.HoldBreathCount = 0;

        // StageTime keeps play time added on every call for this level; the average divides it by
        // wins, e.g. stored 120 plus this run's 60 over 3 wins gives 60.
        float timeh = UnityEngine.PlayerPrefs.GetFloat("StageTime" + key, 0);
        timeh += PVELevelManager.Instance.GameTime;
        float average = 0f;
        // With no recorded wins the average stays 0 instead of dividing by zero.
        if (StageManager.Instance.GetWinCountByStageID(key) != 0)
            average = timeh / StageManager.Instance.GetWinCountByStageID(key);

        UmengEventKey.DirectSendEvent(UmengEventKey.AverageEndTime, UmengEventKey.AverageEndTime + key, average);

        UnityEngine.PlayerPrefs.SetFloat("Stage" + key, average);
        UnityEngine.PlayerPrefs.SetFloat("StageTime" + key, timeh);

        // Sends this level's tutorial event once, and only before the sniping tutorial phase.
        TutorialStageCheck("Tutorial" + key);
    }

    //商店消费金币统计
    public void ConsumGlod(int gold)
    {
        // Labels use the highest stage id the player has won, not the stage being played.
        int MaxStageID = StageManager.Instance.GetMaxStageLevelIdWinned();
        UmengEventKey.DirectSendEvent(UmengEventKey.ConsumeGold, UmengEventKey.ConsumeGold + MaxStageID, gold);
    }

    public void ConsumGem(int gem)
    {
        int MaxStageID = StageManager.Instance.GetMaxStageLevelIdWinned();
        UmengEventKey.DirectSendEvent(UmengEventKey.ConsumeGold, UmengEventKey.ConsumeGold + MaxStageID, gem);
    }

    public void ConsumCoin()
    {
        int MaxStageID = StageManager.Instance.GetMaxStageLevelIdWinned();
        UmengEventKey.DirectSendEvent(UmengEventKey.ConsumeCoin, UmengEventKey.ConsumeCoin + MaxStageID, 1);
    }

    public void MaxConsumCoin(string Sku, float coin)
    {
        int MaxStageID = StageManager.Instance.GetMaxStageLevelIdWinned();
        // The label joins the highest won stage id and the SKU, so one SKU gets a separate bucket
        // per progress stage.
        UmengEventKey.RecordSendEvent(UmengEventKey.FirstConsumeCoin, UmengEventKey.FirstConsumeCoin + MaxStageID + Sku, coin);
    }

    //EP用光次数统计
    public void EPisZero(int maxStageID)
    {
        // Event id and label are the same constant, and the value sent is the stage id rather than
        // a count.
        UmengEventKey.DirectSendEvent(UmengEventKey.UseUpEp, UmengEventKey.UseUpEp, maxStageID);
    }

    //购买SKU统计
    public void BuySKU(string Sku, float Coin)
    {
        // Two events per purchase: one adds the coin amount, the other adds 1 to this SKU's
        // purchase count.
        UmengEventKey.CalculateSendEvent(UmengEventKey.PurchaseCoinNum, UmengEventKey.PurchaseCoinNum + Sku, Coin);

        UmengEventKey.CalculateSendEvent(UmengEventKey.PurchaseCoinCount, UmengEventKey.PurchaseCoinCount + Sku, 1);
    }
    //点击SKU统计
    public void ClickSKU(string Sku)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.PurchaseCoinClickCount, UmengEventKey.PurchaseCoinClickCount + Sku, 1);
    }
    //激励开始统计
    public void RewardStart(int StageID, int Count)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.RewardStartCount, UmengEventKey.RewardStartCount + StageID, Count);
    }
    //激励胜利统计
    public void RewardWin(int StageID, int Count)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.RewardWinCount, UmengEventKey.RewardWinCount + StageID, Count);
    }
    //礼包弹出
    public void GiftShow(string GiftName)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.GiftDisplayCount, UmengEventKey.GiftDisplayCount + GiftName, 1);
    }
    //礼包点击

    public void GiftClick(string GiftName)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.GiftClickCount, UmengEventKey.GiftClickCount + GiftName, 1);
    }

    //礼包购买成功
    public void GiftBuySucceed(string GiftName)
    {
        UmengEventKey.CalculateSendEvent(UmengEventKey.GiftPurchasedCount, UmengEventKey.GiftPurchasedCount + GiftName, 1);
    }

    //七日签到次数统计
    public void Sign7Day(int Sing7ID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.SignSevenDayReward, UmengEventKey.SignSevenDayReward, Sing7ID);
    }

    //七日签到最大天数统计
    public void Sign7DayMax(int Sing7LastID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.SignSevenDayLastReward, UmengEventKey.SignSevenDayLastReward, Sing7LastID);

    }

    //关卡开始统计
    public void StageEnter(int ID)
    {
        // These stage events go through SingleSendEvent with no value, unlike the per-day versions
        // below that send 1 through DirectSendEvent.
        UmengEventKey.SingleSendEvent(UmengEventKey.StartCoutDR, UmengEventKey.StartCoutDR + ID);

    }

    //关卡获胜统计
    public void StageWin(int ID)
    {
        UmengEventKey.SingleSendEvent(UmengEventKey.WinCoutDR, UmengEventKey.WinCoutDR + ID);
    }

    //关卡失败统计
    public void StageLose(int ID)
    {
        UmengEventKey.SingleSendEvent(UmengEventKey.LoseCoutDR, UmengEventKey.LoseCoutDR + ID);

    }



    public void Advertisement(string GAEventName)
    {
        // The caller's name is both event id and label, with a value of 1.
        UmengEventKey.DirectSendEvent(GAEventName, GAEventName, 1);
    }


    public void AdvertismentComplete(AdvertisementType adtype, AdvertisementType advt = AdvertisementType.None)
    {
    }

    public void TutorialCheck(string GAEventName)
    {

        // The PlayerPrefs key is the event name itself; once it holds 1 the event is not sent
        // again, while the log line runs on every call.
        if (PlayerPrefs.GetInt(GAEventName, 0) == 0)
        {
            UmengEventKey.DirectSendEvent(GAEventName, GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }
        Outset.Log.D(Outset.Log.Color.lightblue, "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + GAEventName);
    }

    public void TutorialStageCheck(string GAEventName)
    {
        // The flag is written only when the event is sent, so a call after the tutorial phase has
        // passed sends nothing and leaves it unset.
        if (PlayerPrefs.GetInt(GAEventName, 0) == 0 && GlobalMiscData.TutorialPhase < defineMissionStep.GUNMISSION_READYFORSNIPING)
        {

            UmengEventKey.DirectSendEvent(GAEventName, GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }

    }

    //枪械升级更快升级调用
    public void UpgradeFaster(string name)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.UpgradePartFaster, UmengEventKey.UpgradePartFaster + name, 1);
    }

    //试玩枪械打开调用
    public void TryWeapon(string name)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.WeaponTryOFF, UmengEventKey.WeaponTryOFF + name, 1);
    }

    public void VipGiftClick()
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.VIPGiftClick, UmengEventKey.VIPGiftClick, 1);
    }

    public void CloseADClick()
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.CloseAdGiftClick, UmengEventKey.CloseAdGiftClick, 1);
    }

    public void CloseADBuy()
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.CloseAdGiftBuy, UmengEventKey.CloseAdGiftBuy, 1);
    }

    //关卡开始统计
    public void StageEnterDay(int ID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.StartCout, UmengEventKey.StartCout + ID, 1);

    }

    //关卡获胜统计
    public void StageWinDay(int ID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.WinCout, UmengEventKey.WinCout + ID, 1);
    }

    //关卡失败统计
    public void StageLoseDay(int ID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.LoseCout, UmengEventKey.LoseCout + ID, 1);

    }

    /// <summary>
    /// 进入新章节统计
    /// </summary>
    public void EnterNewChapter(int ID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.EnterNewChapter, UmengEventKey.EnterNewChapter + ID, 1);
    }

    /// <summary>
    /// 用枪信息的诺币购买统计
    /// </summary>
    public void WeaponBuy(int weaponID)
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.BuyWeapon, UmengEventKey.BuyWeapon + weaponID, 1);
    }


    /// <summary>
    /// 三天登录统计---------------------------
    /// </summary>
    public void Login3DaysEvent()
    {
        // The value sent is the device's unique identifier rather than a count.
        UmengEventKey.DirectSendEvent(UmengEventKey.Login3DaysEvent, UmengEventKey.Login3DaysEvent, SystemInfo.deviceUniqueIdentifier);
    }

    public void Tutorials()
    {
        UmengEventKey.DirectSendEvent(UmengEventKey.Tutorials, UmengEventKey.Tutorials, SystemInfo.deviceUniqueIdentifier);
    }
}
