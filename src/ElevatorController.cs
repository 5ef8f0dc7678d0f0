/*
 * Runs the fall of a destroyed elevator. OnDead stops movement, unloads the riders, turns on
 * AutoRotate spin and records _dropStartTime. While that value is above zero, LateUpdate moves the
 * body toward dropPoint instead of running the base update. OnDropped ends the fall by setting the
 * value back to zero, showing the crash mesh, shaking the camera and calling Disapear four seconds
 * later.
 */
using DG.Tweening;
using Outset;
using UnityEngine;

public class ElevatorController : VehicleController
{
	public WayPoint dropPoint;

	public float dropSpeed = 0.02f;

	public float maxDropTime;

	private Vector3 _dropVector;

	private Vector3 _dropDirect;

	private float _dropStartTime;

	protected override void Awake()
	{
		base.Awake();
		RotateSelf(bRotate: false);
	}

	private void RotateSelf(bool bRotate)
	{
		AutoRotate component = GetComponent<AutoRotate>();
		if ((Object)null != (Object)component)
		{
			component.enabled = bRotate;
		}
	}

	public override void OnDead()
	{
		_moveAgent.Disable();
		vehicle.LeaveAllPassengers();
		RotateSelf(bRotate: true);
		_dropStartTime = Time.time;
		_dropVector = dropPoint.GetPosition();
		_dropDirect = (_dropVector - base.transform.position).normalized;
		PlayCrashAudio();
	}

	private void OnDropping()
	{
		// The fall stops once the body is less than 0.1 above the target on y, so a body that
		// starts below the target lands at once.
		if ((base.transform.position - _dropVector).y >= 0.1f)
		{
			base.transform.position += _dropDirect * dropSpeed;
			// The speed compounds every frame. At 60 fps it grows about 2.7 times per second, so
			// 0.02 becomes roughly 0.054 after one second.
			dropSpeed += dropSpeed * Time.deltaTime;
		}
		else
		{
			OnDropped();
		}
	}

	private void OnDropped()
	{
		_dropStartTime = 0f;
		RotateSelf(bRotate: false);
		if ((Object)normalMesh != (Object)null && (Object)crashMesh != (Object)null)
		{
			normalMesh.SetActive(value: false);
			crashMesh.SetActive(value: true);
		}
		if ((Object)crashEffect != (Object)null)
		{
			crashEffect.SetActive(value: true);
		}
		PVECameraController.Instance.ShakeCamera(6f, 0.5f, 6, 0.7f);
		Invoke("Disapear", 4f);
	}

	protected override void LateUpdate()
	{
		if (_dropStartTime > 0f)
		{
			// maxDropTime ends the fall even if the y threshold is never reached.
			if (Time.time - _dropStartTime > maxDropTime)
			{
				OnDropped();
			}
			else
			{
				OnDropping();
			}
		}
		else
		{
			base.LateUpdate();
		}
	}
}
