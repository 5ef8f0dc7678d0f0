/*
 * Holds weapon records. WeaponPartUpgrade describes one part upgrade on a weapon. WeaponSrvData
 * describes one owned weapon and is filled either from a server JSON node or from a database row.
 * DeepCopy returns a copy whose widgets array is new, so the copy can be changed without touching
 * this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 武器队列, 配件升级信息
/// </summary>
public class WeaponPartUpgrade
{
    public int id;                              //id
    public int PartID;                          //配件ID
    public float _Curtime;  
    public int WeaponPartUpgradeID;             //升级的格子位置
    public int playerWeaponID;                  //武器ID
    public UpgradePhase UpgradeState;           //升级状态

    public WeaponPartUpgrade()
    {

    }
    /// <summary>
    /// Sets only the four ids; _Curtime and UpgradeState keep whatever values they already hold.
    /// </summary>
    public void Init(int _id, int _partID, int _WeaponPartUpgradeID, int _playerWeaponID)
    {
        id = _id;
        PartID = _partID;
        WeaponPartUpgradeID = _WeaponPartUpgradeID;
        playerWeaponID = _playerWeaponID;
    }
}
/// <summary>
/// 玩家武器
/// </summary>
public class WeaponSrvData
{ 
    public int id;		        //角色武器id
    public int weapon_id;		//武器配置ID
    public int lv;				//等级
    public int star;			//星级
    public int exp;				//升级经验		
    public int star_exp;		//升星经验
    public int appraise;		//鉴定
    public int[] widgets;		//配件Lv
    public int expire;			//过期时间
    public int locked;			//锁定
    public int rev_id;			//转轮配置ID
    public int create_time;	    //创建时间戳
    public int equiped;         //装配位置：主1，副2，0为不适用

    public WeaponSrvData()
	{

	}

    public static WeaponSrvData CreateWithSrvJsonData(JsonData data)
    {
        // The JSON path maps fields by name and does not apply the rev_id substitution done in
        // InitWithDB.
        WeaponSrvData weapon_data = JsonMapper.ToObject<WeaponSrvData>(data.ToJson());

        return weapon_data;
    }

	public void InitWithDB(Dictionary<string, object> data)
	{
		id = (int)data ["id"];
		weapon_id = (int)data["weapon_id"];		
		lv = (int)data["level"];
		star = (int)data["star"];
        exp = (int)data["exp"];
		star_exp = (int)data["star_exp"];		
		appraise = (int)data["appraise"];
        expire = (int)data["expire"];
        locked = (int)data["locked"];
        rev_id = (int)data["rev_id"];
		if (rev_id == 0)
		{
			rev_id = 1011;
		}
		create_time = (int)data["create_time"];
		// Widgets order is crit, rof, ammo, precise, penetrate, recoil.
		widgets = new int[] { (int)data["lv_crit"], (int)data["lv_rof"], (int)data["lv_ammo"], (int)data["lv_precise"], (int)data["lv_penetrate"], (int)data["lv_recoil"] };
 		equiped = (int)data["equiped"];

	}
    /// <summary>
    /// 存储锁

    ///更改本地WeaponSrvData中的值前，先调用该方法
    ///防止缓存数据和数据库数据同时操作，造成数据不同步
    /// </summary> 
    public WeaponSrvData DeepCopy()
    {
        // MemberwiseClone copies every field, and widgets is the only array field, so replacing it
        // makes the copy independent; widgets must not be null.
        WeaponSrvData Copy = (WeaponSrvData)MemberwiseClone();

        int[] Wegits = new int[widgets.Length];
        for (int i = 0; i < widgets.Length; i++)
        {
            Wegits[i] = widgets[i];
        }
        Copy.widgets = Wegits;
        return Copy;
    }

}
