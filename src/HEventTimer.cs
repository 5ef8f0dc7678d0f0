/*
 * Polled two-phase timer. ScheduleAfterDelay starts a delay phase. Each OnTick call moves it into
 * the triggered phase once the delay has passed, and raises onTimeOver when the trigger duration
 * has then elapsed. A one-shot timer resets itself after firing; a cyclic one restarts the
 * duration and fires once per period. All timing reads Time.time, so nothing advances without
 * OnTick, and Enable(false) freezes ticking without clearing any state.
 */
using UnityEngine;

public class HEventTimer
{
    public delegate void OnTimeOverDelegate();
    public event OnTimeOverDelegate onTimeOver;
    private bool isEnable = true;       
    private float triggerDuration;
    private float triggerStartTime;
    private bool isCycle;
    /// <summary>
    /// True during the triggered phase. Callers such as LansAoidSkill read it through IsTrigger and
    /// may call Reset to consume it.
    /// </summary>
    private bool isTriggered;
    private bool isInDelayDuration;
    private float delayDuration;
    private float delayStartTime;
    private Pawn attachment;

    public bool IsTrigger
    {
        get
        {
            return isTriggered;
        }
    }

    public Pawn Target
    {
        get
        {
            return attachment;
        }
        set
        {
            attachment = null;
        }
    }

    public void Enable(bool value = true)
    {
        isEnable = value;
    }

    /// <summary>
    /// True while the timer is in either its delay phase or its triggered phase.
    /// </summary>
    public bool isWillTrigger()
    {
        return isInDelayDuration || isTriggered;
    }

    /// <summary>
    /// Scheduled at t = 10 with seconds 2 and duration 3, the timer enters the triggered phase on
    /// the first tick at or after t = 12. It fires on the first tick after t = 15.
    /// </summary>
    public void ScheduleAfterDelay(float seconds, float duration, bool isCyc = false, Pawn attach = null)
    {
        isCycle = isCyc;
        delayStartTime = Time.time; 
        delayDuration = seconds;
        triggerDuration = duration;
        isInDelayDuration = true;
        attachment = attach;
    }

    public void Stop()
    {
        Reset();
    }

    /// <summary>
    /// Restarts the trigger duration only while triggered. It does nothing during the delay phase.
    /// </summary>
    public void Restart()
    {
        if(isTriggered)
        {
            triggerStartTime = Time.time;
        }
    }

    public void Reset()
    {
        isTriggered = false;
        // The -1 values mark an unscheduled timer.
        triggerDuration = -1.0f;
        triggerStartTime = -1.0f;
        isInDelayDuration = false;
        delayStartTime = -1.0f;
        delayDuration = -1.0f;
        attachment = null;
    }

    public void OnTick(int i)
    {        
        if (!isEnable)
            return;
        if (isTriggered)
        {
            if (Time.time - triggerStartTime > triggerDuration)
            {
                if (!isCycle)
                {
                    isTriggered = false;
                    Reset();
                    isInDelayDuration = false; 
                }
                else
                {
                    triggerStartTime = Time.time;
                }

                // The event is raised after the state is updated, so a handler can call
                // ScheduleAfterDelay to rearm a one-shot timer.
                if(onTimeOver != null)
                {
                    onTimeOver();
                }
            }
        }
        

        else if (isInDelayDuration)
        {
            // The delay uses >= while the trigger duration uses a strict >.
            if (Time.time - delayStartTime >= delayDuration)
            {
                isTriggered = true;
                triggerStartTime = Time.time;
                isInDelayDuration = false;
            }
        }
    }

}
