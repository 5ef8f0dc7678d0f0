/*
 * Listens for the SpawnVehicle event and, delayTime seconds later, spawns the configured vehicle,
 * links it to its VehicleItem and starts it along the Route on the item's MovePath. The listener
 * is registered in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class SpawnVehiclePoint : MonoBehaviour {
    public bool ChaseMode = true;
    public VehicleItem vehicleSpawn;
    public float delayTime = 1;
    public void Awake()
    {
        EventDispatcher.RegEvent(EventKeys.SpawnVehicle.ToString(), SpawnVehicleTrigger);
    }

    public void OnDestroy()
    {
        EventDispatcher.UnRegEvent(EventKeys.SpawnVehicle.ToString(), SpawnVehicleTrigger);
    }

    private object[] SpawnVehicleTrigger(bool hasCallBack, params object[] options)
    {
        // Invoke finds the method by name, so renaming GenerateVehicle breaks this; each event
        // schedules its own spawn.
        this.Invoke("GenerateVehicle", delayTime);

        return null ;
    }

    void GenerateVehicle()
    {
        if (vehicleSpawn == null)
        {           
            return;
        }

        GameObject vehicleObj = TaskLevel.SpawnVehicle(vehicleSpawn);
        Vehicle vehicle = vehicleObj.GetComponent<Vehicle>();
        vehicle.SpawnConfig = vehicleSpawn;
        // The config and the spawned object reference each other, and ActiveVehicle reads the
        // object back through this field.
        vehicleSpawn.VehicleObject = vehicleObj;

        ActiveVehicle(vehicleSpawn, vehicleSpawn.MovePath.GetComponent<Route>());
        if (vehicleSpawn.CheckDead)
        {
            Pawn.AlivedPawns.Add(vehicleObj.GetComponent<VehicleController>());
        }
    }

    void ActiveVehicle(VehicleItem vehicle, Route route)
    {
        //设置移动方式和速度
        VehicleController ctrl = vehicle.VehicleObject.GetComponent<VehicleController>();
        int count = Mathf.Min(vehicle.SpawnItems.Length, ctrl.vehicle.MaxPassengerCount);
        // LoadPassenger seats passengers on this side, so the side comes from the route.
        ctrl.vehicle.SeatSide = route.seatType;

        VehicleMoveAgent moveAgent = vehicle.VehicleObject.GetComponent<VehicleMoveAgent>();
        moveAgent.MovePath = route;
        moveAgent.StartMove();
        vehicle.IsStart = true;
    }
    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.blue; 
        Gizmos.DrawSphere(transform.position, 0.5f);   
    }
}
