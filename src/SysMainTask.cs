/*
 * Main-story counterpart of the daily task wrapper: it holds a MainTask config with the server's
 * progress record and supplies text, progress text, awards, icon and navigation for the task list.
 * OnCreate must run before any getter, since each getter dereferences taskData. Progress text
 * shows whenever the target is positive, regardless of any progress type. GetProgress is not
 * overridden, so the bar uses the base value of 0.
 */
using UnityEngine;
using Outset;
using System.Collections.Generic;
using System;
using LitJson;

public class SysMainTask : SysTaskBase
{
    public MainTask taskData;

    public SysMainTask()
    {

    }

    public override void OnCreate(object config, object servData)
    {
        base.OnCreate(config, servData);
        taskData = config as MainTask;
    }

    public override void OnDestroy()
    {
        taskData = null;
    }

    public override void OnGetAward(Action callback)
    {
        int lv = UserRoleManager.Instance.userRoleInfo.srvData.lv;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", taskData.id.ToString());
    }

    public override void CheckIsComplete()
    {

    }

    public override string GetProgressText()
    {
        // Server param2 2 against target 10 gives "2/10". A target of 0 or less falls through to
        // the base's empty string.
        if (taskData.param2 > 0)
        {
            return string.Format("{0}/{1}", serverData.param2, taskData.param2);
        }
        return base.GetProgressText();
    }

    public override string GetTitle()
    {
        return Localization.Instance.GetText(taskData.name);
    }

    public override string GetExDesc()
    {
        // The localized description's {0} placeholder receives the target count param2.
        return string.Format(Localization.Instance.GetText(taskData.description), taskData.param2);

    }

    public override List<int[]> GetAwards()
    {
        // Same triple layout as the daily task, {item id, rev id, count}; only slots with a
        // positive id are added, giving zero to three entries.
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
        // Type codes route to a story difficulty, the shop or weapon upgrade. Codes 4 and 5 both
        // go to the shop, and codes not listed, such as 7 or 9, do nothing.
        switch (taskData.type)
        {
            case 1:
                GoStroyMode();
                break;
            case 2:
                GoStroyHardMode();
                break;
            case 3:
                GoStroyNightMareMode();
                break;
            case 4:
                GoShop();
                break;
            case 5:
                GoShop();
                break;
            case 6:
                GoStroyMode();
                break;
            case 8:
                GoUpgradeWeapon();
                break;
            case 10:
                GoUpgradeWeapon();
                break;
            case 11:
                GoStroyMode();
                break;
            case 12:
                GoStroyHardMode();
                break;
            case 13:
                GoStroyNightMareMode();
                break;
            default:
                break;
        }
    }

}
