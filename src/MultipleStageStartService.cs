using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Starts a stage of its mode: the energy cost of StageStartService (see StageSettlement.Start); the start after an ad is free.
/// </summary>
public class MultipleStageStartService
{
    private static MultipleStageStartService _instance = null;
    public static MultipleStageStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultipleStageStartService();
            }
            return _instance;
        }
    }

    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.Start(requestParam, true, succ, fail);
    }

    public void stageStartAD(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.Start(requestParam, false, succ, fail);
    }
}
