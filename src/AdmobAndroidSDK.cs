/*
 * Connects the shared ad interface to the Android activity through Unity's Java bridge.
 * InitializeSDK caches the UnityPlayer class and its current activity, and each load, show and
 * availability call then invokes a Java method on that cached activity, so InitializeSDK must run
 * before any of them. ShowVideo stores the caller's reward callback, starts the AdvertisingManager
 * wait and logs a click analytics event chosen by the ad type. The UIThread_ hooks later either
 * hand that callback to AdvertisingManager on reward or drop it on close. Dispose releases both
 * Java handles, and the finalizer calls it.
 */
using UnityEngine;

public class AdmobAndroidSDK : SDK.AdmobSDK
{
    /// <summary>
    /// Set only by InitializeSDK; until then this and jo are null and every Java call throws a
    /// NullReferenceException.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    public AdmobAndroidSDK()
    {

    }
    /// <summary>
    /// Pending reward action between ShowVideo and the reward or close hook; null means no reward
    /// is waiting.
    /// </summary>
    private System.Action VideoCallBack;
    public override void InitializeSDK()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override void Dispose()
    {
        jc.Dispose();
        jo.Dispose();
    }

    public override void loadADInterstitialStatic()
    {
        jo.Call("loadADInterstitialStatic");
    }

    public override void loadADInterstitialVideo()
    {
        jo.Call("loadADInterstitialVideo");
    }

    public override void loadADRewardVideo()
    {
        jo.Call("loadADRewardVideo");
    }

    public override void ShowInterstitial()
    {
        jo.Call("showADInterstitial");
    }

    /// <summary>
    /// The Java side answers with an int, and only 1 counts as available; any other value gives
    /// false.
    /// </summary>
    public override bool rewardVideoEnable()
    {

        return jo.Call<int>("rewardVideoEnable") == 1;
    }

    /// <summary>
    /// Holds a value only while ShowVideo runs; it is reset to None at the end, so between calls it
    /// reads None.
    /// </summary>
    AdvertisementType CurrentVideoAdvertisementType;
    public override void ShowVideo(System.Action CallBack, AdvertisementType adtype, AdvertisementType addouble = AdvertisementType.None)
    {
        jo.Call("showADRewardVideo");
        VideoCallBack = CallBack;
        FrameWork.Singleton<AdvertisingManager>.Instance.StartWait();
        CurrentVideoAdvertisementType = adtype;
        FrameWork.Singleton<AdvertisingManager>.Instance.TimeStartForTaskPageRandom();
        // Any addouble other than None adds RewardVideo10Click to the per-type key in the same
        // Advertisement call. For example, TaskPageExcitation with DoubleReward logs
        // RewardVideo2Click + RewardVideo10Click. AllDoubleReward logs RewardVideo10Click alone in
        // both branches, and a type with no case, such as None, logs nothing.
        if (addouble != AdvertisementType.None)
        {
            switch (CurrentVideoAdvertisementType)
            {
                case AdvertisementType.MainPageExcitation: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.TaskPageExcitation: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.EPPop: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.TaskPageRandom: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.DoubleReward: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.StoreExcitationGem: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.StoreExcitationGold: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.CoinNotEnough: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.LosePageNoEP: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.AllDoubleReward: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.DailyTaskQuicklyComplete: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Click + SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.LevelUpDouble: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Click + SDK.GAEventKey.RewardVideo10Click); break;
            }
        }
        else
        {
            switch (CurrentVideoAdvertisementType)
            {
                case AdvertisementType.MainPageExcitation: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Click); break;
                case AdvertisementType.TaskPageExcitation: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Click); break;
                case AdvertisementType.EPPop: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Click); break;
                case AdvertisementType.TaskPageRandom: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Click); break;
                case AdvertisementType.DoubleReward: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Click); break;
                case AdvertisementType.StoreExcitationGem: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Click); break;
                case AdvertisementType.StoreExcitationGold: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Click); break;
                case AdvertisementType.CoinNotEnough: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Click); break;
                case AdvertisementType.LosePageNoEP: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Click); break;
                case AdvertisementType.AllDoubleReward: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Click); break;
                case AdvertisementType.DailyTaskQuicklyComplete: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Click); break;
                case AdvertisementType.LevelUpDouble: SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Click); break;
            }
        }
        CurrentVideoAdvertisementType = AdvertisementType.None;
    }

    /// <summary>
    /// Drops the callback without running it. A close after the reward hook finds it already null,
    /// and a close before any reward means the reward is never granted.
    /// </summary>
    public override void UIThread_AdmobRewardVideoClose()
    {
        VideoCallBack = null;
    }

    /// <summary>
    /// The callback is not invoked here; it is handed to AdvertisingManager.AdThreat. Clearing it
    /// afterwards means a repeated reward notification hands nothing over a second time.
    /// </summary>
    public override void UIThread_AdmobRewardVideoonRewarded()
    {
        if (VideoCallBack != null)
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.SDKAction();
            FrameWork.Singleton<AdvertisingManager>.Instance.AdThreat = VideoCallBack;
            VideoCallBack = null;
        }

    }

    public override void UIThread_AdmobRewardVideoPlayStart()
    {
        FrameWork.Singleton<AdvertisingManager>.Instance.ControlCloseWaitHud = true;
    }

    /// <summary>
    /// Runs on the garbage collector's finalizer thread and releases the Java handles if Dispose
    /// was not called explicitly.
    /// </summary>
    ~AdmobAndroidSDK()
    {
        Dispose();
    }
}
