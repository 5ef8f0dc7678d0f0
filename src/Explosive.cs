using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something that blows up (rocket, car bomb, spider mine, skill blast): at Boom it shows the
/// explosion at _boomPosition, plays the sound, shakes the camera near the player and hurts every
/// living pawn within _damageRadius except its owner.
/// </summary>
public class Explosive : MonoBehaviour
{
    public GameObject _explodeEffect;
    public GameObject _childEffect;
    public AudioClip _boomAudio;

    // Seconds the explosion effect stays.
    public float explodeEffectTime = 3f;

    // The camera shakes when the blast is this close to the local player.
    public float shakeDistance = 15f;

    [HideInInspector]
    public ActionController _acOwner;

    [HideInInspector]
    public float _damage;

    [HideInInspector]
    public float _damageRadius = 3f;

    // Marker of the blast area on the ground.
    [HideInInspector]
    public GameObject _rangDrawer;

    // Pawns hurt by the last blast.
    protected List<Pawn> targets = new List<Pawn>();

    protected AudioSource _audioSource;
    protected bool _isActive;
    protected Vector3 _boomPosition;

    // The skill that launched it.
    private int _skillId;

    protected virtual void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Init(int skillId)
    {
        _skillId = skillId;
    }

    protected virtual void OnCollisionEnter(Collision others)
    {
    }

    protected virtual void Boom()
    {
        _isActive = false;
        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.None);
        if (_audioSource != null && _boomAudio != null)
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
    }

    protected virtual void ShowExplodeEffect()
    {
        if (_explodeEffect != null)
        {
            GameObject fx = PoolUtils.Spawn(_explodeEffect, _boomPosition, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(fx, explodeEffectTime, EPoolType.Effect);
        }
        if (_childEffect != null)
        {
            _childEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Hurts each living pawn in the blast once, pushed away from its centre. The prop kind names
    /// what blew up.
    /// </summary>
    protected void TakeDamage(PropManager.PropType type)
    {
        if (targets == null)
        {
            targets = new List<Pawn>();
        }
        targets.Clear();
        Collider[] cols = Physics.OverlapSphere(_boomPosition, _damageRadius);
        for (int i = 0; i < cols.Length; i++)
        {
            HitTriggerAgent agent = cols[i].gameObject.GetComponent<HitTriggerAgent>();
            Pawn pawn = agent != null ? agent.GetOwnerPawn() : cols[i].transform.root.GetComponent<Pawn>();
            if (pawn == null || pawn == _acOwner || !pawn.IsAlived || targets.Contains(pawn))
            {
                continue;
            }
            targets.Add(pawn);
            Vector3 dir = pawn.transform.position - _boomPosition;
            pawn.OnHit(_acOwner, _damage, pawn.transform.position, dir, BodyType.Chest, cols[i].gameObject, false);
        }
    }

    protected bool ShouldShakeCamera()
    {
        ActionController player = Outset.ActorManager.Instance.LocalPlayer;
        return player != null && Vector3.Distance(player.transform.position, _boomPosition) <= shakeDistance;
    }

    protected void ShakeCamera()
    {
        if (PVECameraController.Instance != null)
        {
            PVECameraController.Instance.ShakeCamera(6, 0.5f, 6, 0.7f);
        }
    }
}
