/*
 * Condition task that succeeds while the agent's own ActionController reports IsAlived, and fails
 * otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("HFire")]
[TaskDescription("自己是否活着")]
public class IsSelfAlive : Outset.HConditional
{

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.AcOwner.IsAlived)
        {
            return TaskStatus.Success;
        }

        else
        {
            return TaskStatus.Failure;
        }
    }
}
