/*
 * Reports analytics events through AdjustEventKey, pairing each event name with its token and a
 * value. Pay sends the purchase amount with currency "USD" and then calls PayEvent, which sends a
 * separate count event. PayUser, LaunchUser and RewardVideoUser send only when PlayerPrefs does
 * not already hold this device's identifier under the event's key, and store the identifier after
 * sending. The class holds no state of its own; everything that lasts between calls lives in
 * PlayerPrefs.
 */
using UnityEngine;
using SDK;

public class AdjustManager
{
    public AdjustManager()
    {

    }
    /// <summary>
    /// 支付事件打点
    /// </summary>
    /// <param name="currencyName"></param>
    /// <param name="Eventvalue"></param>
    /// <param name="Value"></param>
    public void Pay(string currencyName,string Eventvalue,double Value)
    {
        // The amount goes out both as revenue and as Value's ToString text, with the currency
        // fixed to "USD" whatever currencyName holds.
        AdjustEventKey.PaySendEvent(AdjustEventKey.iap, AdjustEventKey.iapToken, Value, "USD", Value.ToString());
        PayEvent("USD", Value.ToString(), Value);
    }
    /// <summary>
    /// 支付事件打点
    /// </summary>
    /// <param name="currencyName"></param>
    /// <param name="Eventvalue"></param>
    /// <param name="Value"></param>
    public void PayEvent(string currencyName, string Eventvalue, double Value)
    {
        // Sends the constant "1" on every call, so each call counts once whatever the amount was.
        AdjustEventKey.DirectSendEvent(AdjustEventKey.iapevent, AdjustEventKey.iapeventToken, "1");
    }

    public void PayUser(string currencyName, double Value)
    {
        // A missing key does not match the device identifier, so the first call on a device sends;
        // once the identifier is stored, later calls skip until that pref is cleared or the
        // identifier changes.
        if (PlayerPrefs.GetString(AdjustEventKey.iapuser) != SystemInfo.deviceUniqueIdentifier)
        {
            AdjustEventKey.DirectSendEvent(AdjustEventKey.iapuser, AdjustEventKey.iapuserToken, SystemInfo.deviceUniqueIdentifier);
            // Written only after the send, so this gate stays closed for the rest of this device's
            // saved data.
            PlayerPrefs.SetString(AdjustEventKey.iapuser, SystemInfo.deviceUniqueIdentifier);
        }
    }
    /// <summary>
    /// 启动打点
    /// </summary>
    public void LaunchEvent()
    {
        AdjustEventKey.DirectSendEvent(AdjustEventKey.LaunchEvent, AdjustEventKey.LaunchEventToken, "1"); 
    }
    /// <summary>
    /// 首次启动打点
    /// </summary>
    public void LaunchUser()
    {
        if (PlayerPrefs.GetString(AdjustEventKey.LaunchUser) != SystemInfo.deviceUniqueIdentifier)
        {
            AdjustEventKey.DirectSendEvent(AdjustEventKey.LaunchUser, AdjustEventKey.LaunchUserToken, SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString(AdjustEventKey.LaunchUser, SystemInfo.deviceUniqueIdentifier);
        }
    }
    /// <summary>
    /// 教程打点
    /// </summary>
    public void Tutorials()
    {
        // Unlike the user-level methods there is no PlayerPrefs gate here, so each call sends
        // again.
        AdjustEventKey.DirectSendEvent(AdjustEventKey.Tutorials, AdjustEventKey.TutorialsToken, SystemInfo.deviceUniqueIdentifier); 
    }
    /// <summary>
    /// 每天前3次启动打点
    /// </summary>
    public void Login3DaysEvent()
    {
        AdjustEventKey.DirectSendEvent(AdjustEventKey.Login3DaysEvent, AdjustEventKey.Login3DaysEventToken, SystemInfo.deviceUniqueIdentifier);
    }
    /// <summary>
    /// 激励视频观看打点
    /// </summary>
    public void RewardVideo()
    {
        AdjustEventKey.DirectSendEvent(AdjustEventKey.RewardVideo, AdjustEventKey.RewardVideoToken, SystemInfo.deviceUniqueIdentifier);
    }
    /// <summary>
    /// 激励视频观看打点
    /// </summary>
    public void RewardVideoUser()
    {
        if (PlayerPrefs.GetString(AdjustEventKey.RewardVideoUser) != SystemInfo.deviceUniqueIdentifier)
        {
            AdjustEventKey.DirectSendEvent(AdjustEventKey.RewardVideoUser, AdjustEventKey.RewardVideoUserToken, SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString(AdjustEventKey.RewardVideoUser, SystemInfo.deviceUniqueIdentifier);
        }
    }
    /// <summary>
    /// 分享打点
    /// </summary>
    public void ShareFB()
    {
        // The value is the device identifier with "+1" appended, and it is sent on every call.
        AdjustEventKey.DirectSendEvent(AdjustEventKey.ShareFB, AdjustEventKey.ShareFBToken, SystemInfo.deviceUniqueIdentifier + "+1");
    }
}
