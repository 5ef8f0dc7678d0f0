/*
 * Shows the object named liuhai only when the SDK's IsIosBang check returns true, and hides it
 * otherwise. Does nothing if the object is absent.
 */
using UnityEngine;
using SDK;

public class IphoneX : MonoBehaviour {

	void Start () {
        GameObject GO = GameObject.Find("liuhai");
        if (GO != null)
        {
            if (SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.IsIosBang())
            {
                GO.SetActive(true);
            }
            else
            {
                GO.SetActive(false);
            }
        }
    }
}
