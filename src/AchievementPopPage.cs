/*
 * Shows a popup table of achievement records, each a dictionary read by the keys achive_id,
 * status, param1 and param2. Init takes the list from its first option. RefreshAchievement then
 * reorders the list in place with RankAchieve, binds the table's row count and cell callbacks to
 * it, and reloads. The page closes on CloseBtnClick or on the UI_DAW_AchiveAward_Close event,
 * which is registered in OnAwake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

using FrameWork;

class AchievementPopPage:PopPageBase
{
    public UITableView _tableView;

    private List<Dictionary<string, object>> AchieveItem;

    public override void OnAwake()
    {
        base.OnAwake();

        EventDispatcher.RegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
    }

    public override void Init(params object[] options)
    {
            // options[0] must be this list type or the cast throws; a null list is replaced by an
            // empty one in RefreshAchievement.
            AchieveItem = (List<Dictionary<string, object>>)options[0];

            RefreshAchievement();
    }

    private object[] OnAchieveAward(bool hasCallback, object[] options)
    {
        RefreshAchievement();

        return null;
    }

    /// <summary>
    /// 排序成就
    /// </summary>
    void RankAchieve(List<Dictionary<string, object>> item)
    {
        //排序
        for (int j = 0; j <= item.Count - 1; j++)
        {
            // Each outer pass settles the last unsorted slot, so the inner bound shrinks by j. A
            // pair swaps when the first entry has status 2, or when its param2/param1 ratio is not
            // above the second's. For example, ratios 0.2 then 0.5 become 0.5, 0.2.
            for (int l = 0; l < item.Count - j - 1; l++)
            {
                 Dictionary<string, object> pa = item[l];
	             Dictionary<string, object> pa2 = item[l + 1];
                //错误成就移除列表
                if ((int)pa["param2"] == 0 && (int)pa["status"] != 2)
                    item.Remove(pa);
                else if ((int)pa2["param2"] == 0 && (int)pa["status"] != 2)
                    item.Remove(pa2);
                //领取了的往后面跳
                else if ((int)pa["status"] == 2)
                {
                    // Writing both locals back into the list is what moves the entries; swapping
                    // the locals alone would change nothing.
                    Dictionary<string, object> s = pa;
                    pa = pa2;
                    pa2 = s;
                    item[l] = pa;
                    item[l + 1] = pa2;
                }
                //完成百分比小的往后面跳
                else if (((float)(int)pa["param2"]) / ((int)pa["param1"]) <= ((float)(int)pa2["param2"]) / ((int)pa2["param1"]))
                {
                    Dictionary<string, object> s = pa;
                    pa = pa2;
                    pa2 = s;
                    item[l] = pa;
                    item[l + 1] = pa2;
                }
            }
        }
    }

	void RefreshAchievement() {

            if (AchieveItem == null)
            { AchieveItem = new List<Dictionary<string, object>>(); }

        RankAchieve(AchieveItem);

            // The callbacks read AchieveItem each time the table calls them, so they follow the
            // sorted list.
            this._tableView.CellTotalOfTable = delegate () {
                return AchieveItem.Count;
            };
            this._tableView.CellRefreshWithIndex = delegate (UITableCell cell, int index) {
                // Cells must be AchievementsItem or the cast throws; param2 only affects sorting
                // and is not passed to the cell.
                AchievementsItem innerView = (AchievementsItem)cell;
                Dictionary<string, object> oneAchieveItem = AchieveItem[index];
                innerView.Refresh(
                    oneAchieveItem["achive_id"],
                    oneAchieveItem["status"],
                    oneAchieveItem["param1"]);
            };
            this._tableView.Reload();

    }

    public void CloseBtnClick()
    {
         Close();
    }

    private object[] OnCloseBtnClick(bool hasCallback, object[] options)
    {
        Close();

        return null;
    }
}
