/*
 * Plays a bot's clips on two AudioSources. One-shot sounds use the object's existing source, or
 * one added if none exists. Looped sounds use a second, always-added source that holds one clip at
 * a time. A null clip or a missing source makes any Play call do nothing.
 */
using UnityEngine;

/// <summary>
/// A bot's sounds: spawn and appearance, steps, attacks and hits, charge-up, beeping bomb, death
/// and the fall of a floating enemy.
/// </summary>
public class BotSndEffect : MonoBehaviour
{
    public AudioClip spawnSound;
    public AudioClip appearSound;
    public AudioClip stepSound;
    public AudioClip attackSound;
    public AudioClip hitSound;
    public AudioClip chargeSound;
    public AudioClip beepSound;
    public AudioClip deadSound;
    public AudioClip floatSound;
    public AudioClip floatDropSound;
    public AudioClip crazySound;

    private AudioSource _audio;
    private AudioSource _loop;

    void Awake()
    {
        // An AudioSource already on the object is reused, so its volume and other settings apply
        // to the one-shot sounds.
        _audio = GetComponent<AudioSource>();
        if (_audio == null)
        {
            _audio = gameObject.AddComponent<AudioSource>();
        }
        // Looping sounds (charge, beep, float) play on a second source.
        _loop = gameObject.AddComponent<AudioSource>();
        _loop.loop = true;
    }

    private void Play(AudioClip clip)
    {
        if (clip != null && _audio != null)
        {
            // PlayOneShot lets overlapping sounds, such as steps and hits, play together without
            // cutting each other off.
            _audio.PlayOneShot(clip);
        }
    }

    private void PlayLoop(AudioClip clip)
    {
        if (clip == null || _loop == null)
        {
            return;
        }
        // Assigning a new clip replaces whatever is looping. For example, calling PlayBeepSound
        // during a charge switches the loop from the charge sound to the beep.
        _loop.clip = clip;
        _loop.Play();
    }

    public void PlaySpawnSound()
    {
        Play(spawnSound);
    }

    public void PlayAppear()
    {
        Play(appearSound);
    }

    public void PlayStep()
    {
        Play(stepSound);
    }

    public void PlayAttack()
    {
        Play(attackSound);
    }

    public void PlayHit()
    {
        Play(hitSound);
    }

    public void PlayDeadSound()
    {
        Play(deadSound);
    }

    public void playCreazySound()
    {
        Play(crazySound);
    }

    public void PlayFloatDropClipSound()
    {
        Play(floatDropSound);
    }

    public void PlayCharge()
    {
        PlayLoop(chargeSound);
    }

    public void StopPlayCharge()
    {
        // The loop stops only when it is still playing the charge clip. If a beep or float sound
        // has already replaced the charge, that sound keeps playing.
        if (_loop != null && _loop.clip == chargeSound)
        {
            _loop.Stop();
        }
    }

    public void PlayBeepSound()
    {
        PlayLoop(beepSound);
    }

    public void PlayFloatSound()
    {
        PlayLoop(floatSound);
    }
}
