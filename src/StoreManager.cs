/*
 * Shop logic for a singleton store manager. It reads fixed PurchaseItem rows, the daily gacha
 * counters in the local player_daily_stats table and the counters of module status 6, and it
 * decides whether the player can afford or unlock an item. Purchase and list requests build string
 * dictionaries holding the player id and pass them to ShopPurchaseService or GetShopListService.
 * The JSON reply becomes AwardData lists or int arrays for the caller's callback, and
 * ReqShopGoodsList returns the same shape that GetStoreItems maps to PurchaseItem rows.
 * RecoveryPurchese empties the public RecoervySku list, sending one DBuyService request per SKU
 * that has a Recharge row. The weapon helpers combine StorageManager's weapon dictionaries,
 * StageManager's newest unlocked chapter and IsLockPurchase to choose a weapon.
 */
using System;
using System. Collections. Generic;
using LitJson;
using UnityEngine;
using Outset;
using FrameWork;
using FrameWork. Commercialization;

public class StoreManager : Singleton<StoreManager> {

	/// <summary>
	/// SKUs queued for RecoveryPurchese, which sends a request for each matching entry and then
	/// empties the list.
	/// </summary>
	public List<string> RecoervySku = new List<string>();
	#region 初始化

	/// <summary>
	/// Init this instance.
	/// </summary>
	public bool Init() {
		// Nothing is set up here; the method always reports success.
		return true;
	}
	#endregion

	#region 附加方法
	/// <summary>
	/// 金币买一个商品id
	/// </summary>
	/// <returns>The gold buy one.</returns>
	public PurchaseItem GetGoldBuyOne () {
		// Returns the PurchaseItem row with the fixed id 10001. The next three getters do the same
		// with 10002, 10003 and 10004, passing on whatever DAO returns.
		return DAO<PurchaseItem>.GetById (10001);
	}
	/// <summary>
	/// 金币买10个商品id
	/// </summary>
	/// <returns>The gold buy ten.</returns>
	public PurchaseItem GetGoldBuyTen () {
		return DAO<PurchaseItem>.GetById (10002);
	}
	/// <summary>
	/// 砖石买一个商品id
	/// </summary>
	/// <returns>The diamond buy one.</returns>
	public PurchaseItem GetDiamondBuyOne () {
		return DAO<PurchaseItem>.GetById (10003);
	}
	/// <summary>
	/// 砖石买10个商品id
	/// </summary>
	/// <returns>The diamond buy ten.</returns>
	public PurchaseItem GetDiamondBuyTen () {
		return DAO<PurchaseItem>.GetById (10004);
	}
	/// <summary>
	/// Ises the free gold buy one.
	/// </summary>
	/// <returns>The free gold buy one.</returns>
	public FreeBuyData IsFreeGoldBuyOne () {
		FreeBuyData freeBuyData = new FreeBuyData ();

		// Only the first row of player_daily_stats is read. An empty result makes the l[0] index
		// throw. The (int) casts unbox, so the stored values must be boxed ints.
		List<Dictionary<string, object>> l = DataStore.Instance.Query ("select * from player_daily_stats");
		freeBuyData.lastBuyTime = (int)l [0] ["ggacha_time"];
		freeBuyData.boughtTimes = (int)l [0] ["ggacha_count"];
		// An item is free when it has fewer than 5 uses and either it was never used (time 0) or
		// at least 600 TimeUtil.GetLocalTS units have passed. Example: lastBuyTime 1000, count 2
		// and now 1600 give 1600 <= 1600, so isFree is true; at 1599 it is false.
		freeBuyData.freeDuration = 600;
		freeBuyData.maxFreeTimes = 5;

		if (freeBuyData.boughtTimes < freeBuyData.maxFreeTimes) {
			if (freeBuyData.lastBuyTime == 0 || freeBuyData.lastBuyTime + freeBuyData.freeDuration <= TimeUtil.GetLocalTS ()) {
				freeBuyData.isFree = true;
			} else {
				freeBuyData.isFree = false;
			}
		} else {
			freeBuyData.isFree = false;
		}
		return freeBuyData;
	}
	/// <summary>
	/// Ises the free diamond buy one.
	/// </summary>
	/// <returns>The free diamond buy one.</returns>
	public FreeBuyData IsFreeDiamondBuyOne () {
		FreeBuyData freeBuyData = new FreeBuyData ();

		List<Dictionary<string, object>> l = DataStore.Instance.Query ("select * from player_daily_stats");
		freeBuyData.lastBuyTime = (int)l [0] ["dgacha_time"];
		freeBuyData.boughtTimes = (int)l [0] ["dgacha_count"];
		// Same rule as IsFreeGoldBuyOne, using the dgacha columns, a 172800 cooldown and one free
		// use. Once dgacha_count reaches 1, isFree stays false whatever the time.
		freeBuyData.freeDuration = 172800;
		freeBuyData.maxFreeTimes = 1;

		if (freeBuyData.boughtTimes < freeBuyData.maxFreeTimes) {
			if (freeBuyData.lastBuyTime == 0 || freeBuyData.lastBuyTime + freeBuyData.freeDuration <= TimeUtil.GetLocalTS ()) {
				freeBuyData.isFree = true;
			} else {
				freeBuyData.isFree = false;
			}
		} else {
			freeBuyData.isFree = false;
		}
		return freeBuyData;
	}
	/// <summary>
	/// Gets the store items.
	/// </summary>
	/// <returns>The store items.</returns>
	/// <param name="goodsList">Goods list.</param>
	public List <PurchaseItem> GetStoreItems (List<int[]> goodsList) {
		List <PurchaseItem> storeItems = new List<PurchaseItem> ();
		// Each non-null entry gives only its first element, used as a PurchaseItem id; null
		// entries are skipped. Example: [[10003,5], null, [10004]] yields the rows for 10003 and
		// 10004.
		for (int i = 0; i < goodsList.Count; i++) {
			if (goodsList [i] != null) {
				storeItems.Add (DAO<PurchaseItem>.GetById (goodsList [i] [0]));
			}
		}
		return storeItems;
	}
	/// <summary>
	/// 获取挑战商店消耗的钱
	/// </summary>
	/// <returns>The challenge store count.</returns>
	public int GetChallengeStoreCount () {
		// Reads module status 6 and keeps the last three decimal digits of int3, so int3 = 12005
		// returns 5. With no module row the result is 0. The next two methods do the same with
		// int2 and int1.
		PlayerModuleStatus module = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus (6);
		if (module != null) {
			int t = module.int3;
			return t % 1000;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// 获取pk每日奖励商店消耗的钱
	/// </summary>
	/// <returns>The PK daily store count.</returns>
	public int GetPKDailyStoreCount () {
		PlayerModuleStatus module = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus (6);
		if (module != null) {
			int t = module.int2;
			return t % 1000;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// 获取每日商店刷新的次数
	/// </summary>
	/// <returns>The mall daily refresh count.</returns>
	public int GetMallDailyRefreshCount () {
		PlayerModuleStatus module = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus (6);
		if (module != null) {
			return module.int1 % 1000;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// 通过礼包的ID获取里面包含的物品
	/// </summary>
	/// <returns>The awards by gift pack identifier.</returns>
	/// <param name="id">Identifier.</param>
	public List <AwardData> GetAwardsByGiftPackId (int id) {
		List <AwardData> awardsList = new List<AwardData> ();
		PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById (id);
		// An unknown id gives an empty list, not null.
		if (purchaseItem == null) {
			return awardsList;
		}
		// Reads fields item1_id to item10_id by reflection. The loop stops at the first missing
		// field or zero id, so slots after a gap are never read. Each present itemN_id needs
		// matching itemN_num and itemN_rev_id fields for GetValue to succeed. Example: item1_id
		// 501, item1_num 3 and item2_id 0 give one AwardData with id 501 and count 3.
		for (int i = 1; i <= 10; i++) {
			if (purchaseItem.GetType().GetField ("item" + i + "_id") == null) {
				break;
			}
			int t = Convert.ToInt32 (purchaseItem.GetType ().GetField ("item" + i + "_id").GetValue (purchaseItem));
			if (t == 0) {
				break;
			}
			AwardData awardData = new AwardData ();
			awardData.id = t;
			awardData.count = Convert.ToInt32 (purchaseItem.GetType ().GetField ("item" + i + "_num").GetValue (purchaseItem));
			awardData.rev = Convert.ToInt32 (purchaseItem.GetType ().GetField ("item" + i + "_rev_id").GetValue (purchaseItem));
			awardsList.Add (awardData);
		}
		return awardsList;
	}
	/// <summary>
	/// 显示次数(道具类扭蛋机)
	/// </summary>
	/// <returns>The show times of middle card buy one.</returns>
	public int GetShowTimesOfMiddleCardBuyOne () {
		// Starts at 10 and subtracts int4 of module status 6, so int4 = 3 shows 7. Without a
		// module row the result is 10. An int4 above 10 gives a negative count.
		int times = 10;
		PlayerModuleStatus module = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus (6);
		if (module != null) {
			times = 10 - module.int4;
		}
		return times;
	}
	/// <summary>
	/// 购买前判断钱是否足够
	/// </summary>
	/// <returns><c>true</c>, if money enough to purchase type was ised, <c>false</c> otherwise.</returns>
	/// <param name="purchaseItemId">Purchase item identifier.</param>
	public bool IsMoneyEnoughToPurchase (int purchaseItemId) {
		// The id must name an existing PurchaseItem. Its price_type, cast to PriceType, picks
		// which balance is fetched.
		var purchaseItem = DAO<PurchaseItem>.GetById (purchaseItemId);
		Assert.Be (purchaseItem != null, string.Format ("[StoreManager IsMoneyEnoughToPurchase] id = {0} Goods Is Not Exist ", purchaseItemId));
		int money = Singleton<UserRoleManager>.Instance.GetMoneyWithType ((PriceType)purchaseItem.price_type);
		// A non-zero discount multiplies the price; 0 means the full price is compared. Example:
		// price 100, discount 0 and balance 100 return true.
		if (purchaseItem.discount != 0) {
			return money >= purchaseItem.price * purchaseItem.discount;
		}
		return money >= purchaseItem.price;
	}

	/// <summary>
	/// 购买前判断钱是否匹配(带数量)
	/// </summary>
	/// <returns><c>true</c> if this instance is money enough to purchase  the specified purchaseItemId count; otherwise, <c>false</c>.</returns>
	public bool IsMoneyEnoughToPurchase (int purchaseItemId, int count) {
		var purchaseItem = DAO<PurchaseItem>.GetById (purchaseItemId);
		Assert.Be (purchaseItem != null, string.Format ("[StoreManager IsMoneyEnoughToPurchase] id = {0} Goods Is Not Exist ", purchaseItemId));
		int money = Singleton<UserRoleManager>.Instance.GetMoneyWithType ((PriceType)purchaseItem.price_type);
		if (purchaseItem.discount != 0) {
			// The cost is price × discount × count, or price × count when discount is 0. Example:
			// price 50, discount 0 and count 3 need a balance of at least 150.
			return money >= purchaseItem.price * purchaseItem.discount * count;
		}
		return money >= purchaseItem.price * count;
	}
	/// <summary>
	/// 购买前判断传入的类型和钱是否匹配
	/// </summary>
	/// <returns><c>true</c> if this instance is money enough ised the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	/// <param name="price">Price.</param>
	public bool IsMoneyEnough (PriceType type, int price) {
		// A plain comparison for one currency, with no PurchaseItem lookup.
		int money = Singleton<UserRoleManager>.Instance.GetMoneyWithType (type);
		return money >= price;
	}
	/// <summary>
	/// LockType_Achievement = 2, LockType_Stage = 1, LockType_Task = 3, NoType
	/// </summary>
	/// <returns>The lock purchase.</returns> 
	/// <param name="purchaseItemId">Purchase item identifier.</param>
	public PurchaseLock IsLockPurchase (int purchaseItemId) {
		bool isHaveItem = false;
		// Ownership check: any weaponDict entry whose weaponInfo.id equals the purchase id marks
		// the item as held.
		foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.weaponDict) {
			if (item.Value.weaponInfo.id == purchaseItemId) {
				isHaveItem = true;
				break;
			}
		}
		PurchaseLock __lock = new PurchaseLock ();
		var purchaseItem = DAO<PurchaseItem>.GetById (purchaseItemId);
		// Because && binds tighter than ||, this reads ((unlock_num == 0 and unlock_type != 3) and
		// WeaponInfo s_type != 3) or owned. If it is true, islock is true with NoType and num 0,
		// and the switch is skipped. Both a PurchaseItem row and a WeaponInfo row must exist for
		// the id.
		if ((purchaseItem.unlock_num == 0 && purchaseItem.unlock_type != 3) && DAO<WeaponInfo>.GetById (purchaseItemId).s_type != 3 || isHaveItem) {
			__lock.UnlockType = UnLockType.NoType;
			__lock.num = 0;
			__lock.islock = true;
			return __lock;
		}
		switch (purchaseItem.unlock_type) {
		// The achievement case fetches the player_achivement row whose achive_id equals
		// unlock_num. A Status above 1 sets islock false and puts the achievement id in num.
		// Otherwise islock is true and UnlockType is left unset.
		case 2: //成就
				T_PlayerAchivement _player = DAO<T_PlayerAchivement>.GetInfoWithCondition ("player_achivement", new object[]{
					"achive_id",
					purchaseItem.unlock_num
				});
			if (_player.Status > 1) {
				__lock.islock = false;
				__lock.UnlockType = UnLockType.LockType_Achievement;
				__lock.num = _player.Achive_id;
			} else {
				__lock.islock = true;
			}
			break;
		case 1: //前端根据通关次数关卡
			// islock takes the IsStageLevelWin result for stage unlock_num, and num carries that
			// stage.
			__lock.islock = Singleton<StageManager>.Instance.IsStageLevelWin (purchaseItem.unlock_num);
				__lock.UnlockType = UnLockType.LockType_Stage;
				__lock.num = purchaseItem.unlock_num;
			break;
		case 3: //任务解锁
				__lock.UnlockType = UnLockType.LockType_Task;
			__lock.islock = false;
			break;
		// Any other unlock_type value leaves the PurchaseLock as it was constructed.
		default:
			break;
		}
		// An item with WeaponInfo s_type 3 whose islock is true is rechecked against VIP status. A
		// VIP keeps islock true; anyone else gets islock false with LockType_VIP.
		if (__lock.islock && DAO<WeaponInfo>.GetById (purchaseItemId).s_type == 3) {
			if (Singleton<VipController>.Instance.isVip) {
				__lock.islock = true;
			} else {
				__lock.islock = false;
				__lock.UnlockType = UnLockType.LockType_VIP;
			}
		}
		return __lock;
	}
	/// <summary>
	/// 向服务器下单购买该商品
	/// </summary>
	/// <param name="goodsId">Goods identifier.</param>
	/// <param name="succ">Success.</param>
	/// <param name="err">Error.</param>
	public void ReqPurchaseGoods (int goodsId, bool isFree, int PurchaseItemCoinType, Action <List<AwardData>> succ, Action <int, string> err) {
        Dictionary<string, string> param = new Dictionary<string, string> ();
		// The id value is "goodsId=quantity", here always quantity 1, for example "10003=1".
		param.Add ("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("id", string.Format ("{0}={1}", goodsId, 1));
		param.Add ("Type", PurchaseItemCoinType.ToString ());

		ShopPurchaseService.Instance.shopPurchase (param, succData => {
			Debug.Log ("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson ());
			// The success payload is turned back into JSON and mapped to AwardData objects. succ
			// is called only when it is non-null.
			List <AwardData> awardsList = JsonMapper.ToObject <List <AwardData>> (succData.ToJson ());
			if (succ != null) {
				succ (awardsList);
			}
			var purchaseItem = DAO<PurchaseItem>.GetById (goodsId);
		}, null, null);
	}

	/// <summary>
	/// 向服务器下单购买该商品(带数量)
	/// </summary>
	/// <param name="goodsId">Goods identifier.</param>
	/// <param name="succ">Success.</param>
	/// <param name="err">Error.</param>
	public void ReqPurchaseGoodswithCount (int goodsId, int count, bool isFree, int PurchaseItmeCoinType,float Discount, Action <List<AwardData>> succ, Action <int, string> err) {
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("id", string.Format ("{0}={1}", goodsId, count));
		param.Add ("Type", PurchaseItmeCoinType.ToString ());
		// The discount is sent as the float's ToString text. Here succ is called without a null
		// check, so callers must pass one.
		param.Add ("discount", Discount.ToString ());
		ShopPurchaseService.Instance.shopPurchase (param, succData => {
			Debug.Log ("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson ());
			List <AwardData> awardsList = JsonMapper.ToObject <List <AwardData>> (succData.ToJson ());
			succ (awardsList);
			var purchaseItem = DAO<PurchaseItem>.GetById (goodsId);
		}, null, null);
	}
	/// <summary>
	/// 向服务器下单购买该商品(带数量)
	/// </summary>
	/// <param name="goodsId">Goods identifier.</param>
	/// <param name="succ">Success.</param>
	/// <param name="err">Error.</param>
	public void ReqPurchaseGoodswithCount (int goodsId, int count, bool isFree, int PurchaseItmeCoinType, Action <List<AwardData>> succ, Action <int, string> err) {
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("id", string.Format ("{0}={1}", goodsId, count));
		param.Add ("Type", PurchaseItmeCoinType.ToString ());
		// A discount of "0" is sent only when isFree is true; otherwise the request has no
		// discount key.
		if (isFree) {
			param.Add ("discount", "0");
		}

		ShopPurchaseService.Instance.shopPurchase (param, succData => {
			Debug.Log ("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson ());
			List <AwardData> awardsList = JsonMapper.ToObject <List <AwardData>> (succData.ToJson ());
			// As in the float overload, succ is called without a null check.
			succ (awardsList);
			var purchaseItem = DAO<PurchaseItem>.GetById (goodsId);
		}, null, null);
	}

	/// <summary>
	/// 拉取商品列表
	/// </summary>
	/// <param name="store">Store.</param>
	/// <param name="subStore">Sub store.</param>
	/// <param name="succ">Success.</param>
	/// <param name="err">Error.</param>
	public void ReqShopGoodsList (StoreType store, SubStoreType subStore, Action <List<int[]>> succ, Action <int, string> err) {
		var param = new Dictionary<string, string> ();
		param.Add ("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
		// The store and sub-store enums are sent as their integer values.
		param.Add ("type", string.Empty + (int)store);
		param.Add ("stype", string.Empty + (int)subStore);

		GetShopListService.Instance.shopList (param, succData => {
			// The reply becomes a list of int arrays, the shape GetStoreItems reads by taking
			// element 0 of each array as a PurchaseItem id.
			List <int[]> goodsList = JsonMapper.ToObject <List <int[]>> (succData.ToJson ());
			succ (goodsList);
		}, null, null);
	}
	/// <summary>
	/// Pops the not enough money view.
	/// </summary>
	/// <param name="type">Type.</param>
	public void PopNotEnoughMoneyView (PriceType type) {
		// PK and challenge coins return without any popup.
		if (type == PriceType.PKCoin) {
			return;
		} else if (type == PriceType.ChlgCoin) {
			return;
		}
		// Gold and Diamond take their text from Equip009; any other type keeps an empty content
		// string.
		string str = string.Empty;
		bool isGold = true;
		if (type == PriceType.Gold) {
			str = Localization.Instance.GetText ("Equip009");
			isGold = true;
		}
		if (type == PriceType.Diamond) {
			str = Localization.Instance.GetText ("Equip009");
			isGold = false;
		}
		// A one-button popup with a close X; both button actions are empty lambdas.
		SimplePopPage.Options options = new SimplePopPage.Options ();
		options.style = SimplePopPage.Style.OneBtn;
		options.content = str;
		options.needX = true;
		options.tipRBtn = isGold ? Localization.Instance.GetText ("Equip027") : Localization.Instance.GetText ("Equip027");
		options.actionRBtn = () => {
		
		};
		options.actionLBtn = () => {
	
		};
		Singleton<HudManager>.Instance.PopSimplePopView (options);
	}

	/// <summary>
	/// 恢复商品
	/// </summary>
	public void RecoveryPurchese () {
		Debug.Log ("RecoervySkuCnt!!!!!!!" + RecoervySku.Count);

		// Each queued SKU is handled in turn. The requests are only sent, not awaited, before the
		// list is cleared below.
		if (RecoervySku != null && RecoervySku.Count > 0) {
			for (int i = 0; i < RecoervySku.Count; i++) {
				// One specific SKU also sends a module_state update of type 401, with Int_1 set to
				// 1 and Int_2 to Int_6 set to 0. Its reply is ignored.
				if (RecoervySku [i] == "sniper.honor.real3d.shooter.assassin.free.android.ads") {
					// 分析点
					Dictionary<string, string> p1 = new Dictionary<string, string> ();
					p1.Add ("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
					p1.Add ("type", "401");
					p1.Add ("Int_1", "1");
					p1.Add ("Int_2", "0");
					p1.Add ("Int_3", "0");
					p1.Add ("Int_4", "0");
					p1.Add ("Int_5", "0");
					p1.Add ("Int_6", "0");
					module_state.Instance.UpdateModule_State (p1, date => {
						
					}, null, null);

				}
				Debug.Log ("RecoervyGooooooooooooooooood");
				Dictionary<string,string> purchaseParam = new Dictionary<string, string> ();
				purchaseParam.Add ("playerId", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ());
				List<Recharge> recharges = DAO<Recharge>.GetAllInfos ("Recharge");
				// The Recharge row is the one whose google_play column equals the SKU. An SKU with
				// no such row gets no purchase request.
				Recharge r = recharges.Find (p => p.google_play == RecoervySku [i]);

				if (r != null) {
					purchaseParam.Add ("gp", r.id.ToString ());
					// isFirstTime is sent as 1 when GetFirstSku returns true, and that SKU is then
					// passed to RecordSku; otherwise 0 is sent.
					if (module_state.Instance.GetFirstSku (RecoervySku [i])) {
						purchaseParam.Add ("isFirstTime", "1");
						module_state.Instance.RecordSku (RecoervySku [i]);
					} else {
						purchaseParam.Add ("isFirstTime", "0");
					}
					// Both outcomes hide the full-screen wait view; only success then calls
					// CloudSaveService.GetSaveDate.
					DBuyService.Instance.dBuy (purchaseParam, data => {
						Singleton<HudManager>.Instance.HideWaitViewFull ();
						CloudSaveService.Instance.GetSaveDate ();
					}, ec => {
						Singleton<HudManager>.Instance.HideWaitViewFull ();
					}, null);
				}
			}

		}
		// Runs even for an empty list, so every call leaves RecoervySku empty.
		RecoervySku.Clear ();
	}
	/// <summary>
	/// 检测道具够不够
	/// </summary>
	/// <returns><c>true</c>, if not enough money view was popd, <c>false</c> otherwise.</returns>
	/// <param name="_purchaseItem">Purchase item.</param>
	public bool PopNotEnoughMoneyView (PurchaseItem _purchaseItem) {
		// Returns true when the balance covers one unit. Otherwise it shows the money-not-enough
		// view for this item with quantity 1 and returns false.
		if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase (_purchaseItem.id)) {
			string str = string.Empty;
			if (_purchaseItem.price_type == 1) {
				str = "Equip009";
			} else {
				str = "Equip010";
			}
			Singleton<HudManager>.Instance.PopMoneyNotEnough (_purchaseItem, 1);
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// 获得当前关卡阵容
	/// </summary>
	/// <returns>The current chapter gold weapon.</returns>
	public WeaponData GetCurrentChapterGoldWeapon () {
		// Returns the first weapon in localAllWeaponDic, in enumeration order, that has s_type 1
		// and belongs to the newest unlocked chapter, or null if none does. The two methods below
		// add weaponInfo.type 5 and type 2 to the same test.
		foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.localAllWeaponDic) {
			if (item.Value.weaponInfo.s_type == 1 && item.Value.weaponInfo.chapter_id == FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked ()) {
				return item.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// 获得当前关卡的散弹枪
	/// </summary>
	/// <returns>The current chapter shot gun gold weapon.</returns>
	public WeaponData GetCurrentChapterShotGunGoldWeapon () {
		foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.localAllWeaponDic) {
			if (item.Value.weaponInfo.s_type == 1 && item.Value.weaponInfo.chapter_id == FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked () && item.Value.weaponInfo.type == 5) {
				return item.Value;
			}
		}
		return null;
	}

    /// <summary>
	/// 获得当前关卡的狙击枪
	/// </summary>
	/// <returns>The current chapter sniper gold weapon.</returns>
    public WeaponData GetCurrentChapterSniperGoldWeapon()
    {
        foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.localAllWeaponDic)
        {
            if (item.Value.weaponInfo.s_type == 1 && item.Value.weaponInfo.chapter_id == FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked() && item.Value.weaponInfo.type == 2)
            {
                return item.Value;
            }
        }
        return null;
    }

	public WeaponData GetUnlockWeaponMaxPower () {
		// The starting weapon must be non-null, since its _purchaseItem.order is read. A type 2
		// weapon whose lock result has islock true or UnlockType 0 replaces the pick only when its
		// order is strictly higher. Example: a start order of 4 with candidates 6 and 5 ends at 6.
		WeaponData playersHeightPowerWeapon = Singleton<StorageManager>.Instance.heightPowerofPlayersWeapon ();
		foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.localAllWeaponDic) {
			// The dictionary keys are used as ids, and each key needs both a PurchaseItem row and
			// a WeaponInfo row.
			var purchaseItem = DAO<PurchaseItem>.GetById (item.Key);
			PurchaseLock purchaseLock = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase (purchaseItem.id);
			WeaponInfo _info = DAO<WeaponInfo>.GetById (purchaseItem.id);
			if (_info.type == 2) {
				if (purchaseLock.islock || (int)purchaseLock.UnlockType == 0) {
					if (playersHeightPowerWeapon._purchaseItem.order < item.Value._purchaseItem.order) {
						playersHeightPowerWeapon = item.Value;
					}
				}
			}
		}
		return playersHeightPowerWeapon;
	}

	public WeaponData GetUnlockShotGunWeaponMaxPower () {
		// Same selection as GetUnlockWeaponMaxPower, seeded from the shotgun variant and limited
		// to WeaponInfo type 5.
		WeaponData playersHeightPowerWeapon = Singleton<StorageManager>.Instance.heightPowerofPlayersWeaponForShotGun ();
		foreach (KeyValuePair<int, WeaponData> item in Singleton<StorageManager>.Instance.localAllWeaponDic) {
			var purchaseItem = DAO<PurchaseItem>.GetById (item.Key);
			PurchaseLock purchaseLock = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase (purchaseItem.id);
			WeaponInfo _info = DAO<WeaponInfo>.GetById (purchaseItem.id);
			if (_info.type == 5) {
				if (purchaseLock.islock || (int)purchaseLock.UnlockType == 0) {
					if (playersHeightPowerWeapon._purchaseItem.order < item.Value._purchaseItem.order) {
						playersHeightPowerWeapon = item.Value;
					}
				}
			}
		}
		return playersHeightPowerWeapon;
	}

	public int GetActivityWeapon () {
		List<WeaponInfo> _list = DAO<WeaponInfo>.GetAllInfos ("WeaponInfo");
		// The first choice is the s_type 4 weapon whose chapter_id is one more than the newest
		// unlocked chapter; for example, chapter 3 unlocked picks one from chapter 4.
		WeaponInfo __activeInfo = _list.Find (wii => wii.s_type == 4 && wii.chapter_id - 1 == FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked ());
		if (__activeInfo == null) {
			// The fallback takes the s_type 2 weapon of the newest chapter with the highest
			// PurchaseItem price, and ties keep the earlier entry. At least one such weapon must
			// exist for _temp[0]. Example: prices 300, 500, 500 pick the second.
			List<WeaponInfo> _temp = _list.FindAll (info => info.s_type == 2 && info.chapter_id == FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked ());
			WeaponInfo _wii = _temp [0];
			if (_temp.Count > 1) {
				for (int i = 1; i < _temp.Count; i++) {
					PurchaseItem _orgPurchaseItem = DAO<PurchaseItem>.GetById (_wii.id);
					PurchaseItem _compPurchaseItem = DAO<PurchaseItem>.GetById (_temp [i].id);
					if (_compPurchaseItem.price > _orgPurchaseItem.price) {
						_wii = _temp [i];
					}
				}
			}
			return _wii.id;
		} else {
			return __activeInfo.id;
		}
	}
	#endregion
}
