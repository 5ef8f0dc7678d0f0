/*
 * Player challenge row with twelve auto-properties. InitWithAttributes fills them from snake_case
 * columns such as player_id and clg_gold, and ToString prints them in the same order, joined with
 * "|".
 */
using System;
using System.Collections.Generic;
using Outset;

public class T_PlayerChallenge : SqlDataBase
{




	public int playerId {
		get;
		set;
	}

	public int lastestIndex {
		get;
		set;
	}

	public int lastestScore {
		get;
		set;
	}

	public int maxScore {
		get;
		set;
	}

	public int updateTime {
		get;
		set;
	}

	public int day {
		get;
		set;
	}

	public int gold {
		get;
		set;
	}

	public int clgGold {
		get;
		set;
	}

	public int maxIndex {
		get;
		set;
	}

	public int week {
		get;
		set;
	}

	public int weekIndex {
		get;
		set;
	}

	public int weekScore {
		get;
		set;
	}

	/// <summary>
	/// Each of the twelve keys must be present and convertible with Convert.ToInt32. The property
	/// names are camelCase forms of the column names.
	/// </summary>
	public override SqlDataBase InitWithAttributes (Dictionary<string,object> data)
	{
		this.playerId = Convert.ToInt32 (data ["player_id"]);
		this.lastestIndex = Convert.ToInt32 (data ["lastest_index"]);
		this.lastestScore = Convert.ToInt32 (data ["lastest_score"]);
		this.maxScore = Convert.ToInt32 (data ["max_score"]);
		this.updateTime = Convert.ToInt32 (data ["update_time"]);
		this.day = Convert.ToInt32 (data ["day"]);
		this.gold = Convert.ToInt32 (data ["gold"]);
		this.clgGold = Convert.ToInt32 (data ["clg_gold"]);
		this.maxIndex = Convert.ToInt32 (data ["max_index"]);
		this.week = Convert.ToInt32 (data ["week"]);
		this.weekIndex = Convert.ToInt32 (data ["week_index"]);
		this.weekScore = Convert.ToInt32 (data ["week_score"]);
		return this;
	}

	/// <summary>
	/// Values appear in the order they are read, so the string can be matched column by column
	/// against the row.
	/// </summary>
	public override string ToString ()
	{
		return this.playerId + "|" + this.lastestIndex + "|" + this.lastestScore + "|" + this.maxScore + "|" + this.updateTime
		+ "|" + this.day + "|" + this.gold + "|" + this.clgGold + "|" + this.maxIndex + "|" + this.week + "|" + this.weekIndex + "|" + this.weekScore;
	}
}
