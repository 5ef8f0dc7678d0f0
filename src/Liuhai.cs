/*
 * On start, shows the liuhai object when the current Android activity's hasNotchScreen method
 * returns true and hides it otherwise; the check goes through Unity's Java bridge.
 */
using UnityEngine;

public class Liuhai : MonoBehaviour
{
    public GameObject liuhai;
    bool isSpecial;
    void Start()
    {
        if(IsSpecial())
        {
            liuhai.SetActive(true);
        }
        else
        {
            liuhai.SetActive(false);
        }
    }
    public bool IsSpecial()
    {
        using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = activityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                bool ret = jo.Call<bool>("hasNotchScreen");
                return ret;
            }
        }
    }
}
