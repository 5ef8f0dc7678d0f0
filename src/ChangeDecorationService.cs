/*
 * Sets a player's skin, hat and mask from a request that pairs slot positions with decoration IDs.
 * Every entry is checked first (an owned decoration and a position from 1 to 3), and only then are
 * the player fields assigned, so a rejected request leaves those fields as they were. The updated
 * player row goes back through DataManager.handleData under sync.update.
 */
using System.Collections.Generic;
using LitJson;
using System;
using Outset;

public class ChangeDecorationService
{
	public ChangeDecorationService ()	{}

	private static ChangeDecorationService _instance = null;
	public static ChangeDecorationService Instance {
		get {
			if (_instance == null) {
				_instance = new ChangeDecorationService ();
			}
			return _instance;
		}
	}

	public void changeDecoration(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null) {
		JsonData response = new JsonData ();

		string decorationInfo;
		requestParam.TryGetValue ("id", out decorationInfo);

		string pid;
		requestParam.TryGetValue("pid", out pid);

		if (string.IsNullOrEmpty (decorationInfo) || string.IsNullOrEmpty (pid)) {
			response ["ec"] = 10000;
			DataManager.Instance.handleData (response, true, false, succ);

			return;
		}

		// The parsed dictionary's keys are read as positions and its values as decoration IDs;
		// Convert.ToInt32 throws if either is not numeric.
		Dictionary<string, string> decorationList = ToolUtil.SplitByEquals (decorationInfo);
		int intpid = Convert.ToInt32 (pid);
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", "id", intpid);

		if (player == null) {
			response ["ec"] = 2;
			DataManager.Instance.handleData (response, true, false, succ);

			return;
		}

		foreach (KeyValuePair<string, string> item in decorationList) {
			int decorationId = Convert.ToInt32(item.Value);

			// A decoration ID of 0 skips the ownership lookup, which lets a slot be cleared to 0.
			if(decorationId != 0) {
				T_PlayerDecoration playerDecoration = DAO<T_PlayerDecoration>.GetInfoWithCondition ("player_decoration", "player_id", intpid, "prop_id", decorationId);

				if (playerDecoration == null) {
					response ["ec"] = 1301;
					DataManager.Instance.handleData (response, true, false, succ);
					return;
				}
			}

			int position = Convert.ToInt32 (item.Key);//1：身体，2：头部，3：面部

			if (position < 1 || position > 3) {
				response ["ec"] = 1301;
				DataManager.Instance.handleData (response, true, false, succ);
				return;
			}
		}

		foreach (KeyValuePair<string, string> item in decorationList) {
			int position = Convert.ToInt32 (item.Key);//1：身体，2：头部，3：面部

			if (position == 1) {
				player.skin = Convert.ToInt32(item.Value);
			} else if(position == 2) {
				player.hat = Convert.ToInt32(item.Value);
			} else if(position == 3) {
				player.mask = Convert.ToInt32(item.Value);
			}
		}

		// Unlike the energy services, this response carries only sync, with no separate data
		// entry.
		response ["ec"] = 0;
		JsonData serverData = new JsonData ();
		JsonData serverUpdate = new JsonData ();
		JsonData playerObj = new JsonData ();
		playerObj ["tbl"] = Constant.tbl_player;
		playerObj ["data"] = player.ToString ();
		serverData.Add (playerObj);
		serverUpdate ["update"] = serverData;
		response ["sync"] = serverUpdate;

		DataManager.Instance.handleData (response, true, false, succ);
	}
}
