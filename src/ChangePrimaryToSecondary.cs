/*
 * Swaps a player's primary and secondary loadout: ChangeType 0 swaps weapons, and any other number
 * swaps skills. The current IDs come from UserRoleManager's cached role data rather than from the
 * force record. Each referenced row is looked up and given the opposite slot marker (1 for
 * primary, 2 for secondary). The player_force row is then rewritten with the swapped IDs, and
 * every changed row goes out through DataManager.handleData under sync.update.
 */
using System.Collections.Generic;
using LitJson;
using System;
using Outset;
using FrameWork;

public class ChangePrimaryToSecondary {

	public ChangePrimaryToSecondary ()	{	}
	private static ChangePrimaryToSecondary _instance = null;

	public static ChangePrimaryToSecondary Instance {
		get {
			if (_instance == null) {
				_instance = new ChangePrimaryToSecondary ();
			}

			return _instance;
		}
	}

	public void ChangePrimaryAndSecondary(Dictionary<string, string> requestParam, Action<JsonData> succ)	{		
		string changeType = string.Empty;
		requestParam.TryGetValue ("ChangeType", out changeType);

		string PlayerIDStr = string.Empty;
		requestParam.TryGetValue ("pid", out PlayerIDStr);

		JsonData response = new JsonData ();
		JsonData dataArray = new JsonData ();

		if (string.IsNullOrEmpty (changeType) || string.IsNullOrEmpty (PlayerIDStr)) {
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);
			return;
		}

		int playId = int.Parse (PlayerIDStr);
		// int.Parse throws on a non-numeric ChangeType or pid, so either fails before any lookup.
		int changeTypeI = int.Parse (changeType);

		T_PlayerForce force = DAO<T_PlayerForce>.GetInfoWithCondition ("player_force", "player_id", playId);

		JsonData jd1, jd2;

		if (changeTypeI == 0)
		{
			int WeaponPrimary = 0;
			int WeaponSencond = 0;

			WeaponPrimary = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
			WeaponSencond = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondary;
			
			T_PlayerWeapon playerWeapon1 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", WeaponPrimary);
			T_PlayerWeapon playerWeapon2 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", WeaponSencond);

			// When only one weapon record exists, only that one is marked and serialized; when
			// neither exists no weapon row is sent, but the force IDs below are still swapped.
			if (playerWeapon1 != null && playerWeapon2 != null) {
				playerWeapon1.equiped = 2;
				playerWeapon2.equiped = 1;
				
				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_weapon;
				jd1 ["data"] = playerWeapon1.ToString ();
				dataArray.Add (jd1);
			
				JsonData jd2s = new JsonData ();
				jd2s ["tbl"] = Constant.tbl_player_weapon;
				jd2s ["data"] = playerWeapon2.ToString ();
				dataArray.Add (jd2s);

			} else if (playerWeapon1 == null && playerWeapon2 != null) {
				playerWeapon2.equiped = 1;
				
				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_weapon;
				jd1 ["data"] = playerWeapon2.ToString ();
				dataArray.Add (jd1);

			} else if (playerWeapon1 != null && playerWeapon2 == null) {
				playerWeapon1.equiped = 2;

				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_weapon;
				jd1 ["data"] = playerWeapon1.ToString ();
				dataArray.Add (jd1);
			}
						
			// These assignments run whatever was found, so e.g. primary 3 and secondary 7 become
			// PrimaryWeapon 7 and SecondaryWeapon 3 even when a weapon record is absent.
			force.PrimaryWeapon = WeaponSencond;
			force.SecondaryWeapon = WeaponPrimary;
			
			jd1 = new JsonData ();
			jd1 ["tbl"] = Constant.tbl_player_force;
			jd1 ["data"] = force.ToString ();
			dataArray.Add (jd1);
		}
		else
		{
			int primarySkill = 0;
			int secondarySkill = 0;
			primarySkill = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill;
			secondarySkill = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill;
			
			T_PlayerConsumable pConsumable1 = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "prop_id", primarySkill);
			T_PlayerConsumable pConsumable2 = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "prop_id", secondarySkill);

			// For skills the force fields are set inside each case: with primary skill 11 and
			// secondary 22, Primaryskill becomes 22 and Secondaryskill 11, consumable 11 gets
			// Equiped 2 and consumable 22 gets Equiped 1.
			if (pConsumable1 != null && pConsumable2 != null) {
				pConsumable1.Equiped = 2;
				pConsumable2.Equiped = 1;
				
				force.Primaryskill = pConsumable2.Prop_id;
				force.Secondaryskill = pConsumable1.Prop_id;
				
				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_consumable;
				jd1 ["data"] = pConsumable1.ToString ();
				dataArray.Add (jd1);

				jd2 = new JsonData ();
				jd2 ["tbl"] = Constant.tbl_player_consumable;
				jd2 ["data"] = pConsumable2.ToString ();
				dataArray.Add (jd2);

			} else if (pConsumable2 != null && pConsumable1 == null) {
								
				// A lone secondary skill moves up to primary, and the secondary slot is cleared to
				// 0.
				force.Primaryskill = pConsumable2.Prop_id;
				force.Secondaryskill = 0;
				
				pConsumable2.Equiped = 1;
				
				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_consumable;
				jd1 ["data"] = pConsumable2.ToString ();
				dataArray.Add (jd1);

			} else if (pConsumable1 != null && pConsumable2 == null) {
				// The mirror case: a lone primary skill moves down to secondary, and primary is
				// cleared to 0.
				force.Secondaryskill = pConsumable1.Prop_id;
				force.Primaryskill = 0;

				pConsumable1.Equiped = 2;
				
				jd1 = new JsonData ();
				jd1 ["tbl"] = Constant.tbl_player_consumable;
				jd1 ["data"] = pConsumable1.ToString ();
				dataArray.Add (jd1);
			}

			// If neither skill record exists, the force skill fields keep their values, but the
			// force row is still sent.
			jd1 = new JsonData ();
			jd1 ["tbl"] = Constant.tbl_player_force;
			jd1 ["data"] = force.ToString ();
			dataArray.Add (jd1);
		}

		JsonData sync = new JsonData ();

		response ["ec"] = 0;
		sync ["update"] = dataArray;
		response ["sync"] = sync;
		
		DataManager.Instance.handleData (response, true, false, succ);
	}
}
