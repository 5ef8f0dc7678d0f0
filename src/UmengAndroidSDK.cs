/*
 * Reports analytics events to the current Android activity: payments go through the instance
 * method payCoin, counted and calculated events through static methods called on the activity
 * object. Each call opens and disposes its own Java references.
 */
using UnityEngine;

public class UmengAndroidSDK : SDK.UmengSDK {

	public override void TracePay (double cash, SDK.PaySource source, double coin)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Java receives cash, coin, then source as an int, an order that differs from this
			// method's parameters.
			currentActivity.Call("payCoin",cash,coin,(int)source);
		}
	}

	public override void TraceCalculateEvent (string eventID, string mapKey, string mapValue, int value)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currentActivity.CallStatic("calculateEvent",eventID,mapKey,mapValue,value);
		}
	}

	public override void TraceCountEvent (string eventID, string mapKey, string mapValue)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currentActivity.CallStatic("countParameterEvent",eventID,mapKey,mapValue);
		}
	}


}
