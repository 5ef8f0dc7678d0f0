using UnityEngine;

/// <summary>
/// A scripted bomb in the scene (or the fragments of a blown-up car): triggering it plays its
/// particles and sound, then hides it.
/// </summary>
public class BombController : MonoBehaviour
{
    // Seconds the bomb stays after it goes off.
    public float lifeTime = 3f;

    public void OnTriggerBomb()
    {
        gameObject.SetActive(true);
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
        AudioSource audio = GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.Play();
        }
        Destroy(gameObject, lifeTime);
    }
}
