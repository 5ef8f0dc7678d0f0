/*
 * Android version of the SDK.AdjustSDK tracking calls. Each override gets Unity's current activity
 * through the UnityPlayer class and calls the Java method of the same name on that activity.
 */
using UnityEngine;

public class AdjustAndroidSDK : SDK.AdjustSDK
{

    #region
    public override void TracePay(string eventName, string token, double value, string currencyName, string EventValue)
    {
        // The using blocks dispose the Java class and activity references after each call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Only the token and the amount are passed to the Java TracePay.
                jo.Call("TracePay", token, value);
            }
        }
    }
    public override void TraceEvent(string eventName, string token, string value)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("TraceEvent", eventName, token, value);

            }
        }
    }
    #endregion
}
