/*
 * Completes when the level has finished spawning and no alive pawn belongs to the enemy group;
 * kill events only remember the last victim. Reading IsComplete also sets
 * TaskManager.IsNeedClose_Up to the same result.
 */
using Outset;

public class TaskKillAll : Task
{
    public Pawn lastKilled;

    public void OnKill(TaskEventData eventData)
    {
        lastKilled = eventData.victim as Pawn;
    }

    public override bool IsComplete
    {
        get
        {
            FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = TaskLevel.Instance.IsFinishSpawn && AlivePawnCount();
            return TaskLevel.Instance.IsFinishSpawn && AlivePawnCount();
        }
    }

    /// <summary>
    /// 根据不同队伍，定义“所有人”
    /// </summary>
    private bool AlivePawnCount()
    {
        // Returns true when zero alive pawns have the Enemy group id; pawns in other groups do not
        // matter.
        int aliveEnemyCount = 0;
        for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
        {
            if (Pawn.AlivedPawns[i]._aiAgent._groupId == GROUP_ID.Enemy)
            {
                aliveEnemyCount++;
            }
        }
        return aliveEnemyCount <= 0;
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onKill += OnKill;
    }


}
