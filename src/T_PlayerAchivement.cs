/*
 * Player achievement row: InitWithAttributes copies six integer columns by key through
 * Convert.ToInt32, and ToString joins them with "|". StoreManager.IsLockPurchase loads a row by
 * achive_id and checks whether Status is above 1.
 */
using System;
using System.Collections.Generic;
using Outset;

public class T_PlayerAchivement : SqlDataBase
{
	private int player_id;
	private int achive_id;
	private int status;
	private int param1;
	private int param2;
	private int param3;





	/// <summary>
	/// All six columns must be present; a missing key makes the dictionary lookup throw.
	/// </summary>
	public override SqlDataBase InitWithAttributes (Dictionary<string,object> data)
	{
		this.Player_id = Convert.ToInt32 (data ["player_id"]);
		this.Achive_id = Convert.ToInt32 (data ["achive_id"]);
		this.Status = Convert.ToInt32 (data ["status"]);
		this.Param1 = Convert.ToInt32 (data ["param1"]);
		this.Param2 = Convert.ToInt32 (data ["param2"]);
		this.Param3 = Convert.ToInt32 (data ["param3"]);
		return this;
	}

	/// <summary>
	/// The output order is player, achievement, status, then the three params.
	/// </summary>
	public override string ToString ()
	{
		return this.Player_id + "|" + this.Achive_id + "|" + this.Status + "|" + this.Param1 + "|" + this.Param2 + "|" + this.Param3;
	}


	public int Player_id {
		get {
			return this.player_id;
		}
		set {
			this.player_id = value;
		}
	}

	public int Achive_id {
		get {
			return this.achive_id;
		}
		set {
			this.achive_id = value;
		}
	}

	public int Status {
		get {
			return this.status;
		}
		set {
			this.status = value;
		}
	}

	public int Param1 {
		get {
			return this.param1;
		}
		set {
			this.param1 = value;
		}
	}

	public int Param2 {
		get {
			return this.param2;
		}
		set {
			this.param2 = value;
		}
	}

	public int Param3 {
		get {
			return this.param3;
		}
		set {
			this.param3 = value;
		}
	}
}
