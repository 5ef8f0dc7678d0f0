/*
 * Parks the arriving vehicle, hides it, and remembers the local player's AI as an AIPlayerChase.
 * When the ResumeVehicle event arrives, ResumeMove shows the vehicle again, loads the player in as
 * a passenger, and gives the player the chase weapon at the Bone01/weapon child. It then resumes
 * the vehicle. The event is registered in Awake and removed in OnDestroy. ResumeMove depends on
 * OnTrigger having run first, because it uses the stored vehicle and player.
 */
using UnityEngine;
using Outset;

/// <summary>
/// 路点，角色挂载为载具乘员
/// </summary>
public class WayPointTrigger_Vehicle_Ride : WayPointTrigger
{
    private GameObject _vehicleObject;
    private AIPlayerChase _chasePlayer;

    protected override void Awake()
    {
        EventDispatcher.RegEvent("ResumeVehicle", ResumeMove);// 注册事件
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent("ResumeVehicle", ResumeMove);
    }

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _vehicleObject = sender;
        VehicleMoveAgent moveAgenet = sender.GetComponent<VehicleMoveAgent>();
        moveAgenet.Pause();
        _vehicleObject.SetActive(false);
        // The as cast yields null when the local player's agent is not an AIPlayerChase.
        _chasePlayer = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerChase;
        return true;
    }

    private object[] ResumeMove(bool hasCallback, object[] options)
    {
        _vehicleObject.SetActive(true);
        _vehicleObject.GetComponent<VehicleController>().LoadUpPassenger(_chasePlayer);

        Transform vehicleMGSlot = _vehicleObject.transform.Find("Bone01/weapon");//机枪专用挂载点
        _chasePlayer._weaponManager.ChangeToChaseWeapon(vehicleMGSlot);
        _chasePlayer.ProceedToChaseBattal();//角色实例化新武器

        if (_vehicleObject != null)
        {
            _vehicleObject.GetComponent<VehicleMoveAgent>().Resume();
        }

        return null;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
