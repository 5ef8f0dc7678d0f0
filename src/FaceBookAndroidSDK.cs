/*
 * Forwards a share URL to the activity's FacebookShare method, looking up the activity on each
 * call and releasing both Java handles through using blocks.
 */
using UnityEngine;

public class FaceBookAndroidSDK : SDK.FaceBookSDK
{
    public FaceBookAndroidSDK()
    {

    }
    public override void Share(string url)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("FacebookShare", url);
            }
        }
    }
}
