/*
 * Forwards ad requests from Unity to methods on the current Android activity, fetching the
 * UnityPlayer class and its currentActivity afresh and disposing both in every call. Nothing is
 * returned to C#; each method is fire-and-forget, so any answer about shown, cached or allowed ads
 * has to come back through a separate callback path. The methods share no state and can be called
 * in any order.
 */
using UnityEngine;

public  class LorrofenAndroidSDK
{
    public void PlayVideo(string tag, string type)
    {
        using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            Debug.Log("................PlayVideo:" + type);
            // The tag and type go to showRewardAd in that order; the log line records only the
            // type.
            currentActivity.Call("showRewardAd",tag,type);
        }
    }

    public void PlayInsertVidio(string type)
    {
        using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            Debug.Log("................PlayInsertVidio:" + type);
            currentActivity.Call("showInterstitialAd",type);
        }
    }
    public void QueueDeleteAd()
    {
        using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            currentActivity.Call("isShowAdTip");
        }
    }
    public void GetNormalAdSwitch(string eventType){
        using (AndroidJavaClass unityInstance = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityInstance.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The first argument is always the fixed string incentive_ad; only eventType
                // varies between calls.
                currentActivity.Call ("rewardAdEntry","incentive_ad",eventType);
            }

    }
    public void GetSpecialAdSwitch(string eventType){
        using (AndroidJavaClass unityInstance = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityInstance.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Same call shape as GetNormalAdSwitch, but sent to rewardAdSpecialEntry.
                currentActivity.Call ("rewardAdSpecialEntry","incentive_ad",eventType);
            }
                
    }
    public void IsAdCache(string eventType){
        using (AndroidJavaClass unityInstance = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityInstance.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call ("isRewardAdCache",eventType);
            }
    }

}
