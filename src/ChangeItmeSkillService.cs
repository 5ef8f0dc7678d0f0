/*
 * Equips a consumable skill into one of three slots, or unequips it; slots 1, 2 and 3 map to
 * Primaryskill, Secondaryskill and TertiarySkill on the player's force record. The request gives
 * the slot, the item's prop id, the player id and a count. The item must exist, must not sit in
 * another slot, and the count may not exceed what is held. A nonzero count moves the item into the
 * slot and unequips whatever consumable held that slot before, while a zero count empties the
 * slot. The force row, the item row and any displaced item's row are sent through
 * DataManager.handleData.
 */
using System.Collections.Generic;
using LitJson;
using System;
using Outset;

public class ChangeItmeSkillService {

	public ChangeItmeSkillService ()	{	}
	private static ChangeItmeSkillService _instance = null;

	public static ChangeItmeSkillService Instance {
		get {
			if (_instance == null) {
				_instance = new ChangeItmeSkillService ();
			}

			return _instance;
		}
	}

	public void ChangeSkill(Dictionary<string, string> requestParam, Action<JsonData> succ)	{	
		string equipedStr = string.Empty;
		requestParam.TryGetValue ("equiped", out equipedStr);

		string WeaponStr = string.Empty;
		requestParam.TryGetValue ("id", out WeaponStr);

		string playerIdStr = string.Empty;
		requestParam.TryGetValue("pid", out playerIdStr);

		string equipedCount = string.Empty;
		requestParam.TryGetValue("equipedCount", out equipedCount);

		JsonData response = new JsonData ();

		if (string.IsNullOrEmpty (equipedStr) || string.IsNullOrEmpty (WeaponStr) || string.IsNullOrEmpty (playerIdStr) || string.IsNullOrEmpty (equipedCount)) {

			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			return;
		}

		int playerId = int.Parse(playerIdStr);
		// The force record is keyed by player_id, so the player id also serves as its lookup key.
		int forceId = int.Parse(playerIdStr);
		int weaponId = int.Parse(WeaponStr);
		int equipedI = int.Parse(equipedStr);
		int equipedCountI = int.Parse (equipedCount);

		if (equipedI != 1 && equipedI != 2 && equipedI != 3) {
			
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			return;
		}

		JsonData dataArray = new JsonData ();

		T_PlayerForce force =DAO<T_PlayerForce>.GetInfoWithCondition ("player_force", "player_id", forceId);
		int oldPropId = 0;

		T_PlayerConsumable pconsumable = null;

		T_PlayerConsumable oldConsumable = null;

		pconsumable = DAO<T_PlayerConsumable>.GetInfoWithCondition ("player_consumable", "prop_id", weaponId);

		// Finds the consumable currently marked with this slot number, so it can be unequipped
		// once the new item takes the slot.
		oldConsumable = DAO<T_PlayerConsumable>.GetInfoWithCondition ("player_consumable", "equiped", equipedI);
		
		if (pconsumable == null)
		{
			response["ec"] = 10000;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		
		// Equiped 0 means the item is in no slot; an item already in this same slot passes, so
		// equipping it again is allowed.
		if (pconsumable.Equiped > 0 && pconsumable.Equiped != equipedI)
		{
			response["ec"] = 201;
			DataManager.Instance.handleData(response, true, false, succ);
			
			return;
		}
		
		if (equipedCountI > pconsumable.Count)
		{
			response["ec"] = 702;
			DataManager.Instance.handleData(response, true, false, succ);
			
			return;
		}
		
		if (equipedCountI != 0)
		{
			pconsumable.Equiped = equipedI;
			
			// Only the equip path records the old prop id; on unequip oldPropId stays 0, so no
			// third row is produced.
			if(oldConsumable == null) {
				oldPropId = 0;
			} else {
				oldPropId = oldConsumable.Prop_id;
			}
			
			if(equipedI == 1) {
				force.Primaryskill = pconsumable.Prop_id;
			} else if(equipedI == 2) {
				force.Secondaryskill = pconsumable.Prop_id;
			} else {
				force.TertiarySkill = pconsumable.Prop_id;
			}
		}
		else
		{
			pconsumable.EquipedCount = 0;
			pconsumable.Equiped = 0;
			
			if(equipedI == 1) {
				force.Primaryskill = 0;
			} else if(equipedI == 2) {
				force.Secondaryskill = 0;
			} else {
				force.TertiarySkill = 0;
			}
		}
		
		response ["ec"] = 0;
		
		JsonData updateWeapon = new JsonData ();
		updateWeapon ["tbl"] = Constant.tbl_player_force;
		updateWeapon ["data"] = force.ToString ();
		dataArray.Add (updateWeapon);
		
		JsonData updateOld = new JsonData ();
		updateOld ["tbl"] = Constant.tbl_player_consumable;
		updateOld ["data"] = pconsumable.ToString ();
		dataArray.Add (updateOld);
		
		// Skipped when the slot was empty or already held this item; e.g. if slot 2 holds prop 5
		// and prop 8 is equipped, prop 5 is reset to Equiped 0 and EquipedCount 0.
		if (oldPropId != 0 && oldPropId != pconsumable.Prop_id)
		{
			pconsumable = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "prop_id", oldPropId);
			
			if(pconsumable != null)
			{
				pconsumable.Equiped = 0;
				pconsumable.EquipedCount = 0;
				
				JsonData updateWeapon1 = new JsonData ();
				updateWeapon1 ["tbl"] = Constant.tbl_player_consumable;
				updateWeapon1 ["data"] = pconsumable.ToString ();
				dataArray.Add (updateWeapon1);

			}
		}

		JsonData sync = new JsonData ();
		sync ["update"] = dataArray;
		response ["sync"] = sync;

		DataManager.Instance.handleData (response, true, false, succ);
	}
}
