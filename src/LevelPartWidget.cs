/*
 * Draws one stage cell of a chapter map: number, name and icon, stars lit from the stage's result
 * history, the chapter's win progress, and a selected or unselected material. Init takes the
 * StageLevel and a selection flag, RefreshData finds the matching Stage row and lock state, and
 * RefreshUI draws. LevelBtnClicked and CancleSelected flip the flag and redraw.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;


public class LevelPartWidget : WidgetBase
{
    public Material SelectedMaterial;
    public Material NoSelectMaterial;
    public LevelType WidgetType;
    public Text levelNum;
    public Text levelName;
    public GameObject selectedLightFrame;
    public GameObject selectedSign;
    public Image levelIcon;
    public Image lockIcon;
    public Image[] starIcons;
    public Image BossFlag;
    public Sprite starNormal;
    public Sprite starLight;
    public Label condLabel1;
    public Label condLabel2;
    public GameObject _Surface;
    public ProgressBar _TaskProgress;
    private bool _isSelected = false;
    private bool _isLocked = false;
    private Stage _stage = null;
    private StageLevel _stageLevel = null;
    private int _lv, _star;
    private List<Props> _awardInfos = new List<Props>();
    private bool _isFirstInitUI=true;

    public bool Selected
    {
        get
        {
            return _isSelected;
        }
    }

    public override void Init(params object[] options)
    {
        _stageLevel = (StageLevel) options[0];
        _isSelected = (bool) options[1];

        RefreshData();
        RefreshUI();
        // Share of the chapter's stages already won, e.g. 3 of 10 gives 0.3; with a stage count of
        // zero, float division yields NaN or infinity instead of throwing.
        float progress = (float)StageManager.Instance.GetWinnedStageCountInCurChpter(_stageLevel.chapter_id) / (float)StageManager.Instance.GetMaxStageNumOfChapter(_stageLevel.chapter_id);
        _TaskProgress.SetInitProgress(progress);
    }

    #region 按钮回调

    public void EnterLevelInfo()
    {
    }

    #endregion

    private void RefreshData()
    {
       // The Stage row is matched on chapter, stage number and elite flag rather than by id; a
       // miss is only logged.
       _stage = DAO<Stage>.GetInfoWithSql(string.Format("select * from Stage where chapter_id={0} and no={1} and is_elite={2}",_stageLevel.chapter_id,_stageLevel.stage_no,_stageLevel.is_elite));
       if(_stage == null) {
           Debug.Log(string.Format("ChapterId={0} Type={1} stageNo={2} stageElite={3}",_stageLevel.chapter_id,_stageLevel.level,_stageLevel.stage_no,_stageLevel.is_elite));
       }
        // Besides the lock flag, this lookup fills _lv and _star through out parameters.
        _isLocked = StageManager.Instance.IsStageLevelLocked(_stageLevel.id, out _lv, out _star);
        _awardInfos.Clear();
    }

    public void LevelBtnClicked()
    {
        if (!_isSelected)
        {
            _isSelected = true;
            RefreshUI();
            levelIcon.material = SelectedMaterial;
        }
    }

    public void CancleSelected()
    {
        _isSelected = false;
        RefreshUI();
    }
    /// <summary>
    /// One pass of adjacent swaps, in place, that carries the largest value to the last index, e.g.
    /// [5,2,7,1] becomes [2,5,1,7].
    /// </summary>
    public void RankList(List<int> arr)
    {
        int temp = 0;
        for (int i = 0; i < arr.Count-1 ; i++)
        {
            if (arr[i]>arr[i + 1])
            {
                temp = arr[i + 1];
                arr[i+1] = arr[i];
                arr[i] = temp;
            }
        }
    }
    private void RefreshUI()
    {
        BossFlag.gameObject.SetActive(false);
        _Surface.SetActive(!_isSelected);
        // Each history entry equal to 1 lights one star, filled from the left: [1,0,1] lights two,
        // and a null list lights none.
        List<int> list = StageManager.Instance.GetHistoryResultByStageLevelId(_stageLevel.id);
        int starnum = 0;
        if (list!=null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i]==1)
                {
                    starnum++;
                }
            }
           
        }
        for (int i = 0; i < starIcons.Length; i++)
        {
            if (i<starnum)
            {
                starIcons[i].overrideSprite = starLight;
            }
            else
            {
                starIcons[i].overrideSprite = starNormal;

            }
        }
        lockIcon.gameObject.SetActive(false);
        // Number, name and icon are set only on the first draw; later calls update just the stars,
        // lock icon, cover and material.
        if (_isFirstInitUI)
        {
            _isFirstInitUI = false;
            levelNum.text = _stage.no.ToString();
            levelName.text = Localization.Instance.GetText(_stage.name);
            levelIcon.overrideSprite = StageManager.Instance.GetStageMapWithIconNameAtOutSet(_stage.icon);   
        }
  
        if (!_isSelected)
        {
            levelIcon.material = NoSelectMaterial;
        }
        else
        {
            levelIcon.material = SelectedMaterial;
        }
        BossFlag.gameObject.SetActive(false);
        
    }
}
