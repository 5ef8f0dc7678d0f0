/*
 * Machine gun that fires only when it is not turning: it stops while aiming and starts again 0.5 s
 * after its last rotation.
 */
using UnityEngine;

public class VehicleMachineGun : VehicleWeapon
{

    protected override void Start()
    {
        base.Start();
        // Setting NeedAim to false leaves aiming on, so the flag is cleared directly.
        NeedAim = false;
        _onAim = false;
    }
    public override void UpdatePart()
    {
        base.UpdatePart();

        if (_onAim)
        {
            if (_vehicle.IsFiring)
            {
                _vehicle.StopFire();
            }
        }
        else
        {
            if (_vehicle.IsFiring || Time.time - _lastRotateTime <= 0.5 )
            {
                return;
            }
            _vehicle.StartFire();
        }


    }
}
