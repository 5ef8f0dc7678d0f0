/*
 * Shows one level cell in the level list. Init takes a StageLevel and a selected flag; RefreshData
 * loads the matching Stage row and the lock state with its unlock requirements, and RefreshUI
 * draws the selection frame, highlight, stars, lock and requirement labels. The number, name and
 * icon are drawn only on the first refresh. CancleSelected and LevelBtnClicked flip the selection
 * and redraw.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class LevelWidget : WidgetBase
{
    public LevelType WidgetType;
    public Text levelNum;
    public Text levelName;
    public GameObject selectedLightFrame;
    public GameObject selectedSign;
    public Image levelIcon;
    public Image lockIcon;
    public Image[] starIcons;
    public Sprite starNormal;
    public Sprite starLight;
    public Label condLabel1;
    public Label condLabel2;
    public GameObject _highLight;

    private bool _isSelected;
    private bool _isLocked;

    private Stage _stage;
    private StageLevel _stageLevel;
    /// <summary>
    /// Filled by the out parameters of IsStageLevelLocked; a zero means there is no requirement of
    /// that kind, and its label is hidden.
    /// </summary>
    private int _lv, _star;//达成解锁条件需要的

    public bool Selected
    {
        get { return _isSelected; }
    }

    #region -- public functions
    public override void Init(params object[] options)
    {
        _stageLevel = (StageLevel)options[0];
        _isSelected = (bool)options[1];
        RefreshData();
        RefreshUI();
    }

    public void CancleSelected()
    {
        _isSelected = false;
        RefreshUI();
    }

    public void LevelBtnClicked()
    {
        // A click on a cell that is already selected does nothing, so the redraw and highlight
        // change happen only once.
        if (_isSelected) return;

        _isSelected = true;
        RefreshUI();
    }
    #endregion

    #region -- private functions
    private void RefreshData()
    {
        _stage = DAO<Stage>.GetInfoWithSql(string.Format("select * from Stage where chapter_id={0} and no={1} and is_elite={2}", _stageLevel.chapter_id, _stageLevel.stage_no, _stageLevel.is_elite));
        // A missing Stage row is only logged with its lookup keys; the first RefreshUI later reads
        // _stage for the number, name and icon.
        if (_stage == null)
        {
            Debug.Log(string.Format("ChapterId={0} Type={1} stageNo={2} stageElite={3}", _stageLevel.chapter_id, _stageLevel.level, _stageLevel.stage_no, _stageLevel.is_elite));
        }
        _isLocked = StageManager.Instance.IsStageLevelLocked(_stageLevel.id, out _lv, out _star);
    }
    private void RefreshUI()
    {
        selectedLightFrame.SetActive(_isSelected);
        selectedSign.SetActive(_isSelected);
        //高亮
        if (Booter.IsHighlightLv(_stageLevel.id) &&
            !_isSelected&&_highLight!=null)
        {
            _highLight.SetActive(true);
        }
        else if(_highLight!=null)
        {
            _highLight.SetActive(false);
        }
        //刷新三颗星级状态
        List<int> starArr = StageManager.Instance.GetHistoryResultByStageLevelId(_stageLevel.id);
        // Counts history entries equal to 1 as earned stars, for example [1,0,1] gives 2; a null
        // history gives 0.
        int num = 0;
        if (starArr != null)
        {
            for (int i = 0; i < starArr.Count; ++i)
            {
                if (starArr[i] == 1)
                {
                    num += 1;
                }
            }
        }
        // The first num icons are lit and the rest are normal; if num exceeds starIcons.Length,
        // the extra stars are not shown.
        for (int i = 0; i < starIcons.Length; ++i)
        {
            if (i < num)
            {
                starIcons[i].overrideSprite = starLight;
            }
            else
            {
                starIcons[i].overrideSprite = starNormal;
            }
        }
        lockIcon.gameObject.SetActive(_isLocked);
        if (_isLocked)
        {
            // When both requirements are zero, the labels keep whatever text and visibility they
            // had before.
            if (_lv!=0||_star!=0)//条件存在的时候
            {
                condLabel1.Text = string.Format(Localization.Instance.GetText("stage011"), _lv);
                condLabel2.Text = string.Format(Localization.Instance.GetText("stage012"), _star);

                // Each label shows only for its own nonzero requirement; for example, _lv=5 and
                // _star=0 shows only the level label.
                condLabel1.gameObject.SetActive(_lv!=0);
                condLabel2.gameObject.SetActive(_star!=0);
            }
        }
        //以下的实际不需要频繁刷新,线
        if (_isFirstInitUI)
        {
            // Later Init calls on the same instance do not update the number, name or icon,
            // because this flag is never set back to true.
            _isFirstInitUI = false;
            levelNum.text = _stage.chapter_id + " - " + _stage.no;
            levelName.text = Outset.Localization.Instance.GetText(_stage.name);
            levelIcon.overrideSprite = StageManager.Instance.GetStageMapWithIconName(_stage.icon);  
        }
    }
    private bool _isFirstInitUI = true;

    #endregion
}
