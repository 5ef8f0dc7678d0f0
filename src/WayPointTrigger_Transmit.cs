/*
 * Advances the game to nextStageRoute as a passed stage when an object triggers the point, either
 * after delayTime seconds or, for a delay of 0 or less, within the same call. Before advancing, it
 * clears the combo display and resets the data manager's temporary data.
 */
using UnityEngine;
using FrameWork;
/// <summary>
/// 穿梭，到达一个点后会移动到下一个关卡。
/// 触发传送时调用。
/// </summary>
public class WayPointTrigger_Transmit : WayPointTrigger
{
    public Route nextStageRoute;
    public float delayTime = 0f;
    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        if (base.OnTrigger(wayPoint, sender))
        {
            if (delayTime > 0f)
                Invoke("Transmit", delayTime);
            else
                Transmit();
            return true;
        }
        return false;
    }

    private void Transmit()
    {
        PVEUIManager.Instance.ClearComboInfo();
        FrameWork.Singleton<PVEGameManager>.Instance.DataManager.ResetTempData();

        TaskLevel.Instance.ProceedToNextStage(nextStageRoute, StageType.Pass);
    }
}
