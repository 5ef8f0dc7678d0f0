/*
 * Shows one level card for a StageLevel id. Init stores the id and the click callback, loads the
 * StageLevel row and derives the matching Stage id. It then passes the chapter, level, stage name
 * and icon to RefreshData. RefreshData sets the lock icon, the localized texts, the level colour
 * and the background sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork;

public delegate void TollgateInfoWidgetClick(int id);
public class TollgateInfoWidget : MonoBehaviour
{
    public Text _tollgetTxt;
    public Text _typeTxt;
    public Text _typeTxt1;
    public Image _bgImg;
    public Image _lock;
    int _tollgateId;
    TollgateInfoWidgetClick _callback;
    StageLevel _stagelv;
    void Awake()
    {
        
    }
    public void Init(int tollgateId, TollgateInfoWidgetClick callback)
    {
        _tollgateId = tollgateId;
        _callback = callback;
        _stagelv = DAO<StageLevel>.GetInfoWithCondition("StageLevel", "id", _tollgateId);
        int stageId = 0;//为了适应多章节 计算出 chapterId + levelId
        // Worked example: id 102005 gives chapterId 10 and remainder 2005, whose last three digits
        // give 5, so stageId is 10*1000+5 = 10005.
        int chapterId = _tollgateId / 10000;//取出 10x  x为ChapterId
        int tourenID = _tollgateId % 10000;//去掉 10x  x为ChapterId   01002
        int tempStageId = tourenID % 1000;
        stageId = chapterId*1000 + tempStageId;
      Stage stage = DAO<Stage>.GetInfoWithCondition("Stage", "id", stageId);
      // Throws if either lookup returns null, because both rows are dereferenced here.
      RefreshData(_stagelv.chapter_id, _stagelv.level, stage.name, stage.icon);
    }
    public void RefreshData(int chapterId, int level, string name, string strBgPath)
    {
        // The lock overlay is shown exactly when StageManager reports the level as locked.
        if (StageManager.Instance.IsStageLevelLocked(_tollgateId) == false)//已解锁
        {
            _lock.gameObject.SetActive(false);
        }
        else
        {
            _lock.gameObject.SetActive(true);
        }
        _tollgetTxt.text = string.Format(Localization.Instance.GetText("p011"), chapterId);
        _typeTxt1.text = Localization.Instance.GetText(name);
        _typeTxt.text = StageManager.Instance.GetStageLevelText(level);
        _typeTxt.color = StageManager.Instance.GetStageLevelColor(level);
        _bgImg.overrideSprite = StageManager.Instance.GetStageMapWithIconNameAtOutSet(strBgPath);
    }
}
