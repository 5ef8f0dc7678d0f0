/*
 * Starts a target-range stage by passing the request parameters and the success and failure
 * callbacks straight to StageSettlement.Start, with its flag argument set to true; callers reach
 * it through Instance, which is created on first read and then shared.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Starts a daily target-range stage: the energy cost of StageStartService (see StageSettlement.Start).
/// </summary>
public class TargetRangeStartService
{
    private static TargetRangeStartService _instance = null;
    public static TargetRangeStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TargetRangeStartService();
            }
            return _instance;
        }
    }

    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.Start(requestParam, true, succ, fail);
    }
}
