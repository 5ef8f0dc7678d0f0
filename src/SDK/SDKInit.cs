/*
 * Keeps app-wide identifiers and keys as static strings, and a lazily created singleton that
 * builds the SDK wrapper objects the rest of the game reaches through it. InitALLSDK ensures a
 * persistent UACommunication object exists, then creates the billing, push, analytics and other
 * wrappers and returns an already-completed load process. It must run before anything reads
 * MyGoogleBillingSDK, MyUmengSDK or UmengManager, which stay null until then. InitIsNewVersion
 * compares the stored app version with the running one once per run.
 */
using UnityEngine;
using SDK;
using FrameWork;

namespace SDK
{
    /// <summary>
    /// These are public static fields without readonly, so any code can reassign them at runtime;
    /// platform pairs differ only by an _ANDROID or _IOS suffix.
    /// </summary>
    public static class SDKConstKey
    {
        public static string PACKAGENAME = "sniper.honor.real3d.shooter.assassin.free.android";
        public static string UserDeviceToken = "UserDeviceToken";//获取device_token 和 设置device_token时需要的key值

        //当前apk渠道的广告ID定义
        //Google Play Android 版
        public static string ANDROID_APP_ID = "YOUR_ADMOB_APP_ID";//android官方正式广告
        //Google Play iOS  版
        public static string IPHONE_APP_ID = "YOUR_ADMOB_APP_ID";//ios官方广告
        //其他所有平台
        public static string OTHER_APP_ID = "YOUR_ADMOB_APP_ID";

        public static string ONE_SIGNAL_APP_ID = "YOUR_ONESIGNAL_APP_ID";//oneSignal通知的id


        //当前所有平台 广告类容
        //bannerId
        public static string bannerID = "YOUR_ADMOB_BANNER_ID";
        //插屏广告
        public static string screenID = "YOUR_ADMOB_INTERSTITIAL_ID";
        //激励视频广告
        public static string videoID = "YOUR_ADMOB_REWARDED_ID";

        //插屏广告切换平台
        //Android 首次闯关
        public static string SCREENID_FIRSTPASSLEVEL_ANDROID = "YOUR_ADMOB_UNIT_ID_SCREEN_FIRSTPASSLEVEL_ANDROID";
        //IOS 首次闯关
        public static string SCREENID_FIRSTPASSLEVEL_IOS = "YOUR_ADMOB_UNIT_ID_SCREEN_FIRSTPASSLEVEL_IOS";
        //Android 非首次闯关
        public static string SCREENID_NONFIRSTPASS_ANDROID = "YOUR_ADMOB_UNIT_ID_SCREEN_NONFIRSTPASS_ANDROID";
        //IOS 非首次闯关
        public static string SCREENID_NONFIRSTPASS_IOS = "YOUR_ADMOB_UNIT_ID_SCREEN_NONFIRSTPASS_IOS";
        //Android 突袭模式
        public static string SCREENID_SUDDENMODE_ANDROID = "YOUR_ADMOB_UNIT_ID_SCREEN_SUDDENMODE_ANDROID";
        //IOS 突袭模式
        public static string SCREENID_SUDDENMODE_IOS = "YOUR_ADMOB_UNIT_ID_SCREEN_SUDDENMODE_IOS";
        //Android 黑名单通关
        public static string SCREENID_BLACKLISTPASSL_ANDROID = "YOUR_ADMOB_UNIT_ID_SCREEN_BLACKLISTPASS_ANDROID";
        //IOS 黑名单通关
        public static string SCREENID_BLACKLISTPASS_IOS = "YOUR_ADMOB_UNIT_ID_SCREEN_BLACKLISTPASS_IOS";
        //Android 战局失败
        public static string SCREENID_BATTLEFAIL_ANDROID = "YOUR_ADMOB_UNIT_ID_SCREEN_BATTLEFAIL_ANDROID";
        //IOS 战局失败
        public static string SCREENID_BATTLEFAILL_IOS = "YOUR_ADMOB_UNIT_ID_SCREEN_BATTLEFAIL_IOS";

        //视频广告切换平台
        //Android 主界面奖励按钮
        public static string VIDEOID_MAINREWARD_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_MAINREWARD_ANDROID";
        //IOS 主界面奖励按钮
        public static string VIDEOID_MAINREWARD_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_MAINREWARD_IOS";
        //Android 任务选择界面
        public static string VIDEOID_MISSIONSELECT_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_MISSIONSELECT_ANDROID";
        //IOS 任务选择界面
        public static string VIDEOID_MISSIONSELECT_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_MISSIONSELECT_IOS";
        //Android 购买体力界面
        public static string VIDEOID_ENERGYOUT_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_ENERGYOUT_ANDROID";
        //IOS 购买体力界面
        public static string VIDEOID_ENERGYOUT_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_ENERGYOUT_IOS";
        //Android 任务完成双倍金币界面
        public static string VIDEOID_MISSIONCOMPLETE_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_MISSIONCOMPLETE_ANDROID";
        //IOS 任务完成双倍金币界面
        public static string VIDEOID_MISSIONCOMPLETE_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_MISSIONCOMPLETE_IOS";
        //Android 双倍奖励界面
        public static string VIDEOID_DOUBLECOIN_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_DOUBLECOIN_ANDROID";
        //IOS 双倍奖励界面
        public static string VIDEOID_DOUBLECOIN_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_DOUBLECOIN_IOS";
        //Android 非常规支付钻石
        public static string VIDEOID_SHOPDIAMOND_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_SHOPDIAMOND_ANDROID";
        //IOS 非常规支付钻石
        public static string VIDEOID_SHOPDIAMOND_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_SHOPDIAMOND_IOS";
        //Android 非常规支付金币
        public static string VIDEOID_SHOPCOIN_ANDROID = "YOUR_ADMOB_UNIT_ID_VIDEO_SHOPCOIN_ANDROID";
        //IOS 非常规支付金币
        public static string VIDEOID_SHOPCOIN_IOS = "YOUR_ADMOB_UNIT_ID_VIDEO_SHOPCOIN_IOS";

        //友盟统计的key
        public static string UMENG_APP_KEY_ANDROID = "YOUR_UMENG_APP_KEY";
        public static string UMENG_APP_KEY_IPHONE = "YOUR_UMENG_APP_KEY";

        //流水密钥
        public static string GOOGLE_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        public static string GOOGLE_SKU_NORMAL = "sniper.honor.real3d.shooter.assassin.free.android.099";
        public static string GOOGLE_SKU_NORMAL_SUBSCRIPTION = "sniper.honor.real3d.shooter.assassin.free.android.sub";
    }

    public class SniperSDKMgr
    {
        /// <summary>
        /// Created by the first GetInstance call and reused for every later call.
        /// </summary>
        private static SniperSDKMgr instance;

        public static SniperSDKMgr GetInstance()
        {
            if (instance == null)
            {
                instance = new SniperSDKMgr();
            }
            return instance;
        }

        public LorrofenAndroidSDK myLorrofenSdk {get; private set;}
        public BillingSDK MyGoogleBillingSDK { get; private set; }
        public OneSignalSDK MyOneSignalSDK { get; private set; }
        public UmengSDK MyUmengSDK { get; private set; }
        public UmengManager UmengManager { get; private set; }

        private bool IsInitNewAppVersion = false;
        public bool IsNewAppVersion = false;

        /// <summary>
        /// Reads through MyGoogleBillingSDK, so InitALLSDK must have run before this property is
        /// used.
        /// </summary>
        public bool IsLogin
        {
            get
            {
               return  MyGoogleBillingSDK.IsLogined();
            }
        }

        /// <summary>
        /// Each call replaces every wrapper with a new instance, so handlers attached to the old
        /// billing object's events are lost.
        /// </summary>
        public AsyncLoadProcess InitALLSDK()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            // BillingSDK.Login finds this object by the exact name UACommunication, so it is
            // created only when absent; UACommunication.Awake keeps it across scene loads.
            if (GameObject.Find("UACommunication") == null)
            {
                GameObject gameObj = new GameObject("UACommunication");
                gameObj.AddComponent<UACommunication>();
            }
            //初始化OneSignal
            MyOneSignalSDK = new OneSignalSDK();

            //初始化Android/Ios友盟
            MyUmengSDK = new UmengAndroidSDK();

            //初始化Android谷歌
            MyGoogleBillingSDK = new GoogleBillingSDK();

            myLorrofenSdk = new LorrofenAndroidSDK();

            UmengManager = new UmengManager();

            // All setup above is synchronous, so the process is marked complete before it is
            // returned and anyone waiting on it continues at once.
            process.SetComplete();
            return process;
        }

        /// <summary>
        /// Compares only once per SniperSDKMgr instance; later calls return at once and
        /// IsNewAppVersion keeps the first result. Example: stored 1.0 and running 1.1 gives true
        /// and stores 1.1, so the next launch finds them equal and gives false.
        /// </summary>
        public void InitIsNewVersion()
        {
            Debug.Log("trace--- GetIsNewVersion IsInitNewAppVersion=" + IsInitNewAppVersion);
            if (IsInitNewAppVersion)
            {
                return;
            }
            IsInitNewAppVersion = true;
            Debug.Log("trace--- Application.Version=" + Application.version);
            string savedVersion = string.Empty;
            savedVersion = Singleton<LocalDataManager>.Instance.GetValue(LocalDataKey.KEY_AppVersion, ref savedVersion);
            string newVersion = Application.version;
            IsNewAppVersion = savedVersion != newVersion;
            Debug.Log("trace--- savedVersion=" + savedVersion + " newVersion=" + newVersion + " IsNewAppVersion=" + IsNewAppVersion);
            if (IsNewAppVersion)
            {
                Singleton<LocalDataManager>.Instance.SetValue(LocalDataKey.KEY_AppVersion, newVersion);
            }
        }

        /// <summary>
        /// Calls the Java method removeMessages with the flag on the current Android activity; the
        /// using blocks release both Java object references afterwards.
        /// </summary>
        public void EnterBattle(bool enter)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jaObj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jaObj.Call("removeMessages", enter);
                }
            }
        }
    }
}
