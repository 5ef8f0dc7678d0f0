/*
 * Drives every rewarded and interstitial video the game shows through the ad SDK and hands each
 * playback reply back to whoever asked. A Play method stores the caller's callback plus optional
 * helpers (a daily view counter, a cooldown stamp and the daily-task update) in shared fields,
 * then requests a video under a tag. OnPlaySuccess parses the 'success|tag' reply, runs those
 * helpers, then the callback. Daily counters and cooldown times persist in PlayerPrefs, and
 * isNewDay flags raised by ResetNewDay make the next capped play zero its counter. Ad switch,
 * cache and remove-ads queries use their own reply slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using FrameWork;
using LitJson;
using Outset;

public class AdvertisingManager : Singleton<AdvertisingManager>
{
    /// <summary>
    /// Only one video request is pending at a time: each Play method overwrites this and the helper
    /// fields below, so starting a second video before the first replies drops the first caller's
    /// callback.
    /// </summary>
    System.Action<string> callBack;

    /// <summary>
    /// Helpers OnPlaySuccess runs before the caller's callback. The counter and cooldown ones clear
    /// themselves only when the reply tag matches their own, so SetShopGoldCd, for example, ignores
    /// a 'Diamond' reply and stays set.
    /// </summary>
    System.Action<string> timesControllCallBack;
    System.Action<string> cdControllCallBack;
    System.Action inspireCallBack;

    //插页视频控制计数
    private int successCount = 0;
    /// <summary>
    /// PopVideoRandomPage acts only while this is true and sets it back to false on that call, so
    /// each raise gives one chance at the random reward page.
    /// </summary>
    public bool LeaveGame = false;

    //购买模式激励视频控制计数
    private int rewardModeCount
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install this and the other
        // stored counters below start at zero.
        get
        {
            return PlayerPrefs.GetInt("rewardModeCount");
        }
        set
        {
            PlayerPrefs.SetInt("rewardModeCount", value);
        }
    }
    //购买射击范围激励视频控制
    private int rangeCount
    {
        get
        {
            return PlayerPrefs.GetInt("rangeCount");
        }
        set
        {
            PlayerPrefs.SetInt("rangeCount", value);
        }
    }
    //枪械商店购买道具最大次数
    public int adLimitCount
    {
        get
        {
            return PlayerPrefs.GetInt("adLimitCount");
        }
        set
        {
            PlayerPrefs.SetInt("adLimitCount", value);
        }
    }
    //购买爆炸范围
    private int burstCount
    {
        get
        {
            return PlayerPrefs.GetInt("burstCount");
        }
        set
        {
            PlayerPrefs.SetInt("burstCount", value);
        }
    }

    private Dictionary<int, Advertising> adDict = new Dictionary<int, Advertising>();
    private float shopAdCountDown = 60;


    /// <summary>
    /// Per-kind flags: ResetNewDay sets them true, and each capped Play method zeroes its stored
    /// counter the next time it runs, then clears its flag, so the daily reset happens lazily.
    /// </summary>
    public Dictionary<string, bool> isNewDay = new Dictionary<string, bool>();

    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();

        // Dictionary.Add throws on an existing key, so Init must run only once. Flags start false,
        // so stored counters carry over from the previous session until ResetNewDay runs.
        isNewDay.Add("Diamond", false);
        isNewDay.Add("Gold", false);
        isNewDay.Add("reward", false);
        isNewDay.Add("range", false);
        isNewDay.Add("burst", false);

        process.SetComplete();
        return process;
    }

    public void PlaySuccessAdvertise()
    {
        // Plays an interstitial on every third call: from 0, the first two calls raise the count
        // to 1 and 2, and the third finds 2, plays and resets to 0. The count lives only in memory
        // and restarts each session.
        if (successCount == 2)
        {
            SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayInsertVidio("success");
            successCount = 0;
        }
        else
        {
            successCount++;
        }
    }

    public void PlayFailAdvertise()
    {
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayInsertVidio("failed");
    }

    public void PlayPauseAdvertise()
    {
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayInsertVidio("pause");
    }

    //广告间隔
    public double HomeCD
    {
        get
        {
            // -1 marks a cooldown that was never stamped; otherwise the result is seconds since
            // SetHomeCd last ran, e.g. 90.0 a minute and a half later. The other CD properties
            // below follow the same pattern with their own keys.
            if (!PlayerPrefs.HasKey("HomeAdvertiseCD"))
            {
                return -1;
            }
            else
            {
                // Seconds since the last stamped view; parsed with the invariant culture, the same
                // one DateTime.ToString wrote it in, whatever the phone's language is now.
                return (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("HomeAdvertiseCD"), CultureInfo.InvariantCulture)).TotalSeconds;
            }
        }
    }

    //首页広告
    public void PlayHomeAdvertise(Action<string> callback)
    {
        callBack = callback;
        cdControllCallBack = SetHomeCd;
        inspireCallBack = InspireCallBack;
        Debug.Log("................PlayHomeAdvertise");
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("home", "free");
    }

    private void SetHomeCd(string tag)
    {
        if (tag == "home")
        {
            PlayerPrefs.SetString("HomeAdvertiseCD", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            cdControllCallBack = null;
        }
    }

    public double ShopDiamondAdvertiseCD
    {
        get
        {
            if (!PlayerPrefs.HasKey("ShopDiamondAdvertiseCD"))
            {
                return -1;
            }
            else
            {
                return (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("ShopDiamondAdvertiseCD"), CultureInfo.InvariantCulture)).TotalSeconds;
            }
        }
    }

    public double shopGoldAdvertiseCD
    {
        get
        {
            if (!PlayerPrefs.HasKey("shopGoldAdvertiseCD"))
            {
                return -1;
            }
            else
            {
                return (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("shopGoldAdvertiseCD"), CultureInfo.InvariantCulture)).TotalSeconds;
            }
        }
    }

    //判断能不能广告免费购买
    public bool CanShowShopAd()
    {
        return adLimitCount < 24;
    }

    //购买钻石广告
    public void PlayShopDiamondAdvertise(Action<string> callback)
    {

        // On the first shop play of a new day the shared counter is zeroed before the cap check,
        // so a player who hit 24 the day before can watch again.
        if (isNewDay["Diamond"])
        {
            adLimitCount = 0;
        }
        if (adLimitCount >= 24)
        {
            // Returns without storing or calling the callback, so the caller gets no reply at all
            // once the cap is reached.
            return;
        }

        callBack = callback;
        timesControllCallBack = AddConsumedShopTimes;
        cdControllCallBack = SetShopDiamondCd;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("Diamond", "shop");

        isNewDay["Diamond"] = false;
    }

    /// <summary>
    /// The reply carries the tag given to PlayVideo ("Diamond" or "Gold"), as the cooldown
    /// handlers match it.
    /// </summary>
    private void AddConsumedShopTimes(string tag)
    {
        if (tag == "Diamond" || tag == "Gold")
        {
            // Diamond and gold videos share this counter, so 24 is their combined daily cap: after
            // 20 diamond and 4 gold successes today, adLimitCount is 24 and both shop methods
            // refuse further requests.
            adLimitCount++;
            timesControllCallBack = null;
        }
    }

    private void SetShopDiamondCd(string tag)
    {
        if (tag == "Diamond")
        {
            PlayerPrefs.SetString("ShopDiamondAdvertiseCD", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            cdControllCallBack = null;
        }
    }

    private void SetShopGoldCd(string tag)
    {
        if (tag == "Gold")
        {
            PlayerPrefs.SetString("shopGoldAdvertiseCD", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            cdControllCallBack = null;
        }
    }

    //购买金币广告
    public void PlayShopGoldAdvertise(Action<string> callback)
    {
        if (isNewDay["Gold"])
        {
            adLimitCount = 0;
        }
        if (adLimitCount >= 24)
        {
            return;
        }

        callBack = callback;
        timesControllCallBack = AddConsumedShopTimes;
        cdControllCallBack = SetShopGoldCd;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("Gold", "shop");

        isNewDay["Gold"] = false;
    }

    //每日签到加倍
    public void PlaySignIn(Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("signin", "signin");
    }

    //任务成功后广告
    public void PlayMissionSuccess(string tag, Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo(tag, "success");

    }

    //购买武器广告
    public bool canShowRewardSuccess
    {
        get
        {
            // Capped at three per day: after the third successful 'reward' reply,
            // AddConsumedStrikeTimes has raised the count to 3 and this turns false.
            return rewardModeCount < 3;
        }
    }

    public void PlayRewardSuccess(Action<string> callback)
    {
        if (isNewDay["reward"])
        {
            rewardModeCount = 0;
        }

        if (rewardModeCount >= 3)
        {
            return;
        }

        isNewDay["reward"] = false;

        callBack = callback;
        timesControllCallBack = AddConsumedStrikeTimes;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("reward", "success");

    }

    private void AddConsumedStrikeTimes(string tag)
    {
        if (tag == "reward")
        {
            rewardModeCount++;
            timesControllCallBack = null;
        }
    }
    //每日任务加倍
    public void PlayDailyTask(Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("task", "task");

    }

    //直播间广告

    private void SetLiveCd(string tag)
    {
        if (tag == "live")
        {
            PlayerPrefs.SetString("LiveAdvertiseCD", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            cdControllCallBack = null;
        }
    }

    public double liveAdvertiseCD
    {
        get
        {
            if (!PlayerPrefs.HasKey("LiveAdvertiseCD"))
            {
                return -1;
            }
            else
            {
                return (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("LiveAdvertiseCD"), CultureInfo.InvariantCulture)).TotalSeconds;
            }
        }
    }

    public void PlayLiveAdvertise(Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        cdControllCallBack = SetLiveCd;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("live", "live");
    }

    //复活广告

    public void PlayReliveAdvertise(Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("relive", "relive");
    }





    //免费领取三枪

    public double freeAdvertiseCD
    {
        get
        {
            if (!PlayerPrefs.HasKey("FreeAdvertise"))
            {
                return -1;
            }
            else
            {
                return (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("FreeAdvertise"), CultureInfo.InvariantCulture)).TotalSeconds;
            }
        }
    }

    public void PlayFreeAdvertise(Action<string> callback)
    {
        callBack = callback;
        cdControllCallBack = SetFreeCd;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("free", "free");
    }

    private void SetFreeCd(string tag)
    {
        if (tag == "free")
        {
            PlayerPrefs.SetString("FreeAdvertise", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            cdControllCallBack = null;
        }
    }

    //免费领取皮肤
    public void PlayGiftAdvertise(Action<string> callback)
    {
        callBack = callback;
        inspireCallBack = InspireCallBack;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("gift", "gift");
    }

    // 随机弹出一个视频奖励
    public void PopVideoRandomPage()
    {
        if (LeaveGame)
        {
            // Row 8 of the Advertising table supplies the trigger chance and the gold and gem
            // ranges used below.
            Advertising randomAd = DAO<Advertising>.GetById(8);
            AdvertisingManager.Instance.GetNormalAdSwitch("gift", (state) =>
             {
                 System.Boolean judgeSuccess = System.Convert.ToBoolean(state);
                 if (judgeSuccess && IsTrigger(randomAd))
                 {
                     var reward = RandomReward(randomAd);
                     PageManager.Instance.PopPage("VideoRandomPopPage", reward.Gold, reward.Gem);
                 }
             });
            // Cleared as soon as the query is sent, before its reply arrives, so later calls do
            // nothing until LeaveGame is raised again.
            LeaveGame = false;
        }
    }

    private bool IsTrigger(Advertising randomAd)
    {
        // Random.Range with floats includes both ends. With trigger 0.25, roughly one roll in four
        // falls below it and the page may show; a trigger of 0 never fires.
        float tri = UnityEngine.Random.Range(0.0f, 1.0f);
        if (tri < randomAd.trigger)
        {
            return true;
        }
        return false;
    }

    private AddMoney RandomReward(Advertising randomAd)
    {
        AddMoney addMoney = new AddMoney();
        float rModle = UnityEngine.Random.Range(0.0f, 1.0f);
        // Gold or gems with even odds. The amount is spread by random around the base: gold 200
        // with random 0.1 draws from 180 to 220, and the int cast drops the fraction.
        if (rModle < 0.5)
        {
            int gold = (int)UnityEngine.Random.Range(randomAd.gold * (1.0f - randomAd.random), randomAd.gold * (1.0f + randomAd.random));
            addMoney.Gold = gold;
            addMoney.Gem = 0;
        }
        else
        {
            int gem = (int)UnityEngine.Random.Range(randomAd.gem * (1.0f - randomAd.random), randomAd.gem * (1.0f + randomAd.random));
            addMoney.Gold = 0;
            addMoney.Gem = gem;
        }
        return addMoney;
    }

    //购买射击范围
    public bool canBuyRange
    {
        get
        {
            // Reads the stored counts as they are; a pending new-day reset is applied only when
            // PlayRangeAdvertise or PlayBurstAdvertise next runs.
            return rangeCount < 2;
        }
    }

    public bool canBuyBurst
    {
        get
        {
            return burstCount < 1;
        }
    }

    public void PlayRangeAdvertise(Action<string> callback)
    {
        if (isNewDay["range"])
        {
            rangeCount = 0;
        }
        if (rangeCount > 2)
        {
            return;
        }

        callBack = callback;
        timesControllCallBack = AddConsumedRangeTimes;
        inspireCallBack = InspireCallBack;

        isNewDay["range"] = false;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("range", "free");
    }

    private void AddConsumedRangeTimes(string tag)
    {
        if (tag == "range")
        {
            rangeCount++;
            timesControllCallBack = null;
        }
    }

    public void PlayBurstAdvertise(Action<string> callback)
    {
        if (isNewDay["burst"])
        {
            burstCount = 0;
        }

        if (burstCount > 1)
        {
            return;
        }

        callBack = callback;
        timesControllCallBack = AddConsumedBurstTimes;
        inspireCallBack = InspireCallBack;

        isNewDay["burst"] = false;
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.PlayVideo("burst", "free");
    }

    private void InspireCallBack()
    {
        // Each successful video of any kind adds one to the Advertisement daily task; when the
        // service answers, UI_DailyTask_Red is dispatched so listeners can refresh.
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Advertisement, 1, jason =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
        });
    }

    private void AddConsumedBurstTimes(string tag)
    {
        if (tag == "burst")
        {
            burstCount++;
            timesControllCallBack = null;
        }
    }


    public void OnPlaySuccess(string data)
    {
        Debug.Log("................OnPlaySuccess");
        // The reply is 'success|tag', e.g. 'True|Gold'. Convert.ToBoolean runs outside the try
        // block, so a malformed first field throws from here.
        string[] strs = data.Split('|');
        bool success;
        success = System.Convert.ToBoolean(strs[0]);

        if (!success)
        {
            // A failed playback returns before anything is cleared, leaving the callback and
            // helpers armed for a later reply.
            return;
        }

        string nothing = strs[1];
        // Helpers run only while a caller callback is pending, so a reply that comes after
        // callBack was cleared changes no counter or stamp.
        if (callBack != null)
        {
            try
            {
                // Order is counter, cooldown stamp, daily task, then the caller. For 'True|Gold'
                // after PlayShopGoldAdvertise, that is adLimitCount+1, shopGoldAdvertiseCD
                // stamped, task +1, then callback("Gold"). An exception stops the remaining steps
                // and is only logged.
                if (timesControllCallBack != null)
                {
                    timesControllCallBack(nothing);
                }

                if (cdControllCallBack != null)
                {
                    cdControllCallBack(nothing);
                }

                if (inspireCallBack != null)
                {
                    inspireCallBack();
                }
                callBack(nothing);
            }
            catch (Exception exc)
            {
                Debug.LogError(nothing + "广告报错:" + exc);
            }
        }
        // Cleared whether or not a step threw; the helper fields are left for their own tag checks
        // to clear.
        callBack = null;
    }

    System.Action<bool> showAdTipAction;
    public void QueueDeleteAd(Action<bool> active)
    {
        // The remove-ads option is first checked with the billing SDK under 'removead'. Only if it
        // is on is the ad SDK queried and the reply action stored; otherwise active(false) runs at
        // once.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
            {
                if (judge)
                {
                    SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.QueueDeleteAd();
                    // Kept after use: OnQueueDeleteAdCallback calls it for every reply without
                    // clearing it.
                    showAdTipAction = active;
                }
                else
                {
                    active(false);
                }
            }, "removead");
        
    }

    public void OnQueueDeleteAdCallback(string callback)
    {
        System.Boolean judgeSuccess = System.Convert.ToBoolean(callback);
        if (showAdTipAction != null)
        {
            showAdTipAction(judgeSuccess);
        }
    }


    /// <summary>
    /// Keyed by event type, so queries for different events can be outstanding together; a second
    /// query for the same event replaces the first one's action.
    /// </summary>
    Dictionary<string, System.Action<string>> normalAdCallBacks = new Dictionary<string, Action<string>>();
    public void GetNormalAdSwitch(string eventType, System.Action<string> active)
    {
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.GetNormalAdSwitch(eventType);
        normalAdCallBacks[eventType] = active;
    }

    public void NormalAdCallBack(string data)
    {
        // Reply format is 'state|eventType'. The state string is passed on unconverted and the
        // entry is removed, so each action fires once; a reply for an unknown event is ignored.
        string[] strs = data.Split('|');
        string isSuccess = strs[0];
        string eventType = strs[1];

        if (normalAdCallBacks.ContainsKey(eventType) && normalAdCallBacks[eventType] != null)
        {
            Debug.Log("judgeCallBack != null");
            normalAdCallBacks[eventType](isSuccess);
            normalAdCallBacks.Remove(eventType);
        }
    }

    System.Action<string> specialAdCallBack;
    public void GetSpecialAdSwitch(string eventType, Action<string> active)
    {
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.GetSpecialAdSwitch(eventType);
        // A single slot: a newer special-switch query replaces an unanswered one, and the reply
        // clears it after one call. IsAdCache below works the same way.
        specialAdCallBack = active;
    }

    public void SpecialAdCallBack(string state)
    {
        if (specialAdCallBack != null)
        {
            specialAdCallBack(state);
            specialAdCallBack = null;
        }
    }

    System.Action<string> isAdCacheCallBack;
    public void IsAdCache(string eventType, Action<string> active)
    {
        SDK.SniperSDKMgr.GetInstance().myLorrofenSdk.IsAdCache(eventType);
        isAdCacheCallBack = active;
    }

    public void IsAdCacheCallBack(string state)
    {
        if (isAdCacheCallBack != null)
        {
            isAdCacheCallBack(state);
            isAdCacheCallBack = null;
        }
    }

    public void ResetNewDay()
    {
        // Only raises flags; each counter is zeroed lazily the next time its Play method runs.
        isNewDay["Diamond"] = true;
        isNewDay["Gold"] = true;
        isNewDay["reward"] = true;
        isNewDay["range"] = true;
        isNewDay["burst"] = true;
    }
}
