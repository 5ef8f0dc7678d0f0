/*
 * Defines a billing base class whose virtual methods do nothing or show default UI, analytics and
 * push-notification base classes with empty hooks, and iOS subclasses that hand calls to native
 * functions linked into the app binary through DllImport("__Internal"). A purchase on iOS starts
 * in Buy, which shows the wait view, keeps the success delegate in PaySucceed and calls native
 * code; results come back later as strings through UACommunication into SubscriptionCallBack, or
 * through PurchaseSuccessCallBack, which hide the wait view again. PlayerPrefs holds the
 * subscription app token and a per-item first-purchase flag.
 */
using LitJson;
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SDK
{
    /// <summary>
    /// IAP计费标准类
    /// </summary>
    public class BillingSDK
    {
        /// <summary>
        /// Raised with the SKU by SubscriptionSuccessCallBack after the wait view is hidden; having
        /// no handlers is allowed because the call checks for null.
        /// </summary>
        public event Action<string> OnSubscriptionComplete;
        public event Action<string> OnPayFail;
        public event Action<string> OnSubscriptFail;


		/// <summary>
		/// Success delegate set by a platform Buy; PurchaseSuccessCallBack runs it once and clears
		/// it, and while it is set that callback skips the server report.
		/// </summary>
		protected Action PaySucceed;

        /// <summary>
        /// Maps a game SKU to the store product ID before it goes to native code; the base returns
        /// it unchanged, so only an override changes the ID.
        /// </summary>
        protected virtual string PayPlatformTransform(string sku) {
            return sku;
        }

        public virtual void InitializeSDK()
		{
		}

		/// <summary>
		/// The base starts no purchase and leaves PaySucceed untouched; it only asks HudManager to
		/// hide the wait view with a delay of 20.
		/// </summary>
		public virtual void Buy(string sku, Action succed = null)
		{
            HudManager.Instance.HideWaitViewDelay(20);
        }

        /// <summary>
        /// Receives the raw subscription result string that UACommunication forwards; the base
        /// ignores it.
        /// </summary>
        internal virtual void SubscriptionCallBack(string data)
        {

        }

        internal virtual void PurchaseCallBack(string data)
        {
        }

        public virtual void CheckPay()
		{
		}

		public virtual void Subscription(string sku)
		{

		}

        public virtual void JudgeSwitch(Action<bool> callBack, string name)
        {

        }

        public virtual void JudgeCallBack(string judge)
        {
            
        }


        public virtual void PurchaseSuccessCallBack(Recharge re)
        {
        }

        public virtual void PurchaseSuccessCallBack(promotion pr)
        {
        }

        /// <summary>
        /// Shared tail of a successful subscription: the full wait view is hidden before
        /// OnSubscriptionComplete subscribers get the SKU, and overrides call this after their own
        /// work.
        /// </summary>
        public virtual void SubscriptionSuccessCallBack(string sku)
        {
            HudManager.Instance.HideWaitViewFull();
            if (OnSubscriptionComplete != null)
            {
                OnSubscriptionComplete(sku);
            }
            Debug.Log("订阅成功后的回调--------------");
        }

        /// <summary>
        /// The base reports no active subscription for any SKU.
        /// </summary>
        public virtual bool QuerySubscription(string sku)
        {
			return false;
        }

        public virtual void OpenEmail()
        {
        }

        /// <summary>
        /// 打开QQ
        /// </summary>
        public virtual void OpenQQ()
        {
        }

        /// <summary>
        /// 打开电话
        /// </summary>
        public virtual void OpenPhone()
        {
        }

        /// <summary>
        /// 打开微信
        /// </summary>
        public virtual void OpenWeChat()
        {
        }

        /// <summary>
        /// 打开应用商店 并且等待返回应用商店按钮按下的回调
        /// </summary>
        public virtual void OpenAPPMarket(Action<string> callBack)
        {
        }

        public virtual void APPMarketCallBack(string productID)
        {
        }

        public virtual void CDKExchange(string input, Action<string> success, Action<string> fail)
        {

        }

        public virtual void CDKSuccessCallBack(string produceID)
        {

        }

        public virtual void CDKFailCallBack(string err)
        {

        }

        public virtual void Share()
        {

        }

        public virtual bool IsIosBang()
        {
            return false;
        }

        /// <summary>
        /// The base has no native login step: it finds the UACommunication object by its exact name
        /// and calls its login-success handler at once, so that object must already exist, as
        /// SniperSDKMgr.InitALLSDK ensures.
        /// </summary>
        public virtual void Login()
        {
            Debug.Log("登录成功后的回调--------------Login");
            {
                Debug.Log("Unity:Login:");
                UACommunication uac = GameObject.Find("UACommunication").GetComponent<UACommunication>();
                uac.LoginSuccessCallBack();
            };
        }

        /// <summary>
        /// The base treats the player as always logged in.
        /// </summary>
        public virtual bool IsLogined()
        {
            Debug.Log("");
            return true;
        }

        public virtual void Download()
        {

        }

        public virtual void Save(string SaveData)
        {

        }
        public virtual string GetVersionName() {
            return string.Empty;
        }
        /// <summary>
        /// Stores the token under the fixed key AppToken after deleting any earlier value;
        /// GetSubscriptionAppToken reads the same key and gets PlayerPrefs' default when nothing
        /// was saved.
        /// </summary>
        protected void SaveSubscriptionAppToken(string appToken)
        {
            PlayerPrefs.DeleteKey("AppToken");
            PlayerPrefs.SetString("AppToken", appToken);
        }

        protected string GetSubscriptionAppToken()
        {
            return PlayerPrefs.GetString("AppToken");
        }

        /// <summary>
        /// The base restores nothing and only shows a one-button popup built from localization
        /// keys, with an empty button callback.
        /// </summary>
        public virtual void Restore()
        {
            HudManager.Instance.PopOneBtnCuStom(delegate
            {
            }, "warn001", "warn002", "Equip014", true);
        }
    }

    /// <summary>
    /// Analytics base whose methods send nothing; only a subclass override does any work.
    /// </summary>
    public class GASDK
    {
        public int HoldBreathCount;

        public virtual void AddDesignEvents(string eventName, float eventValue)
        {
        }

        public virtual void AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
        }

    }
    
    /// <summary>
    /// Push-notification base; PostNotification has an effect only in an override such as
    /// OneSignalSDKIOS.
    /// </summary>
    public class OneSignalSDK
    {
       
        public virtual void PostNotification(string lan, string message, string title, long delay)
        {
        }
    }
    
    /// <summary>
    /// Analytics base that UmengEventKey calls through the instance held by SniperSDKMgr; its
    /// methods send nothing unless overridden.
    /// </summary>
    public class UmengSDK
    {
        public int HoldBreathCount;

        public virtual void TracePay(double cash, PaySource source, double coin)
        {
        }

        public virtual void TraceCalculateEvent(string eventID, string mapKey, string mapValue, int value)
        {
        }

        public virtual void TraceCountEvent(string eventID, string mapKey, string mapValue)
        {
        }
    }


    /// <summary>
    /// iOS billing: each public call logs, may show the wait view and hands off to an extern
    /// function in the app binary, and results arrive later as strings through UACommunication.
    /// </summary>
    public class BillingSDKIOS : BillingSDK
    {
		private enum E_CbParam
		{
			reuslt,
			sku,
			name,
			price,
			currencyCode,
			transId,
		}


		public override void InitializeSDK()
		{
		}

		
		/// <summary>
		/// Shows the wait view, keeps succed for PurchaseSuccessCallBack, maps the SKU through
		/// PayPlatformTransform and starts the native purchase; the wait view stays up until a
		/// callback hides it.
		/// </summary>
		public override void Buy(string sku, Action succed = null)
		{
			HudManager.Instance.PopWaitView(null);
			PaySucceed = succed;
            sku = PayPlatformTransform(sku);
            Debug.Log("Untiy Call Pay:" + sku);
			applePay_buy(sku);
		}

		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void applePay_buy(string sku);

		/// <summary>
		/// Splits on '|': field 0 is a boolean text and field 1 the store product ID. Example:
		/// "True|abc" runs the success path for abc, finds the Recharge row whose app_store is abc
		/// and reports gold + diamond and price_us to UmengManager; "False|abc" only hides the wait
		/// view. Convert.ToBoolean accepts True or False in any case and throws on other text.
		/// </summary>
		internal override void SubscriptionCallBack(string data)
		{
            Debug.Log("Unity 订阅回掉:" + data);
            string[] tempStrs = data.Split('|');

            var result = Convert.ToBoolean(tempStrs[0]);

            if (result)
            {
                this.SubscriptionSuccessCallBack(tempStrs[1]);
                // The Recharge rows are matched by app_store, while the UmengManager calls name
                // the item by its google_play field.
                var ryrr = DAO<Recharge>.GetAllInfos("Recharge");
                var re = ryrr.Find(p => p.app_store == tempStrs[1]);
                var needPrice = re.price_us;

                SniperSDKMgr.GetInstance().UmengManager.BuySKU(re.google_play, re.gold + re.diamond);
                SniperSDKMgr.GetInstance().UmengManager.ConsumCoin();
                SniperSDKMgr.GetInstance().UmengManager.MaxConsumCoin(re.google_play, re.price_us);
            }
            else
            {
                HudManager.Instance.HideWaitViewFull();
            }
		}

		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void applePay_subscription(string sku);

        internal override void PurchaseCallBack(string data)
        {
        }

		/// <summary>
		/// Same flow as Buy but with no success delegate stored; the result arrives through
		/// SubscriptionCallBack.
		/// </summary>
		public override void Subscription(string sku)
		{
			HudManager.Instance.PopWaitView(null);
            sku = PayPlatformTransform(sku);
			applePay_subscription(sku);
		}

        /// <summary>
        /// If Buy stored a delegate it runs once, is cleared so a repeated callback cannot run it
        /// again, and the method returns without contacting the server. Otherwise the purchase goes
        /// to DBuyService with the player id, the recharge id and isFirstTime, whose flag lives in
        /// PlayerPrefs under the item's google_play value: the first report sends 1 and sets the
        /// flag, later ones send 0. Success and error replies both hide the wait view.
        /// </summary>
        public override void PurchaseSuccessCallBack(Recharge re)
        {
            Debug.Log("购买成功后的回调--------------");
            if (PaySucceed != null)
            {
                PaySucceed();
                PaySucceed = null;
                HudManager.Instance.HideWaitViewFull();
                return;
            }

            Dictionary<string, string> pairs = new Dictionary<string, string>();
            pairs.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            pairs.Add("gp", re.id.ToString());
            if (PlayerPrefs.GetString(re.google_play, "0") == "1")
            {
                pairs.Add("isFirstTime", "0");
            }
            else
            {
                pairs.Add("isFirstTime", "1");
                PlayerPrefs.SetString(re.google_play, "1");
            }
            DBuyService.Instance.dBuy(pairs, delegate (JsonData data) {
                
                HudManager.Instance.HideWaitViewFull();
            }, delegate (int e) {
                
                HudManager.Instance.HideWaitViewFull();
            });
        }

        /// <summary>
        /// Requests the cloud save data before the base hides the wait view and raises
        /// OnSubscriptionComplete.
        /// </summary>
        public override void SubscriptionSuccessCallBack(string sku)
        {
            CloudSaveService.Instance.GetSaveDate();
            base.SubscriptionSuccessCallBack(sku);
        }

        /// <summary>
        /// The sku argument is not passed on; the result is the native VIP check alone.
        /// </summary>
        public override bool QuerySubscription(string sku)
		{
			Debug.Log("Unity: QuerySubscription");
			return applePay_CheckVip();
		}

        [System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void applePay_QuerySubscription(string orderId);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void applePay_saveCloudData(string key,string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void applePay_getCloudData(string key);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern bool applePay_CheckVip();

        public override void OpenEmail()
        {
            Debug.Log("@@@@@@@@@@@@@@@---联系我们");
            app_ContactWe();
        }

        public override void OpenAPPMarket(Action<string> callBack)
        {
            Debug.Log("@@@@@@@@@@@@@@@---评价游戏");
            app_Score();
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void app_Score();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void app_ContactWe();

        public override bool IsIosBang()
        {
            return app_Type();
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern bool app_Type();

        /// <summary>
        /// Download and Save pass a null key to the native cloud-data functions; Save hands the
        /// save string over unchanged.
        /// </summary>
        public override void Download()
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@");
            applePay_getCloudData(null);
        }

        public override void Save(string SaveData)
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@");
            applePay_saveCloudData(null,SaveData);
        }

        /// <summary>
        /// Maps a numeric billing response code to a fixed Chinese message for codes 1 to 9; any
        /// other value gets the unknown-error text.
        /// </summary>
        private string GetFailReason(int respons)
		{
			switch (respons)
			{
				case 1:
					return "用户按上一步或取消对话框";
				case 2:
					return "网络连接断开";
				case 3:
					return "所请求的类型不支持 Billing API 版本";
				case 4:
					return "请求的商品已不再出售";
				case 5:
					return "提供给 API 的参数无效。此错误也可能说明未在 Google Play 中针对应用内购买结算正确签署或设置应用，或者应用在其清单中不具备所需的权限";
				case 6:
					return "API 操作期间出现严重错误";
				case 7:
					return "未能购买，因为已经拥有此商品";
				case 8:
					return "未能消费，因为尚未拥有此商品";
                case 9:
                    return "未安装google框架服务，无法购买";
				default:
					return "未知错误!!!";
			}
		}

		public override void Login()
		{
            {
                Debug.Log("Unity:Login:");
                applePay_Login();
            };
        }

        public override bool IsLogined()
        {
            {
                Debug.Log("Unity:IsLogined:");
                bool res = applePay_IsLogined();
                Debug.Log("Unity:IsLogined:" + res);
                return res;
            };
        }

        /// <summary>
        /// Unlike the base, shows the wait view and asks native code to restore the single product
        /// ID written here, with no popup.
        /// </summary>
        public override void Restore()
        {
            Debug.Log("Unity:Restore:");
            HudManager.Instance.PopWaitView(null);
            applePay_Restore("sniper.honor.3d.shooter.assassin.free.ios.099");
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void applePay_Login();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern bool applePay_IsLogined();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void applePay_Restore(string sku);
    }

    public class OneSignalSDKIOS : OneSignalSDK
    {


        /// <summary>
        /// Forwards all four arguments unchanged to the native notification call.
        /// </summary>
        public override void PostNotification(string lan, string message, string title, long delay)
        {
            oneSignal_PostNotification(lan,message,title,delay);
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void oneSignal_PostNotification(string lan, string message, string title, long delay);
    }

    public class UmengSDKIOS : UmengSDK
    {


        /// <summary>
        /// PaySource is sent to native code as its integer enum value.
        /// </summary>
        public override void TracePay(double cash, PaySource source, double coin)
        {
            umeng_TracePay(cash, (int)source, coin);
        }

        //自定义付费
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void umeng_TracePay(double cash, int source, double coin);

    }


}
