/*
 * Puts a weapon into a player's primary slot and releases the weapon it replaces. Only who 0, the
 * player's own force record, is acted on; larger who values add no rows. The chosen weapon must
 * exist and must not already be equipped. It is marked equiped 1 and stored as PrimaryWeapon, and
 * the previous primary, if its record exists, is marked 0. The force row, the new weapon row and
 * the old weapon row are synced in that order through DataManager.handleData.
 */
using System.Collections.Generic;
using LitJson;
using System;
using Outset;

public class ChangeWeaponService
{
	public ChangeWeaponService ()	{}
	
	private static ChangeWeaponService _instance = null;
	public static ChangeWeaponService Instance {
		get {
			if (_instance == null) {
				_instance = new ChangeWeaponService ();
			}
			return _instance;
		}
	}

	public void changeWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ)	{		
		string typeStr = string.Empty;
		requestParam.TryGetValue ("type", out typeStr);

		string whoStr = string.Empty;
		requestParam.TryGetValue ("who", out whoStr);

		string WeaponStr = string.Empty;
		requestParam.TryGetValue ("id", out WeaponStr);

		string playerIdStr = string.Empty;
		requestParam.TryGetValue("pid", out playerIdStr);

		JsonData response = new JsonData ();
		JsonData dataArray = new JsonData ();

		if (string.IsNullOrEmpty (typeStr) || string.IsNullOrEmpty (whoStr) || string.IsNullOrEmpty (WeaponStr) || string.IsNullOrEmpty (playerIdStr)) {
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			return;
		}

		int who = int.Parse(whoStr);
		int playerId = int.Parse(playerIdStr);
		int forceId = int.Parse(playerIdStr);
		int weaponId = int.Parse(WeaponStr);
		int type = int.Parse(typeStr);

		if (type != 1 && type != 7) {
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			
			return;
		}

		int oldWeaponId = 0;
		int oldSecondaryWeapId = 0;
		
		T_PlayerWeapon weapon = null;
		T_PlayerWeapon weaponNot = null;

		JsonData jd = new JsonData ();
		if (who == 0)
		{
			T_PlayerForce force = DAO<T_PlayerForce>.GetInfoWithCondition ("player_force", "player_id", forceId);
			// A missing force record answers ec 2, and no weapon is touched.
			if(force == null)
			{
				response ["ec"] = 2;
				DataManager.Instance.handleData (response, true, false, succ);
				return;
			}
			
			if (type == 1)
			{
				weapon = DAO<T_PlayerWeapon>.GetInfoWithCondition ("player_weapon", "id", weaponId);
				
				// An equiped value above 0 means the weapon already sits in a slot, so it cannot
				// be picked again.
				if(weapon == null || weapon.equiped > 0) {
					response ["ec"] = 10000;
					DataManager.Instance.handleData (response, true, false, succ);
					return;
				}
				
				// The old primary id is kept so its weapon record can be released after the new
				// one is serialized.
				oldWeaponId = force.PrimaryWeapon;
				
				weapon.equiped = 1;
				force.PrimaryWeapon = weaponId;
			}
			else if (type == 2)
			{
				weaponNot = DAO<T_PlayerWeapon>.GetInfoWithCondition ("player_weapon", "id", weaponId);
				if(weaponNot == null || weaponNot.equiped > 0) {
					response ["ec"] = 10000;
					DataManager.Instance.handleData (response, true, false, succ);
					return;
				}
				
				oldSecondaryWeapId = force.SecondaryWeapon;
				
				weaponNot.equiped = 1;
				force.SecondaryWeapon = weaponId;
			}
			
			jd = new JsonData ();
			jd ["tbl"] = Constant.tbl_player_force;
			jd ["data"] = force.ToString ();
			dataArray.Add (jd);
		} else if (who >= 1) {
			//先备用，敌人也装备武器
		}
		
		response ["ec"] = 0;
		JsonData sync = new JsonData ();
		
		// weapon is still null when who is not 0, so no weapon rows are added in that case.
		if (type == 1 && weapon != null)
		{
			JsonData jd1 = new JsonData ();
			jd1 ["tbl"] = Constant.tbl_player_weapon;
			jd1 ["data"] = weapon.ToString ();
			
			dataArray.Add (jd1);
			
			// The new weapon is serialized before weapon is reused here, so loading the old id
			// does not alter the row already queued.
			weapon = DAO<T_PlayerWeapon>.GetInfoWithCondition ("player_weapon", "id", oldWeaponId);
			
			// A slot that held nothing (id 0) or an unknown id finds no record; a blank object is
			// assigned, and no release row is added.
			if(weapon == null) {
				weapon = new T_PlayerWeapon ();
			} else {
				weapon.equiped = 0;
				
				jd1 = new JsonData();
				jd1["tbl"] = Constant.tbl_player_weapon;
				jd1["data"] = weapon.ToString();
				dataArray.Add(jd1);
			}
		}
		else if(type == 2)
		{
			JsonData jd1 = new JsonData();
			jd1["tbl"] = Constant.tbl_player_weapon;
			jd1["data"] = weapon.ToString();
			dataArray.Add(jd1);

			weapon = DAO<T_PlayerWeapon>.GetInfoWithCondition ("player_weapon", "id", oldSecondaryWeapId);
			
			if(weapon == null) {
				weapon = new T_PlayerWeapon ();
			}
			
			weapon.equiped = 0;
			
			jd1 = new JsonData();
			jd1["tbl"] = Constant.tbl_player_weapon;
			jd1["data"] = weapon.ToString();
			dataArray.Add(jd1);
		}
		else
		{
		}
		
		sync ["update"] = dataArray;
		response ["sync"] = sync;
		
		DataManager.Instance.handleData (response, true, false, succ);
	}
}
