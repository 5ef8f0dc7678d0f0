/*
 * Mission list page with a daily tab and a main tab that share one ScrollRect. Each refresh,
 * whether from Init or the refresh event, runs the same steps: it clears the old rows, reloads the
 * task lists from SystemTaskManager, creates one TaskCell row per task, switches the visible tab
 * to _showMode and toggles the Tomorrow notice. The page listens for two dispatcher events between
 * OnAwake and OnDestroy. The gold-purchase event rebuilds only the daily rows, and only while that
 * tab is visible.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class MissionPage : PageBase
{

    public ScrollRect scrollRect;
    public RectTransform dailyRect;
    public RectTransform mainRect;
    public MissionCompletePage completePage;

    public TapBarWidget _buttonGroup;

    public GameObject dailyTaskNotice;
    public GameObject mainTaskNotice;

    public GameObject backButton;
    private TaskMode _showMode;


    private List<SysDailyTask> _dailyTasks;
    private List<SysMainTask> _mainTasks;


    protected override void OnDestroy()
    {
        UnRegEvent();
    }

    public override void OnAwake()
    {
        base.OnAwake();
        RegEvent();
    }

    public override void Init(params object[] options)
    {
        // A caller may pass a TaskMode as the first option to choose the opening tab; with no
        // options the daily tab opens.
        _showMode = options.Length == 0 ? TaskMode.Daily : (TaskMode)options[0];
        Refresh();
    }

    private void Refresh()
    {
        ClearAllData();
        UpdateData();
        CreateTaskList();
        ShowList();
        TomorrowFunc();
    }

    /// <summary>
    /// Event-handler form of Refresh with the dispatcher's signature; it runs the same steps in the
    /// same order and returns null.
    /// </summary>
    private object[] RefreshPage(bool needCallBack, params object[] options)
    {
        ClearAllData();
        UpdateData();
        CreateTaskList();
        ShowList();
        TomorrowFunc();
        return null;
    }
    public GameObject Tomorrow;

    /// <summary>
    /// Shows the Tomorrow object only when the daily list is empty; UpdateData must run first so
    /// that _dailyTasks is set.
    /// </summary>
    void TomorrowFunc()
    {
        if (_dailyTasks.Count == 0)
        {
            Tomorrow.SetActive(true);
        }
        else
            Tomorrow.SetActive(false);
    }

    /// <summary>
    /// Switches tab directly without rebuilding rows, and stores the mode so a later refresh
    /// reopens the same tab.
    /// </summary>
    public void OnDailyButtonClick()
    {
        dailyRect.gameObject.SetActive(true);
        mainRect.gameObject.SetActive(false);
        scrollRect.content = dailyRect;
        _showMode = TaskMode.Daily;
    }

    public void OnMainButtonClick()
    {
        dailyRect.gameObject.SetActive(false);
        mainRect.gameObject.SetActive(true);
        scrollRect.content = mainRect;
        _showMode = TaskMode.Main;
    }


    public void ShowMissionComplete(string missionName, List<int[]> awards, bool isUserLvUp, int oldUserLv)
    {
    }

    //返回第一个完成的任务对象
    public GameObject GetTutorialMission()
    {
        // Looks only at the first TaskCell under the main list; it returns null if there are no
        // cells or if that first one is not completed.
        TaskCell[] cells = mainRect.gameObject.GetComponentsInChildren<TaskCell>();
        if (cells.Length == 0 || !cells[0].IsCompleted) return null;
        return cells[0].gameObject;
    }

    #region 事件处理(RegEvent/OnEvent)
    /// <summary>
    /// Registers the event.
    /// </summary>
    private void RegEvent()
    {
        // Registration in OnAwake is paired with UnRegEvent in OnDestroy using the same method
        // delegates, so a destroyed page is no longer called.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI, RefreshPage);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MissionPage_BuyGoldSuccess, OnBuyGoldSuccess);
    }
    /// <summary>
    /// Uns the reg events.
    /// </summary>
    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI, RefreshPage);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MissionPage_BuyGoldSuccess, OnBuyGoldSuccess);
    }

    private object[] OnBuyGoldSuccess(bool needCallBack, params object[] options)
    {
        // Rebuilds daily rows only while the daily tab is active; if the main tab is showing, the
        // daily rows stay as they were until the next full refresh.
        if (dailyRect.gameObject.activeSelf)
        {
            ClearDailyData();
            UpdateDailyData();
            CreateDailyTaskList();
        }

        return null;
    }
    #endregion

    #region 数据相关
    private void UpdateData()
    {
        UpdateDailyData();
        UpdateMainData();
    }

    private void UpdateDailyData()
    {
        if (_dailyTasks != null)
        {
            // The previous list is emptied and dropped before it is replaced by the manager's
            // current daily list.
            _dailyTasks.Clear();
            _dailyTasks = null;
        }

        _dailyTasks = SystemTaskManager.Instance.GetDailyTask();
    }

    private void UpdateMainData()
    {
        if (_mainTasks != null)
        {
            _mainTasks.Clear();
            _mainTasks = null;
        }

        _mainTasks = SystemTaskManager.Instance.GetMainTask();
    }
    #endregion

    #region 登记/注销子项
    /// <summary>
    /// 创建日常任务子项
    /// </summary>
    private void CreateDailyTaskList()
    {
        // 目前只有一种类型的子项，如果有多种类型的子项，由下面的Task组件确定
        RectTransform rt = dailyRect.GetComponent<RectTransform>();
        Vector2 v = rt.sizeDelta;
        // Sizes the content to fit all rows at 205 per task plus 10, so 3 tasks give a height of
        // 625.
        v.y = 205.0f * _dailyTasks.Count + 10.0f;
        rt.sizeDelta = v;
        for (int i = 0; i < _dailyTasks.Count; ++i)
        {
            GameObject go = CreateTaskCell(_dailyTasks[i].serverData);
            go.GetComponent<TaskCell>().Init(_dailyTasks[i]);
            // Parenting with worldPositionStays false keeps the prefab's local layout values
            // instead of adjusting them to preserve its world position.
            go.transform.SetParent(dailyRect.gameObject.transform, false);
            go.name = _dailyTasks[i].serverData.id.ToString();          // 名字为ID
        }
    }

    private void CreateMainTaskList()
    {
        RectTransform rt = mainRect.GetComponent<RectTransform>();
        Vector2 v = rt.sizeDelta;
        // Main rows take 145 each plus 65 of padding, so 4 tasks give a height of 645.
        v.y = 145.0f * _mainTasks.Count + 65.0f;
        rt.sizeDelta = v;
        for (int i = 0; i < _mainTasks.Count; ++i)
        {
            GameObject go = CreateTaskCell(_mainTasks[i].serverData);
            go.GetComponent<TaskCell>().Init(_mainTasks[i]);
            go.transform.SetParent(mainRect.gameObject.transform, false);
            go.name = _mainTasks[i].serverData.id.ToString();           // 名字为ID
        }
    }

    private void CreateTaskList()
    {
        CreateDailyTaskList();
    }

    private void ShowList()
    {
        if (_showMode == TaskMode.Daily)
        {
            dailyRect.gameObject.SetActive(true);
            mainRect.gameObject.SetActive(false);
            scrollRect.content = dailyRect;
        }
        else if (_showMode == TaskMode.Main)
        {
            dailyRect.gameObject.SetActive(false);
            mainRect.gameObject.SetActive(true);
            scrollRect.content = mainRect;
        }
    }

    private GameObject CreateTaskCell(TaskServerData data)
    {
        // Every row is a fresh instance of the TaskCell widget prefab; the caller then initialises
        // and parents it.
        GameObject cell = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "TaskCell", false)) as GameObject;
        return cell;
    }
    #endregion

    #region 清除UI数据和UI
    /// <summary>
    /// 清除界面数据和UI
    /// </summary>
    private void ClearAllData()
    {
        ClearDailyData();
        ClearMainData();
    }

    private void ClearDailyData()
    {
        if (_dailyTasks != null)
        {
            _dailyTasks.Clear();
        }

        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < dailyRect.transform.childCount; ++i)
        {
            UnityEngine.Object.Destroy(dailyRect.transform.GetChild(i).gameObject);
        }
    }

    private void ClearMainData()
    {
        if (_mainTasks != null)
        {
            _mainTasks.Clear();
        }

        for (int i = 0; i < mainRect.transform.childCount; ++i)
        {
            UnityEngine.Object.Destroy(mainRect.transform.GetChild(i).gameObject);
        }
    }
    #endregion


    public void OnClickClose()
    {
        Close();
    }
}
