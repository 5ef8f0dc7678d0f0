/*
 * Adds a signed amount to the current player's gold or diamonds in the local player_money record
 * and reports it through DataManager.handleData. The player id comes from UserRoleManager's role
 * data, and a missing money row answers ec 2 with no callback. On success the whole money row is
 * synced, and the callback raises Change_Money with the new total.
 */
using LitJson;
using Outset;
using FrameWork;

public class ChangeMoneyService : Singleton<ChangeMoneyService>
{
	public ChangeMoneyService ()	{}

	public void ChangeGold(int count) {
		JsonData ecNode = new JsonData ();
		string playerId = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ();

		T_PlayerMoney tpm = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, "player_id", playerId);

		if (tpm == null) {
			ecNode ["ec"] = 2;
			DataManager.Instance.handleData (ecNode, true, false);
			return;
		}

		// A negative count subtracts; no lower bound is applied here.
		tpm.Gold = tpm.Gold + count;

		ecNode ["ec"] = 0;
		JsonData syncJson = GetGoldInfoSyncMap (tpm);
		ecNode ["sync"] = syncJson;
		DataManager.Instance.handleData (ecNode, true, false, (JsonData succ) => {
            EventDispatcher.SendEvent(UIEventKeyDef.Change_Money, succ, tpm.Gold);
		});
	}

	/// <summary>
	/// Serializes the full money row, which is why ChangeDiamond can reuse it: the sync carries
	/// gold and diamonds alike.
	/// </summary>
	private JsonData GetGoldInfoSyncMap(T_PlayerMoney pme) {
		JsonData serverUpdate = new JsonData ();
		JsonData serverData = new JsonData ();
		JsonData playerObj = new JsonData ();
		playerObj ["tbl"] = Constant.tbl_player_money;
		playerObj ["data"] = pme.ToString ();
		serverData.Add (playerObj);
		serverUpdate ["update"] = serverData;

		return serverUpdate;
	}

	public void ChangeDiamond(int count) {
		JsonData ecNode = new JsonData ();
		string playerId = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ();

		T_PlayerMoney tpm = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, "player_id", playerId);

		if (tpm == null) {
			ecNode ["ec"] = 2;
			DataManager.Instance.handleData (ecNode, true, false);
			return;
		}

		tpm.Diamond = tpm.Diamond + count;

		ecNode ["ec"] = 0;
		JsonData syncJson = GetGoldInfoSyncMap (tpm);
		ecNode ["sync"] = syncJson;
		DataManager.Instance.handleData (ecNode, true, false, (JsonData succ) => {
            EventDispatcher.SendEvent(UIEventKeyDef.Change_Money, succ, tpm.Diamond);
		});
	}
}
