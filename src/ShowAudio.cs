/*
 * Holds a set of clips for the AudioSource on the same GameObject, which it fetches in Start.
 */
using UnityEngine;

public class ShowAudio : MonoBehaviour
{
    public AudioClip[] ShowAD;
    AudioSource ShowADS;
    public float AudioVolume;
    // Use this for initialization
    void Start()
    {
        ShowADS = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only assigns the clip at index i and does not start playback.
    /// </summary>
    public void AudioShow(int i)
    {
        ShowADS.clip = ShowAD[i];
    }


    /// <summary>
    /// PlayOneShot plays the clip over whatever the source is already playing.
    /// </summary>
    public void AudioShowSecond( AudioClip ads)
    {
        ShowADS.PlayOneShot(ads);
    }
    void Update()
    {
    }
}
