using UnityEngine;

/// <summary>
/// Sounds and effects of a weapon: shots, reload, bolt, pulling out and taking up, the muzzle
/// flash, and the impact where a bullet lands.
/// </summary>
public class WeaponEffect : MonoBehaviour
{
    public AudioClip shootSound;
    public AudioClip reloadSound;
    public AudioClip boltSound;
    public AudioClip pullOutSound;
    public AudioClip takeUpSound;

    // Muzzle flash shown at each shot.
    public GameObject fireEffect;

    // Spawned where a bullet hits.
    public GameObject hitEffect;

    // Bullet shown flying to the target in the slow-motion kill shot.
    public GameObject _BulletEffctAniamtion;

    private AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
        if (_audio == null)
        {
            _audio = gameObject.AddComponent<AudioSource>();
        }
    }

    // Plays a clip at a rate (pitch), so a sound can keep step with a faster animation.
    private void Play(AudioClip clip, float rate = 1f)
    {
        if (clip == null || _audio == null)
        {
            return;
        }
        _audio.pitch = rate;
        _audio.PlayOneShot(clip);
    }

    public void PlayShootSound()
    {
        Play(shootSound);
    }

    public void PlayReloadSound(float rate)
    {
        Play(reloadSound, rate);
    }

    public void PlayerBoltSound(float rate)
    {
        Play(boltSound, rate);
    }

    public void PlayPullOutSound()
    {
        Play(pullOutSound);
    }

    public void PlayTakeUpSound()
    {
        Play(takeUpSound);
    }

    public void OnFireEffect()
    {
        if (fireEffect == null)
        {
            return;
        }
        fireEffect.SetActive(false);
        fireEffect.SetActive(true);
    }

    public void PlayEffectWhenHit(RaycastHit hit)
    {
        if (hitEffect == null || hit.collider == null)
        {
            return;
        }
        GameObject fx = PoolUtils.Spawn(hitEffect, hit.point, Quaternion.LookRotation(hit.normal), EPoolType.Effect);
        PoolUtils.Despawn(fx, 1f, EPoolType.Effect);
    }
}
