/*
 * Holds a player's consumable items as id and count pairs. CreateWithSrvJsonData expects the JSON
 * node to be an array, maps each element to an item and wraps the array in a ConsumeSrvData.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

public class ConsumeItemSrvData
{
    /// <summary>
    /// 消耗品ID
    /// </summary>
    public int id;
    /// <summary>
    /// 数量
    /// </summary>
    public int count;

    public ConsumeItemSrvData()
    {
    }
}

/// <summary>
/// 消耗品
/// </summary>
public class ConsumeSrvData
{
	public ConsumeItemSrvData[] data;

	public ConsumeSrvData()
	{
	}

	public static ConsumeSrvData CreateWithSrvJsonData(JsonData data)
	{
        ConsumeItemSrvData[] consumeDatas = JsonMapper.ToObject<ConsumeItemSrvData[]>(data.ToJson());
        ConsumeSrvData dataConvert = new ConsumeSrvData { data = consumeDatas };
        return dataConvert;
	}
}
