/*
 * Holds one decoration a player owns, filled from a server JSON node whose keys are mapped by name
 * onto the public fields.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 玩家装饰品
/// </summary>
public class DecorationSrvData
{

    public int ID;		//!<玩家拥有装饰品ID
    public string name;               //!<配置表名称
    public int  Quality;
    public int isEquip;
 
    public DecorationSrvData()
    {

    }
    public static DecorationSrvData CreateWithSrvJsonData(JsonData data)
    {
        DecorationSrvData weapon_data = JsonMapper.ToObject<DecorationSrvData>(data.ToJson());

        return weapon_data;
    }

}
