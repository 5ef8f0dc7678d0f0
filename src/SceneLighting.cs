/*
 * Plays a lightning effect. Start plays both particle systems, starts the Lighting object's
 * AudioSource 0.3 s later and stops the particles after 3 s. It does nothing further if any of the
 * three references is unset. ShowLighting replays the effect together with a one-shot clip.
 */
using UnityEngine;

public class SceneLighting : MonoBehaviour {

	public GameObject Lighting;

	public ParticleSystem Lighting1;
	public ParticleSystem Lighting2;
	AudioSource ShowADS;
    AudioSource RainShound;
	// Use this for initialization
	void Start () {
		ShowADS = GetComponent<AudioSource> ();
        RainShound = gameObject.AddComponent<AudioSource>();

        if (Lighting == null) {
			return;		
		}

		if (Lighting1 == null) {
			return;		
		}

		if (Lighting2 == null) {
			return;		
		}

		Lighting1.Play ();
		Lighting2.Play ();
        Lighting.GetComponent<AudioSource> ().PlayDelayed (0.3f);
		// Invoke finds the method by its name string, so renaming LightingDisapper breaks the
		// timed stop.
		Invoke ("LightingDisapper", 3.0f);
	}

	void ShowLighting(AudioClip audio){

		// Only Lighting is checked here; Lighting1 and Lighting2 are used as if set.
		if (Lighting == null) {
			return;		
		}

		Lighting.GetComponent<AudioSource> ().PlayDelayed (0.3f);
		Lighting1.Play ();
		Lighting2.Play ();
		ShowADS.PlayOneShot (audio);
		ShowADS.volume = 0.5f;

	}

	void LightingDisapper(){
		Lighting1.Stop ();
		Lighting2.Stop ();
	}

    void RainSoundStart() {        
        PVELevelManager.Instance.PlayRain();
    }

	void DelayDestroy(){
		Destroy (Lighting);
	}
}
