/*
 * Turns a helicopter that reaches this point into a hovering attacker. OnTrigger stops its route,
 * stores its attack points and the point's AttackTarget, and starts the Update timers. Every
 * seekAttackPointInterval seconds, unless a move is in progress, the helicopter flies to a random
 * attack point. Every attackInterval seconds it picks a new target if needed and fires. Update
 * stops once the move agent is gone or dead.
 */
using UnityEngine;
using DG.Tweening;

//武装直升机航点 攻击目标
public class WayPointTrigger_Attack_UAV : WayPointTrigger
{
    Helicopter uav;
    HelicopterMoveAgent uavMoveAgent;
    private bool start;
    private float startTime;
    private int AttackTarget;

    private Vector3[] attackPoints;
    private bool isMovingToAttackPoint;
    private float lastSeekAttackTime;

    public float attackInterval = 1f;
    public float seekAttackPointInterval = 5f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        uav = sender.GetComponent<Helicopter>();
        uavMoveAgent = sender.GetComponent<HelicopterMoveAgent>();
        uavMoveAgent.StopMove();
        attackPoints = uavMoveAgent.GetAttackPoints();
        start = true;
        startTime = Time.time;
        AttackTarget = wayPoint.AttackTarget;
        return true;
    }

    protected override void Update()
    {
        if (!start || uavMoveAgent == null || uavMoveAgent.dead)
        {
            return;
        }

        if (start && Time.time - lastSeekAttackTime >= seekAttackPointInterval && !isMovingToAttackPoint)
        {
            this.SeekAttackPoint();
        }

        if (start && Time.time - startTime >= attackInterval)
        {
            this.Attack();
        }
    }

    void Attack()
    {
        if (uav.Target == null || !uav.Target.IsAlived)
        {

            uav.SetTarget(AttackTarget);
        }
        uav.StartFire();
        startTime = Time.time;
    }

    void SeekAttackPoint()
    {
        uavMoveAgent.StopMove();

        // attackPoints needs at least one entry. Random.Range with int bounds picks an index from
        // 0 to Length minus 1.
        int index = Random.Range(0, attackPoints.Length);
        Vector3 movePoint = attackPoints[index];
        isMovingToAttackPoint = true;
        lastSeekAttackTime = Time.time;

        uavMoveAgent.MoveTo(movePoint, 3f, Complete);
    }

    void Complete()
    {
        isMovingToAttackPoint = false;
    }


}
