/*
 * Behavior Designer action that runs the base update and then returns Running, so it never
 * completes by itself.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class MoveToBunker_Team : HAction {

    protected bool _isMoving;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        base.OnUpdate();
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        base.OnEnd();


    }
}
