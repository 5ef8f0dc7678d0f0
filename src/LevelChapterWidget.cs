/*
 * Drives the chapter header of the level select screen and slides it between chapters. Init takes
 * a StageSelect, sets the current chapter, passes the same selection to the child info and scroll
 * widgets and fills the labels. While the widget is enabled, a ChapterChanging event starts
 * PlayAnimation. That coroutine slides the header out, swaps the index while it is off screen,
 * refreshes the labels, broadcasts ChapterChangeAniCompleted and slides the header back in. The
 * _isChanging flag blocks overlapping changes, and OnDisable snaps the header back to the middle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class LevelChapterWidget : WidgetBase
{
    [SerializeField]
    private Label _chapterNumLabel;
    [SerializeField]
    private Label _chapterNameLabel;
    [SerializeField]
    private Label _curChapterStarGotLabel;
    [SerializeField]
    private Label _totalStarGotLabel;
    [SerializeField]
    private Button _leftBtn;
    [SerializeField]
    private Button _rightBtn;
    public Action<int> ChangeCompleteCb;

    [SerializeField]
    private LevelInfoWidget _levelInfoWidget;
    [SerializeField]
    private LevelScrollWidget _levelScrollWidget;

    public LevelInfoWidget CurrLevelInfoWidget
    {
        get { return _levelInfoWidget; }
    }

    /// <summary>
    /// Used by RefreshUI as the id of the Chapter row, so it must match an id in that table.
    /// </summary>
    private int _curChapterIndex = 1;
    private ChapterType _curChapterType = ChapterType.Normal;

    private RectTransform _rectTrans;
    private int _toChapterIndex;
    /// <summary>
    /// True from an accepted change request until the enter slide ends or the widget is disabled;
    /// change requests arriving in between are dropped.
    /// </summary>
    private bool _isChanging;
    /// <summary>
    /// Shared by both slide phases; OnChangeChapter zeroes it before the exit phase, and
    /// PlayAnimation zeroes it again before the enter phase.
    /// </summary>
    private float _elapse;
    public float enterDuration = 0.3f;
    public float exitDuration = 0.2f;
    public Vector2 leftPosition;
    public Vector2 midPosition;
    public Vector2 rightPosition;

    #region -- built-in functions.
    void Awake()
    {
        _rectTrans = gameObject.GetComponent<RectTransform>();
    }
    void OnEnable()
    {
        AttachEvent();
    }
    void OnDisable()
    {
        DetachEvent();
        // Deactivating the GameObject stops its coroutines, so without this reset the header would
        // stay part-way off screen and _isChanging would stay true, blocking every later chapter
        // change.
        if (_isChanging)
        {
            _rectTrans.anchoredPosition = midPosition;
            _isChanging = false;
        }
    }

    void OnDestroy()
    {
        DetachEvent();
    }

    #endregion

    #region -- public functions.
    public override void Init(params object[] options)
    {
        // options[0] must be a StageSelect, or the cast throws.
        StageSelect selectedStage = (StageSelect)options[0];
        _curChapterIndex = selectedStage.cIndex;
        _curChapterType = selectedStage.cType; ;

        _levelInfoWidget.Init(selectedStage);
        _levelScrollWidget.Init(selectedStage);

        RefreshUI();
    }
    #endregion

    #region -- private functions.

    IEnumerator PlayAnimation()
    {
        // Moving to a higher chapter exits left and enters from the right, and a lower one does
        // the reverse; for example, going from 2 to 3 slides to leftPosition and comes back from
        // rightPosition.
        Vector2 exitToPos = _toChapterIndex > _curChapterIndex ? leftPosition : rightPosition;
        while (_elapse < exitDuration)
        {
            // Linear interpolation: with exitDuration 0.2 and _elapse 0.1, the header sits halfway
            // between midPosition and exitToPos. The loop stops before reaching the end point, and
            // the next jump covers the rest.
            _rectTrans.anchoredPosition = midPosition + (exitToPos - midPosition) * _elapse / exitDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        Vector2 enterFromPos = _toChapterIndex > _curChapterIndex ? rightPosition : leftPosition;
        _rectTrans.anchoredPosition = enterFromPos;
        // The index is swapped while the header is off screen, so RefreshUI changes the text out
        // of view.
        _curChapterIndex = _toChapterIndex;

        RefreshUI();
        // Listeners receive the new chapter index only after the header labels show it.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChangeAniCompleted, _curChapterIndex);

        _elapse = 0f;
        while (_elapse < enterDuration)
        {
            _rectTrans.anchoredPosition = enterFromPos + (midPosition - enterFromPos) * _elapse / enterDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        // Snaps exactly to the middle, because the enter loop ends with a fraction just below 1.
        _rectTrans.anchoredPosition = midPosition;
        _isChanging = false;
    }

    private void RefreshUI()
    {
        Chapter chapter = DAO<Chapter>.GetInfoWithCondition("Chapter", "id", _curChapterIndex);
        _chapterNumLabel.Text = string.Format(Localization.Instance.GetText("stage001"), _curChapterIndex);
        _chapterNameLabel.Text = Localization.Instance.GetText(chapter.name);
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanging, OnChangeChapter);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChangeChapterType);
    }
    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanging, OnChangeChapter);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChangeChapterType);
    }

    private object[] OnChangeChapter(bool hasCallback, params object[] options)
    {
        int newChapter = (int)options[0];
        // Requests during an animation, or for the chapter already shown, are dropped and not
        // queued.
        if (_isChanging || _curChapterIndex == newChapter) return null;

        _toChapterIndex = newChapter;

        _isChanging = true;
        _elapse = 0f;
        this.StartCoroutine(PlayAnimation());

        return null;
    }

    /// <summary>
    /// Changing the chapter type stores the new type and redraws the labels without any slide.
    /// </summary>
    private object[] OnChangeChapterType(bool hasCallback, params object[] options)
    {
        StageSelect ss = (StageSelect)options[0];
        _curChapterType = ss.cType;
        RefreshUI();

        return null;
    }

    #endregion
}
