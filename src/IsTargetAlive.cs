/*
 * Condition task that succeeds only when the agent has a target Pawn that reports IsAlived. A null
 * target fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("HFire")]
[TaskDescription("目标是否活着")]
public class IsTargetAlive : Outset.HConditional
{

    public override TaskStatus OnUpdate()
    {
        Pawn target = _aiAgent.Target;

        if (target != null && target.IsAlived)
        {
            return TaskStatus.Success;
        }

        else
        {
            return TaskStatus.Failure;
        }
    }
}
