/*
 * Forwards analytics design and business events to Java methods on the current Android activity,
 * looking up the activity on each call and releasing the handles through using blocks.
 */
using UnityEngine;

public class GAAndroidSDK : SDK.GASDK
{
    public GAAndroidSDK()
    {

    }
    /// <summary>
    /// The value goes to Java as a float, and the amount in AddBusinessEvents goes as an int, so
    /// the Java methods must declare those parameter types for the calls to resolve.
    /// </summary>
    public override void AddDesignEvents(string eventName, float eventValue)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("addDesignEventWithEventId", eventName, eventValue);
            }
        }
        // Logs only after the Java call has returned, so an exception from the bridge skips this
        // log.
        Debug.Log("自定义点：" + eventName + " / " + eventValue);
    }

    public override void AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("addBusinessEventWithCurrency", currency, amount, itemType, itemId, cartType, receipt);
            }
        }
    }
}
