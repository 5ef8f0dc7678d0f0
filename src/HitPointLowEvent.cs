/*
 * On every physics step, sends the "HitPointLowEvent" event when the Pawn's hit points are at or
 * below lowHPRate of their maximum, at most maxTriggerCount times in all. With Max 200 and rate
 * 0.5 it fires at 100 HP or less.
 */
using UnityEngine;

public class HitPointLowEvent : LevelEventTrigger {
    public float lowHPRate = 0.5f;      //当血值到该比例时，触发一个事件
    public int maxTriggerCount = 1;     //触发次数
    protected Pawn _pawn;
    protected int _triggerCount = 1;

    protected override void Start()
    {
        base.Start();
        _pawn = GetComponent<Pawn>();
        _triggerCount = 1;
    }

    protected virtual void FixedUpdate()
    {
        // The counter starts at 1, so with maxTriggerCount 1 the event is sent once. A rate of 0
        // or below, or no Pawn, disables the check.
        if(_triggerCount > maxTriggerCount || lowHPRate <= 0.0f || _pawn == null || (float)_pawn._hitPoint.Value > (float)_pawn._hitPoint.Max*lowHPRate)
        {
            return;
        }
        _triggerCount++;
        EventDispatcher.SendEvent("HitPointLowEvent");
    }
}
