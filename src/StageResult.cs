/*
 * Wraps a stage's server result; Init loads that stage's LevelResult rows ordered by id and its
 * StageLevel record, both keyed by the server id. Init must run before any getter, since they read
 * these fields.
 */
using Outset;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡结算数据
/// </summary>
public class StageResult
{
    /// <summary>
    /// 关卡结果数据类
    /// </summary>
    List<LevelResult> _levelResultCfgList;
    //历史结果数据
    List<int> _historyResult;
    StageLevel stagelevel;

    public StageResultSrvData srvData { get; private set; }
    public void Init(StageResultSrvData srvData)
    {
        _historyResult = new List<int>();
        this.srvData = srvData;
        _levelResultCfgList = DAO<LevelResult>.GetInfosWithSql($"select * from LevelResult where level_id = "
            + $"{srvData.id} order by id");
        stagelevel = DAO<StageLevel>.GetById(srvData.id);
    }

    public List<int> GetHistoryResult()
    {
        // Returns the list itself, so changes by callers show here.
        return _historyResult;
    }

    public int GetStageLeveId()
    {
        return srvData.id;
    }

    public int GetStageChapter()
    {
        return stagelevel.chapter_id;
    }

    public bool IsStageWin()
    {
        // Any status other than won counts as not won.
        return srvData.status == (int) Defines.StageResult.won;
    }

    public StageLevel GetStageLevel()
    {
        return stagelevel;
    }
}
