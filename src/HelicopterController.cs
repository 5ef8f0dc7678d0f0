/*
 * Turns the death of a helicopter into a physics fall and a crash. Awake keeps gravity off until
 * OnDead stops movement, plays the die animation, sets isDroping and turns gravity on. The first
 * collision while falling spawns a pooled explosion at bombPoint, plays the blast sound and starts
 * ShowCrash.
 */
using System.Collections;
using UnityEngine;

public class HelicopterController : VehicleController
{
	public WayPoint dropPoint;

	public float dropSpeed = 0.02f;

	public Transform bombPoint;

	public float maxDropTime;

	protected Helicopter _helicopter;

	private bool isDroping;

	private Rigidbody rigidbody;

	protected override void Awake()
	{
		base.Awake();
		RotateSelf(bRotate: false);
		_helicopter = GetComponent<Helicopter>();
		rigidbody = GetComponent<Rigidbody>();
		rigidbody.useGravity = false;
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
		_helicopter.PlayDie();
		isDroping = true;
		rigidbody.useGravity = true;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Clearing isDroping makes the blast happen only once. If BombEffect is unset, the flag
		// stays set and no crash is shown.
		if ((Object)BombEffect != (Object)null && isDroping)
		{
			isDroping = false;
			BombEffect.SetActive(value: true);
			GameObject gameObject = PoolUtils.Spawn(BombEffect, bombPoint.position, Quaternion.identity, EPoolType.Effect);
			gameObject.transform.SetParent(bombPoint);
			PoolUtils.Despawn(gameObject, 1f, EPoolType.Effect);
			SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(SceneSoundEffect.CarBoomSE);
			StartCoroutine(ShowCrash());
		}
	}

	private IEnumerator ShowCrash()
	{
		rigidbody.useGravity = false;
		rigidbody.isKinematic = false;
		yield return new WaitForSeconds(0.5f);
		// 126 is the sum of the freeze flags 2 through 64, so all position and rotation axes lock
		// half a second after impact.
		rigidbody.constraints = (RigidbodyConstraints)126;
		crashMesh.SetActive(value: true);
		normalMesh.SetActive(value: false);
	}
}
