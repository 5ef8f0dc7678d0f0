/*
 * An Explosive that detonates as soon as it is fired. Fire turns the object toward the given
 * point, stores it as the blast position and calls Boom. Boom applies bazooka-typed damage, shows
 * the pooled explosion effect for 2 seconds, switches the audio to the one-shot boom clip, may
 * shake the camera and destroys any range drawer.
 */
using System;
using Outset;
using UnityEngine;

public class SkillItemLineToTarget : Explosive
{
	public GameObject _chargeEffect;

	private float _timer;

	public float showDuration = 2f;

	public float aliveTime = 2f;

	protected override void Awake()
	{
		base.Awake();
	}

	private void OnDestroy()
	{
		// Empties the target list before dropping the reference, so any other holder of the same
		// list also sees it cleared.
		targets.Clear();
		targets = null;
		_isActive = false;
	}

	public void Fire(Vector3 position)
	{
		_isActive = true;
		base.transform.LookAt(position);
		_boomPosition = position;
		Boom();
	}

	protected override void ShowExplodeEffect()
	{
		if (_explodeEffect != null)
		{
			GameObject gameObject = PoolUtils.Spawn(_explodeEffect, _boomPosition, Quaternion.identity, EPoolType.Effect);
			PoolUtils.Despawn(gameObject, 2f, EPoolType.Effect);
		}
	}

	protected override void Boom()
	{
		_isActive = false;
		ShowExplodeEffect();
		TakeDamage(PropManager.PropType.Bazooka);
		if (null != _audioSource)
		{
			_audioSource.Stop();
			_audioSource.clip = _boomAudio;
			_audioSource.loop = false;
			_audioSource.Play();
		}
		if (ShouldShakeCamera())
		{
			ShakeCamera();
		}
		if (null != _rangDrawer)
		{
			UnityEngine.Object.Destroy(_rangDrawer);
		}
	}
}
