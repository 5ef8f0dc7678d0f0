/*
 * Pauses the arriving helicopter's move agent, and Update resumes it once stayTime seconds have
 * passed since the trigger. startStay clears after the resume, so the resume happens once per
 * trigger.
 */
using UnityEngine;

public class WayPointTrigger_StayAwhile_Helicopter : WayPointTrigger
{
    private float startTime;
    private bool startStay;
    private HelicopterMoveAgent moveAgent;

    public float stayTime = 10f;//停留时间

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        moveAgent = sender.GetComponent<HelicopterMoveAgent>();
        moveAgent.Pause();

        startTime = Time.time;
        startStay = true;

        return true;
    }

    protected override void Update()
    {
        if (startStay && Time.time - startTime >= stayTime)
        {
            moveAgent.Resume();
            startStay = false;
        }
    }
}
