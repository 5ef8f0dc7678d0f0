/*
 * A single button that asks the SDK object to open WeChat.
 */
using UnityEngine;

public class WeChatPopPage : PopPageBase
{
    public void OnWeChatClicked()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenWeChat();
    }
}
