/*
 * Counts destroyed vehicles of one kind and completes when the count reaches param1. Task start
 * resets the count. A kill event adds one only when the victim is a VehicleController whose
 * vehicle type matches param2.
 */
using Outset;
using UnityEngine;

public class TaskDestroyVehicle : Task
{
    public override bool IsComplete
    {
        get
        {
            return data != null && _count >= data.param1;
        }
    }

    public override void Register()
    {
        TaskManager taskMgr = FrameWork.Singleton<TaskManager>.Instance;
        taskMgr.onTaskStart += OnGameStart;
        taskMgr.onKill += OnKill;
    }

    public void OnGameStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData.victim is VehicleController)
        {
            VehicleController addin = eventData.victim as VehicleController;
            // The vehicle type is compared as an int, so with param2 2 only vehicles whose VHType
            // value is 2 count.
            if ((int)addin.vehicle.VHType == data.param2)
            {
                _count++;
            }
        }
    }
}
