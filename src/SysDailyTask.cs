/*
 * Wraps one daily-task config record together with the server's progress record and answers the
 * task list's questions about it: title, description, progress, awards, icon and where the "go"
 * action leads. OnCreate must run first, because the base stores the server record there and this
 * class then casts the config to DailyTask; every getter reads taskData afterward. Claiming an
 * award sends the task id and player id to the daily task service. When the reply arrives, it
 * refreshes the red-dot and mission page, opens the achievement popup and runs the caller's
 * callback.
 */
using UnityEngine;
using Outset;
using System.Collections.Generic;
using System;
using LitJson;

public class SysDailyTask : SysTaskBase
{
    public DailyTask taskData;

    public SysDailyTask()
    {

    }

    public override void OnCreate(object config, object servData)
    {
        base.OnCreate(config, servData);
        // The config is cast with `as`, so a config of any other type leaves taskData null and the
        // getters below will dereference null.
        this.taskData = config as DailyTask;
    }

    public override void OnDestroy()
    {
        taskData = null;
    }

    public override void OnGetAward(Action callback)
    {
        int lv = UserRoleManager.Instance.userRoleInfo.srvData.lv;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("TaskId", taskData.id.ToString());
        param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        // The caller's callback is invoked inside this reply handler, after the refresh events are
        // sent, so it does not run by the time OnGetAward returns.
        DailyTaskService.Instance.GetDailyAward(param, (JsonData data) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);

            // The popup opens inside a second asynchronous reply, so it can appear after the page
            // refresh and the callback below have already run; the popup receives the config, the
            // ad flag and true.
            AdvertisingManager.Instance.GetNormalAdSwitch("task", (state) =>
            {
                bool isShowAd = Convert.ToBoolean(state);

                PageManager.Instance.PopPage("NewAchievementsPopPage", new object[] { taskData, isShowAd, true });
            });

            EventDispatcher.SendEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI);
            
            if(callback != null)
            {
                callback();
            }
         
        });
    }

    public override void CheckIsComplete()
    {

    }

    public override string GetTitle()
    {
        return Localization.Instance.GetText(taskData.name);
    }

    public override int GetDailyTaskID()
    {
        return taskData.id;
    }

    public override string GetExDesc()
    {
        return string.Format(Localization.Instance.GetText(taskData.description), taskData.param2);

    }

    public override string GetProgressText()
    {
        // Only progress type 1 with a positive target shows a count: server param2 3 and target 5
        // give "3/5". Any other task falls back to the base, which returns an empty string.
        if (taskData.progress_type == 1 && taskData.param2 > 0)
        {
            return string.Format("{0}/{1}", serverData.param2, taskData.param2);
        }

        return base.GetProgressText();
    }

    public override float GetProgress()
    {
        // This guard matches the text's guard and keeps the target from being zero in the
        // division: 3 of 5 yields 0.6. Otherwise the base returns 0.
        if(taskData.progress_type == 1 && taskData.param2 > 0)
        {
          return  (float)serverData.param2 /(float) taskData.param2;
        }
        return  base.GetProgress();
    }

    public override List<int[]> GetAwards()
    {
        // Each award is a three-int array {item id, rev id, count}. Slots whose id is 0 or less
        // are skipped, so the list holds zero to three entries.
        List<int[]> _tempArray = new List<int[]>();

        if (taskData.item1_id > 0)
        {
            int[] _tempItem = { taskData.item1_id, taskData.item1_rev_id, taskData.item1_num };
            _tempArray.Add(_tempItem);
        }
        if (taskData.item2_id > 0)
        {
            int[] _tempItem = { taskData.item2_id, taskData.item2_rev_id, taskData.item2_num };
            _tempArray.Add(_tempItem);
        }
        if (taskData.item3_id > 0)
        {
            int[] _tempItem = { taskData.item3_id, taskData.item3_rev_id, taskData.item3_num };
            _tempArray.Add(_tempItem);
        }
        return _tempArray;
    }

    public override string GetIconName()
    {
        return taskData.icon;
    }

    public override void OnGoTo()
    {
        // The task type code selects a navigation helper, and several codes share one. Codes not
        // listed fall to default and do nothing.
        switch (taskData.type)
        {
            case 3:
                GoShop();
                break;
            case 4:
            case 41:
                GoStroyMode();
                break;
            case 24:
            case 28:
            case 29:
                GoTopUp();
                break;
            case 1:
                PopAddGold();
                break;
            case 2:
                GoShootTarget();
                break;
        
            case 13:
                GoUpgradeSelf();
                break;
            case 17:
            case 18:
                GoUpgradeWeapon();
                break;
            case 19:
            case 20:
                GoUpgradePanzer();
                break;
            case 27:
            case 30:
            case 31:
            case 39:
                GoPK();
                break;
            case 34:
            case 35:
            case 36:
            case 38:
                GoChallenge();
                break;
            case 42:
                GoCoop();
                break;
            case 5:
                GoMain();
                break;
            default:
                break;
        }
    }
}
