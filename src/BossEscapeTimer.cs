/*
 * Makes the attached AIBoss_MrJ boss escape once its hit points fall to lowHPRate of the maximum,
 * and can fire a level event at the same time.
 */
using UnityEngine;

public class BossEscapeTimer : HitPointLowEvent
{
    public int timerCount = 0;
    public string titleText = null;
    public bool endGameWhenTimeOver = false;
    public bool victoryWhenTimeOver = false;
    public bool levelEvent = false;
    public int eventID;
    AIBoss_MrJ boss = null;

    protected override void Start()
    {
        base.Start();
        boss = GetComponent<AIBoss_MrJ>();
    }

    protected override void FixedUpdate()
    {
        // The method returns early unless HP is at or below Max × lowHPRate. With Max 1000 and a
        // rate of 0.3, 300 passes and 301 does not; a rate of zero or less turns it off.
        if (_triggerCount > maxTriggerCount ||
            lowHPRate <= 0 ||
            _pawn == null ||
            _pawn._hitPoint.Value > _pawn._hitPoint.Max * lowHPRate) return;

        base.FixedUpdate();
        if (eventID > 0)
        {
            TaskLevel.Instance.FireEvent(eventID);
            _triggerCount++;
        }

        // Escape runs on every physics step that gets past the guard.
        boss.Escape();
    }
}
