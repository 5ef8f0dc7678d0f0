/*
 * Turret part that turns toward the vehicle's target on each update while aiming is needed, and
 * reports through OnAim whether it is still turning.
 */
using UnityEngine;

public abstract class VehicleWeapon : VehiclePart
{

    protected Quaternion _desireLookRotation;
    protected Quaternion _lerpedRotation;
    protected float _lerpDelta;
    protected float _lastRotateTime;

    public float rotateSpeed = 0.1f;
    protected bool _needAim = true;
    protected bool _onAim = true;
    public bool NeedAim
    {
        // Turning aiming on also marks the weapon as on-aim; turning it off leaves that flag as it
        // was.
        set
        {
           _needAim = value;
            if (_needAim)
            {
                _onAim = true;
            }
        }
        get { return _needAim; }
    }

    public bool OnAim
    {
        get { return _onAim; }
    }
    public override void UpdatePart()
    {
        if (_controller == null
            ||!_controller.IsAlived
            || !_controller.gameObject.activeSelf
            || _vehicle.Target == null)
        {
            return;
        }

        base.UpdatePart();

        if (_needAim)
        {
            RotateWeapon();
        }

    }

    protected virtual void RotateWeapon()
    {
        _desireLookRotation.SetLookRotation(_vehicle.Target.transform.position - this.transform.position);
        // Unity's quaternion equality allows tiny differences, so reaching the target counts as
        // aimed.
        if (this.transform.rotation == _desireLookRotation)
        {
            _onAim = false;
        }
        else
        {
            // The lerp factor only grows. For example, at rotateSpeed 0.1 and 60 fps it gains
            // about 0.0017 per frame, and after about 10 s it snaps fully onto the target.
            _lerpDelta += Time.deltaTime * rotateSpeed;
            _lerpDelta = Mathf.Min(_lerpDelta, 1);
            _lerpedRotation = Quaternion.Lerp(this.transform.rotation, _desireLookRotation, _lerpDelta);
            this.transform.rotation = _lerpedRotation;
            _lastRotateTime = Time.time;

            _onAim = true;
        }
    }
}
