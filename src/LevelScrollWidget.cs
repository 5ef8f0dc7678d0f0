/*
 * Builds the scrollable list of levels for one chapter and type. RefreshData queries the
 * StageLevel rows, and RefreshUI destroys the old widgets, creates one prefab per row, marks the
 * row matching the current selection, sizes the content to fit and scrolls near the selected row.
 * While the widget is enabled, chapter and type events replace the selection and rebuild the list.
 * A level-selected event only moves the selection bookkeeping between existing widgets.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class LevelScrollWidget : WidgetBase
{
    public RectTransform ContentTrans;
    public GridLayoutGroup ContentGrid;
    public Action<Stage> SelectLevelCb;

    private List<StageLevel> _stageLevelList;
    private LevelWidget _curSelectedLevelWidget;
    /// <summary>
    /// Keyed by StageLevel id; Add throws if the query returns two rows with the same id.
    /// </summary>
    private Dictionary<int, LevelWidget> _levelWidgetDict = new Dictionary<int, LevelWidget>();

    private StageSelect _stageSelected = StageSelect.Default;

    #region -- built-in functions

    void OnEnable()
    {
        AttachEvent();
    }
    void OnDisable()
    {
        DetachEvent();
    }
    void OnDestroy()
    {
        DetachEvent();
    }

    #endregion

    #region -- public functions

    public override void Init(params object[] options)
    {
        _stageSelected = (StageSelect)options[0];
        
        RefreshData();
        RefreshUI();
    }
    #endregion

    #region -- private functions

    private void RefreshData()
    {
        // The type enum is cast to int and compared with the level column, and the rows are
        // ordered by id, so list order is display order.
        _stageLevelList = DAO<StageLevel>.GetInfosWithSql("select * from StageLevel where chapter_id = " + _stageSelected.cIndex + " and level = " + (int)_stageSelected.cType + " order by id");
    }

    private void RefreshUI()
    {
        //清除旧节点
        foreach (var kv in _levelWidgetDict)
        {
            UnityEngine.Object.Destroy(kv.Value.gameObject);
        }
        _levelWidgetDict.Clear();
        // Stays null when no row matches the selection, which OnLevelSelected checks for.
        _curSelectedLevelWidget = null;
        // An empty list leaves the content size and scroll position as they were after the old
        // widgets are destroyed.
        if (_stageLevelList.Count == 0)
        {
            return;
        }

        //根据stageLevelList产生widget节点
        float cellSize = ContentGrid.cellSize.y + ContentGrid.spacing.y;
        // Remains 0, meaning the list is scrolled to the top, when no row is selected.
        float offset = 0;
        for (int i = 0, size = _stageLevelList.Count; i < size; ++i)
        {
            StageLevel stageLevel = _stageLevelList[i];

            // Rows with is_elite equal to 1 use the special prefab, and every other value uses the
            // normal one.
            string prefabPath = stageLevel.is_elite == 1 ? Constant.UIWidgetsPath + "LevelSpecialWidget" : "Prefabs/UI/Widgets/LevelNormalWidget";
            GameObject instance = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load(prefabPath)) as GameObject;
            instance.name = instance.name + "_" + stageLevel.id;

            RectTransform instanceTrans = instance.GetComponent<RectTransform>();
            instanceTrans.SetParent(ContentTrans, false);

            LevelWidget instanceWidget = instanceTrans.GetComponent<LevelWidget>();

            // A row is selected only when both its stage number and its elite flag match the
            // current selection.
            if (stageLevel.stage_no == _stageSelected.lIndex && stageLevel.is_elite == (int)_stageSelected.lType)
            {
                instance.name = instance.name + "_selected";
                instanceWidget.Init(stageLevel, true);

                _curSelectedLevelWidget = instanceWidget;
                // Scrolls so the row before the selected one is at the top, clamped to the
                // scrollable range. For example, with a cell of 90, spacing 10 (cellSize 100), 10
                // rows, a viewport height of 400 and selection at i=4: Max(0, 300)=300 and
                // Min(300, 1000-400=600)=300. With i=0 the value clamps to 0.
                offset = Mathf.Min(Mathf.Max(0, (i - 1) * cellSize), cellSize * _stageLevelList.Count - ((RectTransform)transform).rect.height);
            }
            else
            {
                instanceWidget.Init(stageLevel, false);
            }
            _levelWidgetDict.Add(stageLevel.id, instanceWidget);
        }

        //刷新content区大小
        ContentTrans.sizeDelta = new Vector2(ContentTrans.rect.width, cellSize * _stageLevelList.Count);
        // The content height is cells times count, so the scroll range matches the number of rows.
        ContentTrans.anchoredPosition = new Vector2(ContentTrans.anchoredPosition.x, offset);
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }
    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }

    private object[] OnChapterChanged(bool hasCallback, params object[] options)
    {
        // Same effect as OnChapterTypeChanged: replace the whole selection and rebuild from the
        // database.
        _stageSelected = (StageSelect)options[0];

        RefreshData();
        RefreshUI();

        return null;
    }
    private object[] OnChapterTypeChanged(bool hasCallback, params object[] options)
    {
        _stageSelected = (StageSelect)options[0];

        RefreshData();
        RefreshUI();
        return null;
    }

    private object[] OnLevelSelected(bool hasCallback, params object[] options)
    {
        // The clicked widget marks itself selected in LevelWidget.LevelBtnClicked; this only
        // un-highlights the previous widget and records the new one. Clicking the level that is
        // already selected changes nothing.
        StageLevel s1 = (StageLevel)options[0];
        int lIndex = s1.stage_no;
        LevelType lType = (LevelType)s1.is_elite;
        if(_stageSelected.lIndex != lIndex || _stageSelected.lType != lType)
        {
            // Nothing to cancel if no widget matched the selection while the list was being built.
            if (_curSelectedLevelWidget != null) _curSelectedLevelWidget.CancleSelected();
            _stageSelected.lIndex = lIndex;
            _stageSelected.lType = lType;
            // Throws KeyNotFoundException if the id is not in the list that is currently built.
            _curSelectedLevelWidget = _levelWidgetDict[s1.id];
        }
        return null;
    }

    #endregion
}
