/*
 * Behavior Designer composite that runs a single child. The child's index is read from
 * fEntryBehavior in the agent's bot config each time the task starts. After that child executes,
 * or on end or reset, the index returns to -1, so CanExecute is false and no other child runs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class HSetAIEntryBehavior : Composite {

    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake()
    {
        _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
    }

    public override void OnStart()
    {
        curRunIndex = _aiAgent._botAIConfig.fEntryBehavior;
    }

    private int curRunIndex = -1;
    public override int CurrentChildIndex()
    {

        return curRunIndex;
    }

    public override bool CanExecute()
    {
        return curRunIndex != -1;
    }

    public override void OnChildExecuted(TaskStatus childStatus)
    {
        curRunIndex = -1;
    }

    public override void OnEnd()
    {
        curRunIndex = -1;
    }

    public override void OnReset()
    {
        curRunIndex = -1;
    }
}
