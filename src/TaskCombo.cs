/*
 * Completes when the PVE session's highest combo reaches param1; it registers for no events.
 */
using UnityEngine;

public class TaskCombo : Task
{
    public override bool IsComplete
    {
        get
        {
            return   FrameWork.Singleton<PVEGameManager>.Instance.DataManager.MaxCombo >= data.param1;
        }
    }
}
