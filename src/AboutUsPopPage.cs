/*
 * Pop-up page of contact options. Each button calls the SDK object's open methods, and the WeChat
 * entries can be hidden or swapped for a separate WeChat pop-up.
 */
using SDK;
using UnityEngine;

public class AboutUsPopPage : PopPageBase
{
    public GameObject[] weChat;

    override public void Init(params object[] options)
    {
        base.Init(options);
        // options[0] must be a bool, and false hides every object in weChat.
        if(!(bool)options[0])
        {
            HideWeChat();
        }
    }

    void HideWeChat()
    {
        for(int i=0;i<weChat.Length;i++)
        {
            weChat[i].SetActive(false);
        }
    }

    public void OpenWeChatPopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage(PageName.WeChatPopPage);
        Close();
    }

    public void OnQQClicked()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenQQ();
    }

    public void OnPhoneClicked()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenPhone();
    }

    public void OnEmailClicked()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenEmail();
    }
}
