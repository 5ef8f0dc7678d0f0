/*
 * Holds pairs of tracking event names and token keys. Two static helpers forward an event or a
 * payment to the MyAdjustSDK object held by the SniperSDKMgr singleton.
 */
using UnityEngine;
namespace SDK
{
    public static class AdjustEventKey
    {


        /// <summary>
        /// Each name field is followed by its matching token field; the two are meant to be passed
        /// together as eventName and token.
        /// </summary>
        public static readonly string iap = "iap$";
        public static readonly string iapToken = "IAP_EVENT_TOKEN";

        public static readonly string iapevent = "iapevent";
        public static readonly string iapeventToken = "IAPEVENT_EVENT_TOKEN";

        public static readonly string iapuser = "iapuser";
        public static readonly string iapuserToken = "IAPUSER_EVENT_TOKEN";

        public static readonly string LaunchEvent = "LaunchEvent";
        public static readonly string LaunchEventToken = "LAUNCH_EVENT_TOKEN";

        public static readonly string LaunchUser = "LaunchUser";
        public static readonly string LaunchUserToken = "LAUNCH_USER_EVENT_TOKEN";


        public static readonly string Tutorials = "Tutorials";
        public static readonly string TutorialsToken = "TUTORIALS_EVENT_TOKEN";

        public static readonly string Login3DaysEvent = "Login3DaysEvent";
        public static readonly string Login3DaysEventToken = "LOGIN3DAYS_EVENT_TOKEN";

        public static readonly string RewardVideo= "RewardVideo";
        public static readonly string RewardVideoToken = "REWARD_VIDEO_EVENT_TOKEN";


        public static readonly string RewardVideoUser = "RewardVideoUser";
        public static readonly string RewardVideoUserToken = "REWARD_VIDEO_USER_EVENT_TOKEN";

        public static readonly string ShareFB = "ShareFB";
        public static readonly string ShareFBToken = "SHARE_FB_EVENT_TOKEN";



        public static void DirectSendEvent(string eventName, string token, string value)
        {

            // Only forwards the call; nothing is stored or checked here.
            SniperSDKMgr.GetInstance().MyAdjustSDK.TraceEvent(eventName, token, value);
        }

        public static void PaySendEvent(string eventName, string token, double value, string currencyName, string EventValue)
        {
            // Passes all five arguments to TracePay unchanged.
            SniperSDKMgr.GetInstance().MyAdjustSDK.TracePay(eventName, token, value, currencyName, EventValue);
        }
    }
}
