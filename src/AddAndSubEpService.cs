/*
 * Adjusts a player's energy (ep) and its cap (ep_update) in the locally loaded player record, then
 * reports the changed row through DataManager.handleData. Each public method reads pid from the
 * request, answers ec 10000 if it is missing, and loads the T_Player by id. AddTotalEp and
 * AddAndSubEp take the cap from the VIP card when VipController reports VIP, otherwise from the
 * static EnergyMax value. A success response carries ec 0, with the serialized player row under
 * both data and sync.update.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using Outset;
using FrameWork;
using FrameWork.Commercialization;

public class AddAndSubEpService
{
	public AddAndSubEpService ()	{	}

	private static AddAndSubEpService _instance = null;
	/// <summary>
	/// Created on first access and reused for every later call through Instance.
	/// </summary>
	public static AddAndSubEpService Instance {
		get {
			if (_instance == null) {
				_instance = new AddAndSubEpService ();
			}
			return _instance;
		}
	}

	public void AddTotalEp (Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null) {
		
		JsonData response = new JsonData ();
		string pid = "";
		// TryGetValue sets pid to null when the key is absent, so the IsNullOrEmpty test catches
		// both a missing pid and an empty one.
		requestParam.TryGetValue ("pid", out pid);
		
		if(string.IsNullOrEmpty(pid)) {
			
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			
			return;
		}
		
		JsonData dataArray = new JsonData ();
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", "id", pid);
		VipController vc = Singleton<VipController>.Instance;

		// Only the non-VIP path lowers ep to fit the new cap, and the VIP path leaves ep
		// unchanged; e.g. with EnergyMax 100, a non-VIP ep of 120 drops to 100.
		if (vc.isVip) {
			player.ep_update = (int)vc.currentCard.energyMax;
		} else {
			player.ep_update = (int)Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.EnergyMax);

			if (player.ep > player.ep_update) {
				player.ep =player.ep_update;
			}
		}
		
		JsonData playerUpdateData = new JsonData ();
		playerUpdateData ["tbl"] = Constant.tbl_player;
		playerUpdateData ["data"] = player.ToString ();
		dataArray.Add (playerUpdateData);
		
		response ["ec"] = 0;
		JsonData sync = new JsonData ();
		sync ["update"] = dataArray;
		response ["data"] = dataArray;
		response ["sync"] = sync;
		DataManager.Instance.handleData (response, true, false, succ);
	}

	public void AddEpCallBack (Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null) {
		
		JsonData response = new JsonData ();
		string pid = "";
		requestParam.TryGetValue ("pid", out pid);
		
		if(string.IsNullOrEmpty(pid)) {
			
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			
			return;
		}
		
		JsonData dataArray = new JsonData ();
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", "id", pid);
		VipController vc = Singleton<VipController>.Instance;

		// Refills ep to the cap: a VIP first gets ep_update reset from the card, while a non-VIP
		// is filled to whatever ep_update the record already holds.
		if (vc.isVip) {
			player.ep_update = (int)vc.currentCard.energyMax;
			player.ep = player.ep_update;
		} else {
			player.ep = player.ep_update;
		}
		
		JsonData playerUpdateData = new JsonData ();
		playerUpdateData ["tbl"] = Constant.tbl_player;
		playerUpdateData ["data"] = player.ToString ();
		dataArray.Add (playerUpdateData);
		
		response ["ec"] = 0;
		JsonData sync = new JsonData ();
		sync ["update"] = dataArray;
		response ["data"] = dataArray;
		response ["sync"] = sync;
		DataManager.Instance.handleData (response, true, false, succ);
	}

	public void AddAndSubEp(IDictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)	{
		JsonData response = new JsonData();
		
		string num;
		requestParam.TryGetValue("num", out num);
		
		string pid;
		requestParam.TryGetValue("pid", out pid);
		
		if(string.IsNullOrEmpty(num) || string.IsNullOrEmpty(pid)) {
			response["ec"] = 10000;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		
		JsonData dataArray = new JsonData();
		T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
		int energyMax = 0;

		VipController vc = Singleton<VipController>.Instance;
		if (vc.isVip) {
			energyMax = (int)vc.currentCard.energyMax;
		} else {
			energyMax = (int)Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.EnergyMax);
		}

		// The branches run in order, so the ep_update cap wins before the zero floor and
		// energyMax. With ep_update 100 and energyMax 40: ep 90 plus 20 gives 100; ep 30 minus 50
		// gives 0; ep 30 plus 20 gives 40; ep 10 plus 5 gives 15. int.Parse throws on a
		// non-numeric num.
		if(player.ep + int.Parse(num) >= player.ep_update) {
			player.ep = player.ep_update;
		}
		else if(player.ep + int.Parse(num) <= 0) {
			player.ep = 0;
		}
		else if(player.ep+int.Parse(num) >= energyMax) {
			player.ep = energyMax;
		}
		else {
			player.ep += int.Parse(num);
		}
		
		JsonData playerUpdateData = new JsonData();
		playerUpdateData["tbl"] = Constant.tbl_player;
		playerUpdateData["data"] = player.ToString();
		dataArray.Add(playerUpdateData);
		
		response["ec"] = 0;
		JsonData sync = new JsonData();
		sync["update"] = dataArray;
		response["data"] = dataArray;
		response["sync"] = sync;
		DataManager.Instance.handleData(response, true, false, succ);
	}
}
