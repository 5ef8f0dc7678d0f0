/*
 * Renders one task row for the mission page from a SysTaskBase. It fills in the award icons,
 * description, title, progress text and bar, the background and button that follow the server
 * status, and the double, free and over tags. Init must be called before the row is shown, because
 * RefreshUI reads everything from the stored task. Clicks are forwarded to the task object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Outset;

/// <summary>
/// 任务行
/// </summary>
public class TaskCell : MonoBehaviour
{
    public Text desc;
    public Text progressText;
    public GameObject awardList;
    public GameObject normalBackground;
    public GameObject completeBackground;
    public GameObject awardPrefab;
    public Button OkBtn;

    public Image Icon;
    public Outset.ProgressBar TaskPro;
    public Text NameText;

    public Image DoubleTag;
    public Image FreeTag;
    public Image OverTag;

    private AwardCell[] AwardCells;
    private SysTaskBase _task;

    private bool _clickFinish;

    /// <summary>
    /// True only after RefreshUI has rendered server status 2, since that is the only branch that
    /// activates the complete background.
    /// </summary>
    public bool IsCompleted
    {
        get { return completeBackground.activeSelf; }
    }

    public void Init(SysTaskBase task)
    {
        _task = task;
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Old award icons are removed before new ones are added; Destroy is deferred to the end of
        // the frame, so index-based removal does not skip children.
        if (awardList.transform.childCount > 0)
        {
            for (int i = 0; i < awardList.transform.childCount; i++)
            {
                Destroy(awardList.transform.GetChild(i).gameObject);
            }
        }
        ShowAwards(_task.GetAwards(), _task.serverData);

        int dailyId = _task.GetDailyTaskID();
        DailyTask dt = DAO<DailyTask>.GetById(dailyId);
        // The task's extra description is a format string whose {0} is filled with param2 of the
        // DailyTask row for this task's daily id.
        desc.text = string.Format(_task.GetExDesc(), dt.param2);
        NameText.text = _task.GetTitle();

        string ret = _task.GetProgressText();
        string str = string.Empty;
        for (int i = 0; i < ret.Length; ++i)
        {
            str += string.Empty + ret[i];
        }
        // Only the first two '/'-separated parts are shown, so "3/5" stays "3/5" and "3/5/2"
        // displays as "3/5".
        string[] temp = str.Split('/');
        str = string.Empty;
        str = temp[0] + "/" + temp[1];
        progressText.text = str;

        string[] prArr = ret.Split('/');
        float cur = 0;
        float max = 0;
        // The bar is filled only when there are exactly two parts, so "3/5" gives 0.6; otherwise
        // cur and max stay 0 and the bar is hidden here.
        if (prArr.Length == 2)
        {
            TaskPro.transform.parent.gameObject.SetActive(true);
            string curStr = prArr[0];
            string maxStr = prArr[1];
            cur = Convert.ToSingle(curStr);
            max = Convert.ToSingle(maxStr);
            float persent = cur / max;
            TaskPro.SetProgress(persent);
        }
        else
        {
            TaskPro.transform.parent.gameObject.SetActive(false);
        }

        // These status branches run after the progress step, so their bar visibility wins: status
        // 2 hides the bar and shows the claim button, and every other status shows the bar.
        if (_task.serverData.status == 1)
        {
            normalBackground.SetActive(true);
            completeBackground.SetActive(false);
            OkBtn.gameObject.SetActive(false);
            TaskPro.transform.parent.gameObject.SetActive(true);
        }
        else if (_task.serverData.status == 2)
        {
            normalBackground.SetActive(false);
            completeBackground.SetActive(true);
            OkBtn.gameObject.SetActive(true);
            OverTag.gameObject.SetActive(false);
            TaskPro.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            normalBackground.SetActive(true);
            completeBackground.SetActive(false);
            OkBtn.gameObject.SetActive(false);
            OverTag.gameObject.SetActive(false);
            TaskPro.transform.parent.gameObject.SetActive(true);
        }

        if (_task.serverData.param3 == 1)
        {
            DoubleTag.gameObject.SetActive(true);//Double
        }
        else
        {
            DoubleTag.gameObject.SetActive(false);
        }
        var task = DAO<DailyTask>.GetById(_task.GetDailyTaskID());
        if (task != null)
        {
            Icon.sprite = ResUtil.GetAchievementIcon(task.icon);
        }

        ShowTag(cur, max, _task.serverData);
    }



    /// <summary>
    /// Branches are checked in order and the first match wins. Full progress or status 2 hides both
    /// tags, progress above half shows OverTag (3/5 = 0.6), a non-zero param3 hides both, and id 1
    /// shows FreeTag. If none match, the tags keep their previous state. With cur and max both 0
    /// the ratio is NaN, so both ratio tests fail and the later checks decide.
    /// </summary>
    public void ShowTag(float cur, float max, TaskServerData dt)
    {
        if (cur / max >= 1 || dt.status == 2)//now is overdone
        {
            OverTag.gameObject.SetActive(false);
            FreeTag.gameObject.SetActive(false);
        }
        else if (cur / max > 0.5)// fast to finsh the mission
        {
            OverTag.gameObject.SetActive(true);
            FreeTag.gameObject.SetActive(false);
        }
        else if (dt.param3 != 0)//Ad mission alrdy down
        {
            OverTag.gameObject.SetActive(false);
            FreeTag.gameObject.SetActive(false);
        }
        else if(dt.id ==1 )// Ad 
        {
            OverTag.gameObject.SetActive(false);
            FreeTag.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 点击跳转
    /// </summary>
    public void OnClickGoTo()
    {
        _task.OnGoTo();
    }

    /// <summary>
    /// 点击领取完成
    /// </summary>
    public void OnClickFinish()
    {
        // Blocks repeated claims from the same row; nothing here resets the flag, so a row can
        // claim only once until it is rebuilt.
        if (_clickFinish)
        {
            return;
        }
        _clickFinish = true;
        _task.OnGetAward(null);
    }


    private void OnClickAdvertisementCompleteTask()
    {
    }

    private void ShowAwards(List<int[]> awards, TaskServerData dt)
    {
        // Each award entry holds the item id at index 0 and the count at index 2; ids with no
        // Props row are skipped.
        for (int i = 0; i < awards.Count; ++i)
        {
            Props p = DAO<Props>.GetById(awards[i][0]);
            if (p == null) continue;
            PurchaseItem pp = DAO<PurchaseItem>.GetById(p.id);
            var doubled = false;
            if (dt.param3 != 0)
            {
                doubled = true;
            }
            // The icon comes from the PurchaseItem with the same id when one exists, and from the
            // Props row otherwise; both paths build the cell the same way.
            if (pp != null)
            {
                Sprite itemIcon = ResUtil.GetItemBigIconById(pp.icon);
                GameObject award = GameObject.Instantiate(awardPrefab) as GameObject;
                award.GetComponent<AwardCell>().OnCreate(itemIcon, awards[i][2], p.color, p.id, doubled);
                award.transform.SetParent(awardList.transform, false);
                award.name = awards[i][0].ToString();
            }
            else
            {
                Sprite itemIcon = ResUtil.GetItemBigIconById(p.icon);
                GameObject award = GameObject.Instantiate(awardPrefab) as GameObject;
                award.GetComponent<AwardCell>().OnCreate(itemIcon, awards[i][2], p.color, p.id, doubled);
                award.transform.SetParent(awardList.transform, false);
                award.name = awards[i][0].ToString();
            }
        }
    }
}
