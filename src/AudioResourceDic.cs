/*
 * Asset listing sound entries; AudioManager reads each id's path, clip and maxTrack
 * concurrent-play cap from it.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioResourceElement
{
    public string id;
    public string path;
    public int order;
    public AudioClip audioClip;
    public int maxTrack = 5;
}

public class AudioResourceDic : ScriptableObject {

    public AudioResourceElement[] audios;
}
