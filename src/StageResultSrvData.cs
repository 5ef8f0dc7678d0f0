/*
 * Holds one stage's result record and fills it from a database row. Stars arrives as JSON text and
 * is parsed into a string-to-int dictionary only when present.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 过关结果
/// </summary>
public class StageResultSrvData
{
    public int id;
    /// <summary>
    ///关卡星级状态 默认为0
    /// </summary>
    public int status;

    /// <summary>
    /// 关卡星级获取情况  
    /// </summary>
    public Dictionary<string, int> stars;   

    /// <summary>
    /// 关卡被打过多少次
    /// </summary>
    public int times;

    /// <summary>
    /// 关卡最后挑战时间
    /// </summary>
    public int days;

    /// <summary>
    /// 最高分通过
    /// </summary>
    public int score;

    public int reset;

   public StageResultSrvData()
    {

    }

    public void InitWithDB(Dictionary<string, object> data)
    {
        // Column names differ from field names here: id comes from stage_level_id and days from
        // day.
        id = (int)data["stage_level_id"];
        status = (int)data["status"];
        times = (int)data["times"];
        score = (int)data["score"];
        days = (int)data["day"];
        reset = (int)data["reset"];
        string st = (string)data["stars"];
        // When the column is null or empty, stars keeps its previous value, which is null on a
        // fresh instance.
        if (st != null && st != string.Empty)
        {
            stars = JsonMapper.ToObject<Dictionary<string, int>>(st);
        }
    }
}
