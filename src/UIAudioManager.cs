/*
 * Plays UI audio through AudioSource components added to the GameRoot object. There is one source
 * for background music, one for a single music track, and a growing pool for effects. Clips are
 * loaded from Resources by key under UIBasePath, and only the normal-button clip is cached.
 * Background music checks the stored music setting each time it starts. Only the PlayEffect
 * overload that takes a bool checks the sound setting. Init loads BeEnabled from the stored sound
 * setting.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;

public class UIAudioManager : Singleton<UIAudioManager>
{
    private AudioSource _bgMusicAudioSrc;//背景音乐
    private AudioSource _musicAudioSrc;//音乐

    private List<AudioSource> _audioSrcList = new List<AudioSource>();

    private bool _isBgMusicOn = false;

    private AudioClip _btnNormalClip;

    bool beEnabled;//是否开启音效

    public bool BeEnabled
    {
        get
        {
            return beEnabled;
        }
        set
        {
            beEnabled = value;
        }
    }

    public bool Init()
    {
        beEnabled = Singleton<LocalDataManager>.Instance.GetSettingSoundState() == 1;
        return true;
    }

    public void PlayBgMusic(string name, float volume = 1.0f, bool loop = true)
    {
        // Returns before touching the source, so background music that is already playing keeps
        // playing.
        if (Singleton<LocalDataManager>.Instance.GetSettingMusicState() == 0)//已禁用
        {
            return;
        }

        var bgClip = GetClipByAudioKey(name);
        if (bgClip == null)
        {
            return;
        }

        // Created on first use and reused for every later track.
        if (_bgMusicAudioSrc == null)
        {
            _bgMusicAudioSrc = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
        }

        _bgMusicAudioSrc.Stop();
        _bgMusicAudioSrc.loop = loop;
        _bgMusicAudioSrc.volume = volume;
        _bgMusicAudioSrc.clip = bgClip;
        _bgMusicAudioSrc.Play();
        _isBgMusicOn = true;
    }

    public void StopBgMusic()
    {
        if (_bgMusicAudioSrc != null)
        {
            _bgMusicAudioSrc.Stop();
            _isBgMusicOn = false;
        }
        StopMusic();
    }

    public void SetBgMusicVolume(float volume)
    {
        _bgMusicAudioSrc.volume = volume;
    }

    public void PlayMusic(string name, float volume = 1.0f, bool loop = false)
    {
        AudioClip bgSingleClip = GetClipByAudioKey(name);
        PlayMusic(bgSingleClip, volume, loop);
    } 

    /// <summary>
    /// Holds only one track at a time, so a new call cuts off the previous one.
    /// </summary>
    public void PlayMusic(AudioClip clip, float volume = 1.0f, bool loop = false)
    {
        if (clip == null)
        {
            return;
        }

        StopMusic();

        if (_musicAudioSrc == null)
        {
            _musicAudioSrc = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
        }
        _musicAudioSrc.Stop();
        _musicAudioSrc.loop = loop;
        _musicAudioSrc.volume = volume;
        _musicAudioSrc.clip = clip;
        _musicAudioSrc.Play();
    }

    public void StopMusic()
    {
        if (_musicAudioSrc != null)
        {
            _musicAudioSrc.Stop();
        }
    }

    /// <summary>
    /// Returns the source so the caller can stop a looping effect. It returns null when the clip is
    /// missing or no GameRoot exists.
    /// </summary>
    public AudioSource PlayEffect(AudioClip clip, float volume = 1.0f, bool loop = false)
    {
        if (clip == null)
        {
            return null;
        }

        AudioSource audioSrc = GetFreeAudioSource();
        if (audioSrc != null)
        {
            audioSrc.volume = volume;
            audioSrc.loop = loop;
            audioSrc.clip = clip;
            audioSrc.Play();
        }
        return audioSrc;
    }

    /// <summary>
    /// Does not check the sound setting, unlike the overload with IsNew.
    /// </summary>
    public void PlayEffect(string audioKey, float volume = 1.0f, bool loop = false)
    {

        PlayEffect(GetClipByAudioKey(audioKey), volume, loop);
    }

    // 可以设置是否新资源
    public AudioSource PlayEffect(string audioKey, bool IsNew, float volume = 1.0f, bool loop = false)
    {
        int a = Singleton<LocalDataManager>.Instance.GetSettingSoundState();
        // A setting of 1 plays the effect. Any other value returns null without loading anything.
        if (a == 1)
        {
            return PlayEffect(GetClipByAudioKey(audioKey, IsNew), volume, loop);
        }
        return null;
    }

    /// <summary>
    /// Reuses the first source that exists, is not playing and is not looping. Sources with loop
    /// set are skipped, so a looping effect keeps its source. When none qualifies, a new source is
    /// added to the pool, which has no size limit.
    /// </summary>
    private AudioSource GetFreeAudioSource()
    {
        AudioSource audioSrc = null;
        for (int i = 0; i < _audioSrcList.Count; i++)
        {
            if (_audioSrcList[i] != null && !_audioSrcList[i].isPlaying && !_audioSrcList[i].loop)
            {
                audioSrc = _audioSrcList[i];
                break;
            }
        }

        if (audioSrc == null && GameRoot.Instance != null)
        {
            audioSrc = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
            _audioSrcList.Add(audioSrc);
        }

        return audioSrc;
    }

    /// <summary>
    /// Only the normal-button key is cached. Every other key is loaded with Resources.Load on each
    /// call, and a missing clip gives null, which makes the callers return early.
    /// </summary>
    private AudioClip GetClipByAudioKey(string audioKey)
    {
        if (audioKey == UIAudioDefs.Btn_Normal)
        {
            if (_btnNormalClip == null)
            {
                _btnNormalClip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
            }
            return _btnNormalClip;
        }

        AudioClip clip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
        return clip;
    }

    /// <summary>
    /// Same lookup and cache as the one-argument overload.
    /// </summary>
    private AudioClip GetClipByAudioKey(string audioKey, bool IsNew)
    {
        if (audioKey == UIAudioDefs.Btn_Normal)
        {
            if (_btnNormalClip == null)
            {
                _btnNormalClip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
            }
            return _btnNormalClip;
        }

        AudioClip clip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
        return clip;
    }
}
