/*
 * Starts sub-tutorial steps and records their completion. InitSubTutorial maps a phase to its step
 * class, passes the callback along and starts the step with a null prefab. Phases with no case are
 * ignored. When a step's button event arrives, the step calls SaveSubTutorial, which sends a
 * module-state update keyed by the phase. IsEndSubTutorial looks up the player module status under
 * the matching numeric ID.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
public class SubTutorialManager :FrameWork.Singleton<SubTutorialManager>
{
    public void Init()
    {
    }

    public void InitSubTutorial(SubTutorialPhase subtutorialPhase,System.Action Callback)
    {
        TutorialPhaseBase tutorialPhase=null;
        GameObject prefab=null;

        switch (subtutorialPhase)
        {
            case SubTutorialPhase.SubTutorialEp:
                tutorialPhase = new SubTutorialEp(Callback);
                break;
            case SubTutorialPhase.SubTutorialReward:
                tutorialPhase = new SubTutorialReward(Callback);
                break;
		    case SubTutorialPhase.SubTutorialBlackListMode:
                tutorialPhase = new SubTutorialBlackListMode(Callback);
                break;
		    case SubTutorialPhase.SubTutorialDelayUpgrade:
                tutorialPhase = new SubTutorialDelayUpgrade(Callback);
                break;
        }
        if (tutorialPhase!=null )
        {
            // prefab is always null here; each step loads its own prefab from resources.
            tutorialPhase.Start(prefab,this);
        }
    }

    //保存子教程新手进度
    public void SaveSubTutorial(SubTutorialPhase tutorialPhase)
    {
        Dictionary<string, string> sendDict = new Dictionary<string, string>();
        sendDict.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        // String concatenation, not addition: phase value 3 gives type "503".
        sendDict.Add("type", "50" + (int)tutorialPhase);        
        // All six integer fields are sent as "0"; only the type marks which step finished.
        sendDict.Add("Int_1", "0");
        sendDict.Add("Int_2", "0");
        sendDict.Add("Int_3", "0");
        sendDict.Add("Int_4", "0");
        sendDict.Add("Int_5", "0");
        sendDict.Add("Int_6", "0");

        // The response callback is empty, so the reply is not used.
        module_state.Instance.UpdateModule_State(sendDict, (JsonData date) => {
        });
    }

    //子教程是否结束
    public bool IsEndSubTutorial(SubTutorialPhase tutorialPhase)
    {
        // Phase value 3 gives 503, the same number that SaveSubTutorial sends as "503".
        int subTutorialPhase = 500 + (int)tutorialPhase;
        PlayerModuleStatus playerState=FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(subTutorialPhase);
        // The step counts as finished when a status exists for that ID, or when
        // GlobalMiscData.TutorialPhase, taken as an int, is 7 or lower.
        if (playerState != null ||
            (int)GlobalMiscData.TutorialPhase<=7)
        {
            return true;
        }
        return false;
    }
}
