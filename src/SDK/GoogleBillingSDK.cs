/*
 * Connects the game's store to Google Play billing on Android by calling methods on the current
 * activity and parsing the pipe-separated strings the Java side sends back. Buy stores the
 * caller's handler in PaySucceed and starts payment; PurchaseCallBack looks the product up in the
 * Recharge and promotion tables, reports analytics and passes the row to PurchaseSuccessCallBack,
 * which runs that handler or, with none pending, credits the purchase through a server request and
 * shows it with PopAward. Switch checks, CDK exchange and market callbacks keep their handlers in
 * fields until the matching answer arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using Outset;
using UnityEngine;

namespace SDK
{
	/// <summary>
	/// google billing SDK.
	/// </summary>
	public class GoogleBillingSDK : BillingSDK
	{
		/// <summary>
		/// The app market call back.
		/// 游戏市场评价安卓回叫函数
		/// </summary>
		private Action<string> appMarketCallBack;
		/// <summary>
		/// Pending switch-check handlers keyed by switch name; JudgeSwitch adds one, JudgeCallBack
		/// runs and removes it, and a second request under the same name replaces the first
		/// handler.
		/// </summary>
		private Dictionary<string, Action<bool>> judgeCallBacks = new Dictionary<string, Action<bool>>();
		/// <summary>
		/// 重复点击购买bug
		/// </summary>
		private bool canPay=true;
		public GoogleBillingSDK()
		{
		}

		/// <summary>
		/// Inits the SD.
		/// </summary>
		public override void InitializeSDK()
		{
			// Collects the google_play ids of both tables into one comma-separated string,
			// skipping null ids. Recharge ids always get a trailing comma; a promotion id goes
			// without one only when it is the last row, so Recharge a,b plus promotion c,d gives
			// a,b,c,d.
			string skus = string.Empty;
			List<Recharge> list = DAO<Recharge>.GetAllInfos("Recharge");
			for (var i = 0; i < list.Count; i++) {
				if(list[i].google_play!=null){
					skus = skus + list[i].google_play+",";
				}
			}
			List<promotion> list1 = DAO<promotion>.GetAllInfos("promotion");

			for (var i = 0; i < list1.Count; i++) {
				if(list1[i].google_play!=null)
				{
					if(i==list1.Count-1)
					{
						skus  += list1[i].google_play;
					}else{
						skus = skus + list1[i].google_play + ",";
					}
				}
			}
		}

		/// <summary>
		/// Buy.주문
		/// 
		/// </summary>
		/// <param name="sku">Sku.</param>
		/// <param name="succed">Succed.</param>
		public override void Buy(string sku, Action succed = null)
		{
			// The wait view is raised first; it is hidden again in the failure branch of
			// PurchaseCallBack or at the end of the success handling.
			FrameWork.Singleton<HudManager>.Instance.PopWaitView();
			base.Buy(sku, succed);

			SniperSDKMgr.GetInstance().UmengManager.ClickSKU(sku);
			Debug.Log("-----------购买------------------------------------------------");
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// A null succed leaves any earlier PaySucceed in place, and whether PaySucceed is
				// set later decides if PurchaseSuccessCallBack runs the handler or credits through
				// the server.
				if (succed != null)
				{
					PaySucceed = succed;
				}
				string productID, productName, productDesc;
				int productPrice;
				List<Outset.Recharge> rechargeProduct = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
				// The sku is matched against google_play, but Java's pay receives the row's
				// product_id; the promotion table is searched only when no Recharge row matches.
				Outset.Recharge OpenRc = rechargeProduct.Find((Outset.Recharge p) => { return p.google_play == sku; });
				if (OpenRc != null)
				{
					productID = OpenRc.product_id;
					productName = OpenRc.product_name;
					productDesc = OpenRc.product_desc;
					// The cast to int drops any fractional part of the price, so Java always
					// receives a whole number.
					productPrice = (int)OpenRc.price_cn;
				}
				else
				{
					List<Outset.promotion> promotion = Outset.DAO<Outset.promotion>.GetAllInfos("promotion");
					Outset.promotion Openpm = promotion.Find((Outset.promotion p) => { return p.google_play == sku; });
					productID = Openpm.product_id;
					productName = Openpm.product_name;
					productDesc = Openpm.product_desc;
					productPrice = (int)Openpm.CNY;
				}
				currentActivity.Call("pay", productID, productName, productDesc, productPrice);
			}
		}
        /// <summary>
        /// 订阅回调
        /// </summary>
        /// <param name="data">判断当前数据是否为从安卓端返回的（true是，false不是）|最近购买订单标识符|最近购买的商品ID|购买时间（毫秒）|待购商品的购买状态：0表示“已购买”，1表示“已取消”|此购买的令牌机制|自动订阅（true或false);//订阅是否有效</param>
        internal override void SubscriptionCallBack (string data)
        {
            Debug.Log("SubscriptionCallBack.................");
            // Data is true or false followed by order id, product id and further fields, separated
            // by |; Convert.ToBoolean accepts true or false in any letter case and throws on
            // anything else.
            string[] datas = data.Split('|');
            bool succeed = Convert.ToBoolean(datas[0]);
            if (succeed)
            {
                string orderId = datas[1];
                string productId = datas[2];
                List<Recharge> list = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
                // Only the Recharge table is searched, by product_id; the row's google_play is
                // what SubscriptionSuccessCallBack receives.
                var PayManager = list.Find((Recharge r) => { return r.product_id == productId; });
                SniperSDKMgr.GetInstance().UmengManager.BuySKU(PayManager.google_play, PayManager.gold + PayManager.diamond);
                SniperSDKMgr.GetInstance().UmengManager.ConsumCoin();
                SniperSDKMgr.GetInstance().UmengManager.MaxConsumCoin(PayManager.google_play, PayManager.price_us);
                SubscriptionSuccessCallBack(PayManager.google_play);
            }
            else
            {
				// A false flag only hides the wait view; PaySucceed is left as it was.
				FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull ();
            }
        }
        /// <summary>
        /// 未购买回调data=false
        /// 已购买回调data=true|orderId|productId|成功|勿动
        /// </summary>
        internal override void PurchaseCallBack (string data)
        {
			// On failure the data is just false, so datas[1] and datas[2] are read only in the
			// success branch.
			string[] datas = data.Split ('|');

			bool succeed = Convert.ToBoolean (datas [0]);
			Debug.Log ("success: "+succeed);
			if (succeed) {
				//触发购买成功流程
                string orderId = datas[1];
                string productId = datas[2];

                // Product ids 24 through 27 are handed, with the untouched data string, to
                // SubscriptionCallBack instead of the one-time purchase path.
                if (productId == "24" || productId == "25" || productId == "26" || productId == "27")
                {
                    SubscriptionCallBack(data);
                    return;
                }
                string rechargeId;
                var rechargeList = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
                // Recharge rows are tried first and the promotion table only when no Recharge row
                // has this product_id. Both branches report the same analytics; the promotion
                // branch also reports GiftBuySucceed with the pack name.
                var PayManager = rechargeList.Find((Recharge p) => { return p.product_id == productId; });
                if (PayManager != null)
                {
                    float price = PayManager.price_us;
					SniperSDKMgr.GetInstance().UmengManager.BuySKU(PayManager.google_play, PayManager.gold+PayManager.diamond);
					SniperSDKMgr.GetInstance().UmengManager.ConsumCoin();
					SniperSDKMgr.GetInstance().UmengManager.MaxConsumCoin(PayManager.google_play, PayManager.price_us);
                    rechargeId = PayManager.id.ToString();
                    this.PurchaseSuccessCallBack(PayManager);
				}
				else
				{
                    var promotionList = Outset.DAO<Outset.promotion>.GetAllInfos("promotion");
                    var PayManager_2 = promotionList.Find((promotion p) => { return p.product_id == productId; });
                    float price = PayManager_2.USD;
					SniperSDKMgr.GetInstance().UmengManager.BuySKU(PayManager_2.google_play, PayManager_2.gold+PayManager_2.diamond);
					SniperSDKMgr.GetInstance().UmengManager.GiftBuySucceed(PayManager_2.name);
					SniperSDKMgr.GetInstance().UmengManager.ConsumCoin();
					SniperSDKMgr.GetInstance().UmengManager.MaxConsumCoin(PayManager_2.google_play, PayManager_2.USD);
                    rechargeId = PayManager_2.id.ToString();
                    this.PurchaseSuccessCallBack(PayManager_2);
				}
				
			} else {
				Debug.Log ("购买失败");
				PaySucceed = null; // the failed purchase's handler must not take a later answer
				FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull ();
			}
        }

		public override void CheckPay ()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Nothing is returned here; payCheck is called without arguments.
				currentActivity.Call("payCheck");
			}
		}
        public override void Subscription(string sku)
        {
            Debug.Log("-----------订阅------------------------------------------------");
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				string result = currentActivity.Call<string> ("Subscription", sku);
			}
        }

        public override void PurchaseSuccessCallBack(Outset.Recharge re)
        {
            Debug.Log("购买成功后的回调（Recharge）--------------" + re.id);
            // A pending PaySucceed means Buy was given a handler: it runs once, is cleared, and
            // only the cloud save is refreshed, with no crediting request sent from this method.
            if (PaySucceed!=null)
            {
                PaySucceed();
                PaySucceed = null;
                CloudSaveService.Instance.GetSaveDate();
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            }else
            {
                // With no pending handler the purchase is credited through DBuyService; the wait
                // view raised here is hidden by either the success or the error callback.
                FrameWork.Singleton<HudManager>.Instance.PopWaitView();
                Dictionary<string, string> others = new Dictionary<string, string>()
                {
                    { "playerId",FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString()},
                    {"gp", re.id.ToString() }
                };
                int isDouble = 1;
                // The first purchase of a sku doubles the reward: isDouble becomes 2 and the sku
                // is recorded before the request is sent, so a 100-diamond row is shown as 200 by
                // PopAward. Later purchases send isFirstTime 0 and keep isDouble 1.
                if (module_state.Instance.GetFirstSku(re.google_play))
                {
                    others.Add("isFirstTime", "1");
                    isDouble = 2;
                    module_state.Instance.RecordSku(re.google_play);
                }
                else
                {
                    others.Add("isFirstTime", "0");
                }
                DBuyService.Instance.dBuy(others, (data) =>
                {
                    FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                    CloudSaveService.Instance.GetSaveDate();
                    PopAward(re.product_id, isDouble);
                }, ec =>
                {
                    FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                }, null);
            }
        }

        public override void PurchaseSuccessCallBack(Outset.promotion pm)
        {
            Debug.Log("购买成功后的回调（promotion）--------------" + pm.id);
            if (PaySucceed!=null)
            {
                PaySucceed();
                PaySucceed = null;
                CloudSaveService.Instance.GetSaveDate();
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            }else
            {
                // Same handler check and first-purchase doubling as the Recharge overload, but the
                // request goes to PromotionService and carries the doubled amounts itself.
                FrameWork.Singleton<HudManager>.Instance.PopWaitView();
                Dictionary<string, string> others = new Dictionary<string, string>()
                {
                    { "playerId",FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString()},
                    {"gp", pm.id.ToString()}
                };
                int isDouble = 1;
                if (module_state.Instance.GetFirstSku(pm.google_play))
                {
                    others.Add("isFirstTime", "1");
                    isDouble = 2;
                    module_state.Instance.RecordSku(pm.google_play);
                }
                else
                {
                    others.Add("isFirstTime", "0");
                }
                // a pack is credited with its own contents (DBuyService knows Recharge rows only)
                others.Add("diamond", (pm.diamond * isDouble).ToString());
                // Gold passes through StaticVoidCtrl.MaxChapterAwardInt before doubling, as in
                // PopAward, so credited and displayed gold come from the same formula.
                others.Add("gold", (StaticVoidCtrl.MaxChapterAwardInt(pm.gold) * isDouble).ToString());
                // A nonzero weapon field is replaced by the id CalcWeapon picks for this
                // promotion; PopAward calls CalcWeapon again with the same id when it shows the
                // reward. A zero field sends 0.
                others.Add("weapon", (pm.weapon != 0 ? CalcWeapon(pm.id).id : 0).ToString());
                others.Add("prop", pm.prop.ToString());
                PromotionService.Instance.PromotionPurchase(others, (data) =>
                {
                    FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                    CloudSaveService.Instance.GetSaveDate();
                    PopAward(pm.product_id, isDouble);
                }, ec =>
                {
                    FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                }, null);
            }
        }

        public void PopAward(string productID,int idDouble)
        {
            Outset.promotion pr = null;
            var rechargeList = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
            var recharge = rechargeList.Find((Recharge r) => { return r.product_id == productID; });

            // A Recharge row with promotion 0 is a plain currency pack: gold and diamond, each
            // times idDouble, are shown and the method returns. A nonzero promotion field switches
            // to that promotion row.
            if (recharge != null)
            {
                if (recharge.promotion == 0)
                {
                    int diamond_data = recharge.diamond * idDouble;
                    int gold_data = StaticVoidCtrl.MaxChapterAwardInt(recharge.gold) * idDouble;

                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { gold_data, diamond_data });
                    return;
                }
                else
                {
                    pr = Outset.DAO<Outset.promotion>.GetById(recharge.promotion);
                }
            }

            // Reached when no Recharge row matched or its promotion id found no row; the promotion
            // table is then searched by product id.
            if (pr == null)
            {
                var promotionList = Outset.DAO<Outset.promotion>.GetAllInfos("promotion");
                pr = promotionList.Find((promotion p) => { return p.product_id == productID; });
            }
            // The weapon is computed for every pack, including those with weapon 0 or a prop,
            // though only the weapon branch uses it.
            Outset.WeaponInfo weaponInfo = CalcWeapon(pr.id);

            // PackagePopPage_ClosePageFunction is sent before any reward page opens.
            EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
            // prop 0 shows the promotion row's fixed amounts; a nonzero prop names the LootItem
            // package whose rows are rolled below.
            if (pr.prop == 0)
            {
                EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                if (pr.weapon != 0)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, pr.diamond* idDouble, StaticVoidCtrl.MaxChapterAwardInt(pr.gold) * idDouble, weaponInfo.id });
                }
                else
                {
                    // This branch has weapon 0, so the page receives 0 as the weapon id.
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, pr.diamond * idDouble, StaticVoidCtrl.MaxChapterAwardInt(pr.gold) * idDouble, pr.weapon });
                }


            }
            else
            {
                var PropList = Outset.DAO<Outset.LootItem>.GetAllInfos("LootItem");
                // Keeps only the LootItem rows whose pkg_id equals the promotion's prop value.
                PropList.RemoveAll((LootItem p) => p.pkg_id != pr.prop);
                Dictionary<int, int> dicProp = new Dictionary<int, int>();
                for (int i = 0; i < PropList.Count; i++)
                {
                    var dbProp = Outset.DAO<Outset.PurchaseItem>.GetById(PropList[i].item_id);

                    int min = PropList[i].min;
                    int max = PropList[i].max;

                    // Unity's integer Random.Range excludes max, so min 10 and max 20 rolls 10 to
                    // 19, which idDouble 2 turns into 20 to 38; equal min and max returns min.
                    int tmpnum = UnityEngine.Random.Range(min, max);

                    // Dictionary.Add throws if the package lists the same item_id twice.
                    dicProp.Add(PropList[i].item_id, tmpnum * idDouble);
                }
                // All four item ids must be among the package rows; a missing one makes the
                // indexer throw KeyNotFoundException and no page opens.
                int diamond = dicProp[200001];
                int gold = dicProp[200002];
                int star = dicProp[200003];
                int skillPoint = dicProp[200004];
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { false, diamond, gold, star, skillPoint });
            }
        }

        public Outset.WeaponInfo CalcWeapon(int ID)
        {
            var tempI = ID;
                Outset.promotion pr;
                pr = Outset.DAO<Outset.promotion>.GetById(tempI);
                List<Outset.WeaponInfo> tmpWeaponInfoList = new List<Outset.WeaponInfo>();
                // Starts from every WeaponInfo row of the Gun type, in the order the query returns
                // them.
                tmpWeaponInfoList = Outset.DAO<Outset.WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", (int)WeaponInfoType.Gun));

                //只计算主站枪枝不计算DLC枪枝
                List<Outset.PurchaseItem> dbPurchase = new List<Outset.PurchaseItem>();
                dbPurchase = Outset.DAO<Outset.PurchaseItem>.GetAllInfos("PurchaseItem");
                dbPurchase.RemoveAll((Outset.PurchaseItem p) => p.shop_type != 1);
                // The gun list is cut to as many entries as there are PurchaseItem rows with
                // shop_type 1, keeping the first ones; RemoveRange throws if there are more such
                // rows than guns.
                tmpWeaponInfoList.RemoveRange(dbPurchase.Count, tmpWeaponInfoList.Count - dbPurchase.Count);

                // weapon 1 keeps guns that are not Soft-priced and whose purchase id's thousands
                // digit equals the newest unlocked chapter, e.g. 102522 % 10000 = 2522, / 1000 =
                // 2, matching chapter 2, then drops s_type 3 and two fixed ids. weapon 2 removes
                // guns whose IsLockPurchase result is not islock while its UnlockType is not
                // NoType, plus two fixed ids.
                if (pr.weapon == 1)
                { //运营部分
                    int newChapterNum = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
                    tmpWeaponInfoList.RemoveAll((Outset.WeaponInfo p) => Outset.DAO<Outset.PurchaseItem>.GetById(p.id).price_type == (int)PurchaseType.Soft);
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => Outset.DAO<Outset.PurchaseItem>.GetById(p.id).id % 10000 / 1000 != newChapterNum);

                    //去掉限时武器
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => p.s_type == 3);
                    // 去掉102522蒸馏水步枪
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => p.id == 102522);
                    // 去掉彩虹SAMH
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => p.id == 102322);
                }
                else if (pr.weapon == 2)
                { //最强部分
                    //去掉未解锁
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => !FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType);
                    // 去掉彩虹SMAH
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => p.id == 102322);
                    // 去掉圣剑
                    tmpWeaponInfoList.RemoveAll((WeaponInfo p) => p.id == 103024);
                }
                else if (pr.weapon != 0)
                { //id对应武器
                    // Any other nonzero weapon value is itself a WeaponInfo id, so the list
                    // becomes that single weapon; weapon 0 skips every filter and keeps the
                    // trimmed list.
                    tmpWeaponInfoList.Clear();
                    tmpWeaponInfoList.Add(Outset.DAO<Outset.WeaponInfo>.GetById(pr.weapon));
                }

                #region 行为逻辑
                // Bubble sort by fire ascending, so the last element has the highest fire. Because
                // >= also swaps equal values, ties come out reversed: with A and B both at fire 5
                // the pass swaps them and A, the earlier one, is returned.
                for (int i = 0; i < tmpWeaponInfoList.Count; i++)
                {
                    for (int j = 0; j < tmpWeaponInfoList.Count - i - 1; j++)
                    {
                        if (tmpWeaponInfoList[j].fire >= tmpWeaponInfoList[j + 1].fire)
                        {
                            var WI = tmpWeaponInfoList[j + 1];
                            tmpWeaponInfoList[j + 1] = tmpWeaponInfoList[j];
                            tmpWeaponInfoList[j] = WI;
                        }
                    }
                }
                #endregion
                // An empty list after filtering makes this index -1 and throws
                // ArgumentOutOfRangeException.
                return tmpWeaponInfoList[tmpWeaponInfoList.Count - 1];
        }

        public override void SubscriptionSuccessCallBack(string sku)
        {
            Debug.Log("SubscriptionSuccessCallBack.................");
            // The cloud save is refreshed before the base class handles the subscription sku.
            CloudSaveService.Instance.GetSaveDate();
            base.SubscriptionSuccessCallBack(sku);
        }
        public override bool QuerySubscription(string sku)
        {
            Debug.Log("-----------查询订阅------------------------------------------------");
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				// Unlike most calls here, this waits for the Java method and returns its bool
				// directly.
				bool result = currentActivity.Call<bool> ("QuerySubs", sku);
				return result;
			}
        }

		/// <summary>
		/// Opens the email.
		/// </summary>
		public override void OpenEmail()
		{
			 
		}

		/// <summary>
		/// Opens the QQ.
		/// </summary>
		public override void OpenQQ()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("skipQQChat", "10000000");
			}
		}

		/// <summary>
		/// Opens the phone.
		/// </summary>
		public override void OpenPhone()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("callPhone", "0000-00000000");
			}
		}

		/// <summary>
		/// Opens the we chat.
		/// </summary>
		public override void OpenWeChat()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("skipWeChat", "demo-game-account");
			}
		}

		/// <summary>
		/// Opens the APP market.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public override void OpenAPPMarket(Action<string> callBack)
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// gotoMarket is called as a static method through the activity object, and the
				// callback stays stored afterwards, so every later APPMarketCallBack runs it again
				// until OpenAPPMarket replaces it.
				currentActivity.CallStatic("gotoMarket");
				appMarketCallBack = callBack;
			}
		}

		public override void APPMarketCallBack(string productID)
		{
			if (appMarketCallBack!=null)
			{
				appMarketCallBack(productID);
			}
		}
        public void CloseGoolePay()
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    bool isSucceed = currentActivity.Call<bool>("CloseActivity");
                }
        }

		private string GetFailReason(int respons)
		{
			// Maps response codes 1 to 9 to Chinese descriptions; any other code, including 0,
			// falls through to the unknown-error text.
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

		/// <summary>
		/// Login.
		/// </summary>
		public override void Login()
		{

		}

		public override bool IsLogined()
		{
			// Always reports logged in, and Login does nothing, so no login step has to run before
			// the other calls.
			return true;
		}
        public override void JudgeSwitch(Action<bool> callBack,string name)
        {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					judgeCallBacks[name] = callBack;
					// The answer is expected back as JudgeCallBack data in the form result|name.
					currentActivity.CallStatic ("isPaySwich", name);
				}
        }
        public override void JudgeCallBack(string data)
        {
			Debug.Log ("JudgeCallBack------------");
			string[] datas = data.Split ('|');
			bool result = Convert.ToBoolean(datas[0]);
			string callBackName = datas [1];
			// Answers for names with no pending handler are ignored. For pay_estimate the
			// UI_PAY_Judge event is sent before the handler runs, and the handler is then removed
			// so each request is answered once.
			if (judgeCallBacks.ContainsKey(callBackName)&&judgeCallBacks[callBackName]!=null)
			{
				Debug.Log ("judgeCallBack != null");
				if (callBackName == "pay_estimate") {
					EventDispatcher.SendEvent (UIEventKeyDef.UI_PAY_Judge, result);
				}
				judgeCallBacks[callBackName](result);
				judgeCallBacks.Remove(callBackName);
			}
        }

        public override void Download()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("GetGameDataFromServer");
		}

		public override void Save(string SaveData)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// The string is turned into bytes with Encoding.Default before crossing to Java, so
			// the Java side receives a byte array, not a string.
			byte[] data = Encoding.Default.GetBytes(SaveData);
			currentActivity.Call("SaveGameDataToServer", data);
		}
       
        public override void CDKExchange(string input, Action<string> success, Action<string> fail)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Both handlers are replaced on each exchange; each is cleared only when its
                    // own callback fires, so after a success the fail handler stays set until the
                    // next exchange.
                    currentActivity.CallStatic("setCDKEY", input);
                    cdkSuccessCallBack = success;
                    cdkFailCallBack = fail;
                }
        }
        private Action<string> cdkSuccessCallBack;
        private Action<string> cdkFailCallBack;
        public override void CDKSuccessCallBack(string productID)
        {
            if (cdkSuccessCallBack != null)
            {
                cdkSuccessCallBack.Invoke(productID);
                cdkSuccessCallBack = null;
            }
        }
        public override void CDKFailCallBack(string err)
        {
            if (cdkFailCallBack != null)
            {
                cdkFailCallBack.Invoke(err);
                cdkFailCallBack = null;
            }
        }

		public override void Share()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					currentActivity.Call("share");
				}
		}
	}
}
