/*
 * Sends a notification request to the current Android activity's Post method, passing language,
 * message, title and delay unchanged.
 */
using UnityEngine;

public class OneSignalAndroidSDK : SDK.OneSignalSDK {

	public override void PostNotification (string lan, string message, string title, long delay)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currentActivity.Call("Post",lan,message,title,delay);
		}
	}
}
