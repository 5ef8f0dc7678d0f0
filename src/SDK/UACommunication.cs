/*
 * A MonoBehaviour receiver for string callbacks from the native SDK layer, routing each to the
 * game: purchase, subscription, login, store and CDK results go to the billing wrapper on
 * SniperSDKMgr, cloud save and download results to CloudSaveService and HudManager popups, and ad
 * results to AdvertisingManager. Most handlers just log and forward, so the decisions are made in
 * the receiving classes. The object is created by SniperSDKMgr.InitALLSDK, and the billing wrapper
 * must exist before any billing callback arrives.
 */
using UnityEngine;
using SDK;

namespace SDK
{
    /// <summary>
    /// 对本地sdk功能的接口类
    /// </summary>
    public class UACommunication : MonoBehaviour
    {
        /// <summary>
        /// Keeps the receiver alive across scene loads so later callbacks still reach it.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(this.transform.gameObject);
        }

        public void PurchaseCallBack(string data)
        {
            Debug.Log("购买的回调：------------------>>>" + data);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.PurchaseCallBack(data);
        }

        public void SubscriptionCallBack(string data)
        {
            Debug.Log("订阅的回调：------------------>>>" + data);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.SubscriptionCallBack(data);
        }

        public void UpdateSubscriptionInfo(string trans)
        {
        }

        /// <summary>
        /// 存储进度回调
        /// </summary>
        public void SaveFileSuccessCallBack(string result)
        {
            Debug.Log("Save File SucceedCallBack" + result);
            HudManager.Instance.HideWaitViewFull();
            if (CloudSaveService.Instance._IsAutoSave == false)
            {
                HudManager.Instance.PopOneBtnCuStom(delegate
                {
                    CloudSaveService.Instance.RestManualSaveDate();
                }, "warn001", "set035", "Equip014", true);
                CloudSaveService.Instance._IsAutoSave = true;
            }
        }

        /// <summary>
        /// For a manual save, offers a two-button popup whose first button calls
        /// RestManualSaveDate; here _IsAutoSave is left false.
        /// </summary>
        public void SaveFileFauilCallBack(string result)
        {
            Debug.Log("Save File FailCallBack" + result);
            HudManager.Instance.HideWaitViewFull();
            if (CloudSaveService.Instance._IsAutoSave == false)
            {
                HudManager.Instance.PopTwoBtnNetCustom(delegate
                {
                    CloudSaveService.Instance.RestManualSaveDate();
                }, delegate
                {
                }, "warn001", "set030", "energy4", "Settlement18");
            }
        }

        public void DownloadRecordFileSuccessCallBack(string result)
        {
            Debug.Log("unity---------->>>>" + result);
            // The downloaded string is passed unchanged to CloudSaveService.GetData.
            CloudSaveService.Instance.GetData(result);
        }

        public void DownloadRecordFileFauilCallBack(string message)
        {
            Debug.Log("unity---------->>>>Fiall" + message);
            HudManager.Instance.HideWaitViewFull();
            // The popup's first button retries by calling Download on the billing wrapper again;
            // the second does nothing.
            HudManager.Instance.PopTwoBtnNetCustom(delegate {
                SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Download();
            }, delegate
            {
            }, "warn001", "set029", "energy4", "Settlement18");
        }

        /// <summary>
        /// An AutoLogin goes straight to downloading the cloud save, and any other login type
        /// raises the settings-login UI event; the wait view is hidden in both cases.
        /// </summary>
        public void LoginSuccessCallBack()
        {
            Debug.Log("Login_Succeed");
            if (CloudSaveService.Instance.GetLoginType() == LoginType.AutoLogin)
            {
                SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Download();
            }
            else
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_Setting_Login);
            }
    		HudManager.Instance.HideWaitViewFull();
        }

        public void LoginFailCallBack()
        {
            Debug.Log("Login_Fail");
        }

        public void RecoveryPlayerConsume(string sku)
        {
            Debug.Log("Recovery:#################" + sku);
            // Only records the SKU in StoreManager.RecoervySku; nothing here grants the item.
            StoreManager.Instance.RecoervySku.Add(sku);
        }

        public void SetSceneLeft()
        {
            // Forces landscape-left orientation.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        public void JudgePay(string judge)
        {
            // Passes the native switch result to JudgeCallBack on the billing wrapper.
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeCallBack(judge);
        }

        //按应用商店返回回调
        public void APPMarket(string productID)
        {
            Debug.Log("UACommunication----->APPMarket:" + productID);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.APPMarketCallBack(productID);
        }

        public void CDKExchangeSuccess(string productID)
        {
            Debug.Log("UACommunication----->CDKExchangeSuccess:" + productID);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.CDKSuccessCallBack(productID);
        }

        public void CDKExchangeFail(string err)
        {
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.CDKFailCallBack(err);
        }

        //奖励广告回调
        public void OnAdvertise(string tag)
        {
            // Reward and interstitial ad results and both ad switches go to AdvertisingManager
            // unchanged.
            AdvertisingManager.Instance.OnPlaySuccess(tag);
        }

        //插屏流程回调
        public void OnQueueAdTip(string callback)
        {
            AdvertisingManager.Instance.OnQueueDeleteAdCallback(callback);
        }

        public void GetNormalAdSwitch(string state)
        {
            Debug.Log("UACommunication-------->" + state);
            AdvertisingManager.Instance.NormalAdCallBack(state);
        }

        public void GetSpecialAdSwitch(string state)
        {
            AdvertisingManager.Instance.SpecialAdCallBack(state);
        }

        public void IsAdCache(string isTrue)
        {
            AdvertisingManager.Instance.IsAdCacheCallBack(isTrue);
        }
    }
}
