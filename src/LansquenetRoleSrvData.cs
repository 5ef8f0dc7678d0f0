/*
 * Holds one role record and fills it from a database row given as a column-name dictionary; Clone
 * produces a copy whose equips array is new.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 用户服务器数据
/// </summary>
public class LansquenetRoleSrvData
{
    public int id;					// 角色id
    public int lansq_id;			// 角色配置ID
    public int lv;                  // 等级
    public int exp;                 // 升级经验	
	public int star;				// 星级
	public int[] equips;			// 装备等级
	public int primary;				// 主武器 1-3
	public int secondary;			// 副武器 1-3

	public LansquenetRoleSrvData()
	{
	}

	public void InitWithDB(Dictionary<string, object> data)
	{
		// Each value is unboxed straight to int, so a missing column throws and a stored value of
		// another type fails the cast.
		id = (int)data["id"];
		lansq_id = (int)data["lansq_id"];
        exp = (int)data["exp"];
        lv = (int)data["level"];

        star = (int)data["star"];
        // Equips order is helmet, vest, uniform, boot, glove.
        equips = new int[] { (int)data["lv_helmet"], (int)data["lv_vest"], (int)data["lv_uniform"], (int)data["lv_boot"], (int)data["lv_glove"] };
        primary = (int)data["primary"];
        secondary = (int)data["secondary"];
	}

	public LansquenetRoleSrvData Clone()
	{
		LansquenetRoleSrvData data = new LansquenetRoleSrvData ();
		data.id = this.id;
		data.lansq_id = this.lansq_id;
        data.lv = this.lv;
        data.exp = this.exp;
        data.star = this.star;
        // Copying element by element keeps later edits on the clone from reaching this object's
        // array; equips must not be null here.
        data.equips = new int[this.equips.Length];
        for (int i = 0; i < this.equips.Length;i++)
        {
            data.equips[i] = this.equips[i];
        }
        data.primary = this.primary;
        data.secondary = this.secondary;
        return data;
	}
}
