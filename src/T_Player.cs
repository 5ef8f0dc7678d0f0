/*
 * Player row model filled from a database dictionary by InitWithAttributes, with one property per
 * column and a ToString that joins them with pipes. addExp adds experience and raises the level by
 * reading the ActorUpgrade row whose id is the current level, then reports any level gain to the
 * achievement service. addEPByDaimond refills energy to a maximum that depends on VIP status. The
 * _ep field is reached through the lower-case ep property and is filled from the "ep" column.
 */
using System;
using System.Collections.Generic;
using Outset;
using FrameWork;
using FrameWork.Commercialization;

public class T_Player : SqlDataBase
{
	public int id;
	public int uid;
	public int gid;
	public int ot;
	public string name;
	public int skin;
	public int hat; //新增 
	public int mask; //新增 
	public int level;
	public int exp;
	public int _ep;
	public int ep_update;
	public int vip;
	public int diamond_acc;
	public int create_time;
	public int status;
	public string token;
	public int blocked;
	public int last_login;

	/// <summary>
	/// 增加经验.
	/// </summary>
	/// <returns>The exp.</returns>
	/// <param name="paraExp">Para exp.</param>
	public int addExp (int paraExp, List<T_PlayerAchivement> updateAchiveList)
	{
		//增加经验为负数.
		if (paraExp < 0) {
			return -1;
		}
		exp += paraExp;
		int upNum = 0;
		// The ActorUpgrade row whose id equals the current level gives the experience needed to
		// leave that level. That row must exist, because pca.exp is read.
		ActorUpgrade pca = DAO<ActorUpgrade>.GetInfoWithCondition ("ActorUpgrade", "id", level);
		int needExp = pca.exp;
		// The table's row count is the level cap for the loop.
		int maxExpLevel = DAO<ActorUpgrade>.GetAllInfos ("ActorUpgrade").Count;
		while (exp >= needExp) {
			// At the ActorUpgrade row count there is no next row: exp enough for another level is
			// set to 0 and leveling stops.
			if (level + upNum >= maxExpLevel) {
				exp = 0;
				break;
			}
			// Example: level 1, exp 50 and a gain of 100, with rows needing 100 and 200. The 150
			// total pays 100 and reaches level 2 with 50 left, which is short of 200, so one level
			// is gained.
			exp = exp - needExp;
			upNum++;
			pca = DAO<ActorUpgrade>.GetInfoWithCondition ("ActorUpgrade", "id", level + upNum);
			needExp = pca.exp;
		}
		Exp = exp;
		Level = level + upNum;
		if (upNum > 0) {
			// Level was assigned just above, so the achievement update receives the new level.
			// Nothing is reported when no level was gained.
			ServiceUtil.Instance.updateAchivement (Constant.achieve_actor_level, level, 0, id, updateAchiveList);
		}
		// Returns the number of levels gained: 0 for no change, or -1 for a negative gain, with
		// nothing altered.
		return upNum;
	}

	/// <summary>
	/// 把EP刷满
	/// </summary>
	/// <returns>The ep by daimond.</returns>
	public int addEPByDaimond ()
	{
		// Both ep and ep_update become the maximum: the current VIP card's energyMax for a VIP,
		// otherwise the static EnergyMax, each cast to int. The new ep is returned.
		if (Singleton<VipController>.Instance.isVip) {
			ep = (int)Singleton<VipController>.Instance.currentCard.energyMax;
			ep_update = (int)Singleton<VipController>.Instance.currentCard.energyMax;
		} else {
			ep = (int)Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.EnergyMax);
			ep_update = (int)Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.EnergyMax);
		}
		return ep;
	}

	public int Id {
		get {
			return this.id;
		}
		set {
			this.id = value;
		}
	}

	public int Uid {
		get {
			return this.uid;
		}
		set {
			this.uid = value;
		}
	}

	public int Gid {
		get {
			return this.gid;
		}
		set {
			this.gid = value;
		}
	}

	public int Ot {
		get {
			return this.ot;
		}
		set {
			this.ot = value;
		}
	}

	public string Name {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}

	public int Skin {
		get {
			return this.skin;
		}
		set {
			this.skin = value;
		}
	}

	public int Level {
		get {
			return this.level;
		}
		set {
			this.level = value;
		}
	}

	public int Exp {
		get {
			return this.exp;
		}
		set {
			this.exp = value;
		}
	}

	public int ep {
		get {
			return this._ep;
		}
		set {
			this._ep = value;
		}
	}

	public int Ep_update {
		get {
			return this.ep_update;
		}
		set {
			this.ep_update = value;
		}
	}

	public int Vip {
		get {
			return this.vip;
		}
		set {
			this.vip = value;
		}
	}

	public int Diamond_acc {
		get {
			return this.diamond_acc;
		}
		set {
			this.diamond_acc = value;
		}
	}

	public int Create_time {
		get {
			return this.create_time;
		}
		set {
			this.create_time = value;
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

	public string Token {
		get {
			return this.token;
		}
		set {
			this.token = value;
		}
	}

	public int Blocked {
		get {
			return this.blocked;
		}
		set {
			this.blocked = value;
		}
	}

	public int Last_login {
		get {
			return this.last_login;
		}
		set {
			this.last_login = value;
		}
	}

	public int Hat {
		get {
			return this.hat;
		}
		set {
			this.hat = value;
		}
	}

	public int Mask {
		get {
			return this.mask;
		}
		set {
			this.mask = value;
		}
	}

	/// <summary>
	/// Every listed column must be present, since each is read by key. Convert accepts numbers
	/// stored as other numeric types.
	/// </summary>
	public override SqlDataBase InitWithAttributes (Dictionary<string,object> data)
	{
		this.Id = Convert.ToInt32 (data ["id"]);
		this.Uid = Convert.ToInt32 (data ["uid"]);
		this.Gid = Convert.ToInt32 (data ["gid"]);
		this.Ot = Convert.ToInt32 (data ["ot"]);
		this.Name = Convert.ToString (data ["name"]);
		this.Skin = Convert.ToInt32 (data ["skin"]);
		this.Hat = Convert.ToInt32 (data ["hat"]);
		this.Mask = Convert.ToInt32 (data ["mask"]);
		this.Level = Convert.ToInt32 (data ["level"]);
		this.Exp = Convert.ToInt32 (data ["exp"]);
		this.ep = Convert.ToInt32 (data ["ep"]);
		this.Ep_update = Convert.ToInt32 (data ["ep_update"]);
		this.Vip = Convert.ToInt32 (data ["vip"]);
		this.Diamond_acc = Convert.ToInt32 (data ["diamond_acc"]);
		this.Create_time = Convert.ToInt32 (data ["create_time"]);
		this.Status = Convert.ToInt32 (data ["status"]);
		this.Token = Convert.ToString (data ["token"]);
		this.Blocked = Convert.ToInt32 (data ["blocked"]);
		this.Last_login = Convert.ToInt32 (data ["last_login"]);
		return this;
	}

	/// <summary>
	/// Fields are joined with "|" in the same order InitWithAttributes reads them, with hat and
	/// mask right after skin.
	/// </summary>
	public override string ToString ()
	{
		return this.Id + "|" + this.Uid + "|" + this.Gid + "|" + this.Ot + "|" + this.Name + "|" + this.Skin + "|" + this.Hat + "|" + this.Mask + "|" + this.Level + "|" + this.Exp + "|" + this.ep
		+ "|" + this.Ep_update + "|" + this.Vip + "|" + this.Diamond_acc + "|" + this.Create_time + "|" + this.Status + "|" + this.Token + "|" + this.Blocked + "|" + this.Last_login;
	}
}
