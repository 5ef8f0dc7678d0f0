/*
 * Rank list panel with two click handlers that slide the list in or out by playing the "RankShow"
 * or "RankHide" clip on the assigned animation agent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class RankListUI : WidgetBase
{

    [Header("----- Ani -----")]
    public UIAniAgent _aniAgent;



    #region 排行榜弹出
    /// <summary>
    /// 排行榜弹出
    /// </summary>
    public void OnRankListClickPop()
    {
        _aniAgent.Play("RankShow");
    }
    #endregion


    #region 收回
    /// <summary>
    /// 收回
    /// </summary>
    public void OnRankListClickPush()
    {
        _aniAgent.Play("RankHide");
    }
    #endregion
}
