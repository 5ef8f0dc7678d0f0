/*
 * Plays one background track, and sound effects over a fixed pool of AudioSources on this
 * GameObject. Awake creates effectTrack channels, reads per-id paths and play caps from the audio
 * config, and starts the background clip. PlayEffect resolves an EffectHandler's id and refuses it
 * when that id already fills its maxTrack cap; otherwise it reserves the first channel with no
 * entry in _usedHandlers and records the handler there. Channels are released in Update once their
 * source stops, or by StopEffect and StopAllEffect, which also reset the handler and lower the
 * id's live count.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Outset
{
    public class AudioManager : MonoBehaviour {
	
        public static readonly string playWinEvent = "PlayWin";
        public static readonly string playLoseEvent = "PlayLose";

        private Transform _cameraTransform;
        /// <summary>
        /// Set in Awake, so Instance is null before then and points at whichever AudioManager woke
        /// last.
        /// </summary>
        private static AudioManager _instance;

        public AudioResourceDic _resourceDic;
        public AudioClip _backgroundClip;
        public AudioClip _winClip;
        public AudioClip _loseClip;

        private AudioSource _backgroundAudiosource;

        private List<AudioSource> _effectAudiosources;
        /// <summary>
        /// Maps a channel index to the handler holding it; a channel counts as busy exactly while
        /// it has an entry here, whatever its AudioSource is doing.
        /// </summary>
        private Dictionary<int, EffectHandler> _usedHandlers;

        private Dictionary<string, string> _pathDic;
        /// <summary>
        /// Per-id cap from the config's maxTrack, plus, in _onPlayDic, how many channels that id
        /// holds right now.
        /// </summary>
        private Dictionary<string, int> _trackDic;
        private Dictionary<string, int> _onPlayDic;
        private Dictionary<string, AudioClip> _clipDic;

        /// <summary>
        /// Read only in Awake when the channels are created, so changing it later does not resize
        /// the pool.
        /// </summary>
        public int effectTrack = 50;

        public static AudioManager Instance
        {
            get
            {
                return _instance;
            }
        }

        void Awake()
        {
            _instance = this;

            _backgroundAudiosource = gameObject.AddComponent<AudioSource>();

            _usedHandlers = new Dictionary<int, EffectHandler>();
            _trackDic = new Dictionary<string, int>();
            _onPlayDic = new Dictionary<string, int>();

            _effectAudiosources = new List<AudioSource>();
            for(int i = 0; i < effectTrack;i++)
            {
                AudioSource channel = gameObject.AddComponent<AudioSource>();
                _effectAudiosources.Add(channel);
            }

            InitDic();


            PlayBackground(true);
        }

        void Start()
        {
            // PlayWithDistance measures from this camera transform, so it needs Start to have run
            // first.
            _cameraTransform = PVECameraController.Instance.Core.transform;
        }

        private void InitDic()
        {
            _pathDic = new Dictionary<string, string>();
            _clipDic = new Dictionary<string, AudioClip>();
            AudioResourceDic dic = ResManager.GetInstance().Load("Data/AudioConfig") as AudioResourceDic;
            // With no config asset or no entries, all tables stay empty and every id is reported
            // missing; Dictionary.Add throws if two entries share an id.
            if (dic && dic.audios != null)
            {
                for (int i = 0; i < dic.audios.Length; i++)
                {
                    _pathDic.Add(dic.audios[i].id, dic.audios[i].path);
                    _trackDic.Add(dic.audios[i].id, dic.audios[i].maxTrack);
                    _clipDic.Add(dic.audios[i].id, dic.audios[i].audioClip);
                }
            }
        }

        public void PlayWithDistance(EffectHandler handler, Transform audio_transform, bool isLoop = false)
        {
            float audio_distance = (audio_transform.position - _cameraTransform.position).sqrMagnitude;
            // Volume falls with squared distance: 40 units away gives 1600, and 400/1600 = 0.25.
            // Closer than 20 units the value is replaced by 600, giving about 0.67.
            if(audio_distance < 400)
            {
                audio_distance = 600;
            }
            float volume= 400/ (audio_distance);
            PlayEffect(handler, isLoop, volume);
        }

        public EffectHandler PlayEffect(EffectHandler handler, bool isLoop = false, float volumn = 1.0f)
        {
            if (handler.InstanceId > -1)     // instance already used
            {
                return handler;
            }

            string audio_path = GetPathById(handler.EffectId);

            if (audio_path == null)
            {
                Debug.LogWarning(string.Format("the audio source not exist! id : {0}", handler.EffectId));
                return handler;
            }

            handler.Path = audio_path;

            int onPlayCount = 0;
            // TryGetValue leaves 0 for an id not yet counted or without a cap. Example: with
            // maxTrack 5 and five channels already playing that id, the handler comes back with
            // InstanceId still -1.
            _onPlayDic.TryGetValue(handler.EffectId,out onPlayCount);

            int maxTrackCount = 0;
            _trackDic.TryGetValue(handler.EffectId, out maxTrackCount);
            if (onPlayCount >= maxTrackCount)
            {
                return handler;
            }

            // Counted only once a free channel is found.
            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                // If all channels are busy, the loop ends without a match and the handler also
                // comes back with InstanceId -1.
                if (!CheckOnPlay(i))
                {
                    IncreaseAudioPlayCount(handler.EffectId);
                    handler.InstanceId = i;
                    _usedHandlers.Add(i, handler);
                    // If the clip fails to load here, the channel stays reserved; but its source
                    // is not playing, so Update releases it and undoes the count on the next
                    // frame.
                    PlayEffectWithFullPath(handler.Path, _effectAudiosources[i], isLoop, volumn);
                    break;
                }
            }

            return handler;
        }

        private bool CheckOnPlay(int index)
        {
            return _usedHandlers.ContainsKey(index);
        }


        /// <summary>
        /// Plays the clip object stored in the config entry instead of loading it by path; returns
        /// with a warning when the id has no clip.
        /// </summary>
        private void PlayEffectWithId(string audio_id, AudioSource source, bool isLoop, float volumn)
        {
            AudioClip clip ;
            _clipDic.TryGetValue(audio_id,out clip);

            if (clip == null)
            {
                Debug.LogWarning(string.Format("the effect sound not exist {0}" , audio_id));
                return;
            }

            if (source != null)
            {
                source.volume = volumn;
                source.clip = clip;
                source.loop = isLoop;
                source.Play();
            }
        }



        private int IncreaseAudioPlayCount(string audio_id)
        {
            // The first play of an id stores 1; later plays add one to the stored count, and the
            // new count is returned.
            int playCount = 1;
            if (!_onPlayDic.ContainsKey(audio_id))
            {
                _onPlayDic.Add(audio_id, playCount);
            }
            else
            {
                _onPlayDic.TryGetValue(audio_id, out playCount);
                _onPlayDic[audio_id] = playCount + 1;
            }

            return _onPlayDic[audio_id];
        }

        private int DecAudioPlayCount(string audio_id)
        {
            // Stops at zero, so an extra release cannot push the count negative.
            int playCount = 0;
            _onPlayDic.TryGetValue(audio_id, out playCount);
            if (playCount > 0)
            {
                _onPlayDic[audio_id] = playCount - 1;
            }

            return _onPlayDic[audio_id];
        }

        private string GetPathById(string audio_id)
        {
            string audio_path;
            _pathDic.TryGetValue(audio_id, out audio_path);
            if (audio_path == null)
            {
                Debug.LogWarning(string.Format("the audio source not exist! id : {0}", audio_id));
            }
            return audio_path;
        }



        public void StopEffect(EffectHandler handler)
        {
            // A handler that is not playing (InstanceId -1), or whose index is outside the pool,
            // is ignored.
            if (handler.InstanceId > -1 && handler.InstanceId < _effectAudiosources.Count)
            {
                AudioSource source = _effectAudiosources[handler.InstanceId];
                if (source)
                {
                    source.Stop();
                    DecAudioPlayCount(handler.EffectId);
                }
                _usedHandlers.Remove(handler.InstanceId);
                // Freeing the slot and resetting the handler lets both this channel and this
                // handler be used again by PlayEffect.
                handler.ResetInstance();
            }
        }

        private void PlayEffectWithFullPath(string filepath, AudioSource source, bool isLoop, float volumn)
        {
            AudioClip clip = ResManager.GetInstance().Load(filepath) as AudioClip;
            if (clip == null)
            {
                Debug.LogWarning( string.Format("the effect sound not exist: {0}" , filepath));
                return;
            }

            if (source != null)
            {
                source.volume = volumn;
                source.clip = clip;
                source.loop = isLoop;
                source.Play ();
            }
        }

        public void StopAllEffect()
        {
            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                if (_effectAudiosources[i] && _effectAudiosources[i].isPlaying)
                {
                    _effectAudiosources[i].Stop();
                }
            }
            // Iterates a copy of the keys because removing from a Dictionary while enumerating it
            // throws.
            foreach(int instanceId in new List<int>(_usedHandlers.Keys))
            {
                EffectHandler handler;
                _usedHandlers.TryGetValue(instanceId,out handler);
                if (handler != null)
                {
                    handler.ResetInstance();
                    _usedHandlers.Remove(instanceId);
                    DecAudioPlayCount(handler.EffectId);
                }
            }
        }

        public void PlayBackground(string filepath, bool isLoop = true)
        {
            // A failed load leaves the background source with a null clip, so nothing is heard.
            AudioClip clip = ResManager.GetInstance().Load(filepath) as AudioClip;
            _backgroundAudiosource.clip = clip;
            _backgroundAudiosource.loop = isLoop;
            _backgroundAudiosource.Play();
        }

        public void PlayBackground(bool isLoop = true)
        {
            _backgroundAudiosource.clip = _backgroundClip;
            _backgroundAudiosource.loop = isLoop;
            _backgroundAudiosource.Play();
        }

        public void StopBackground()
        {
            _backgroundAudiosource.Stop();
        }

        public void PauseBackground()
        {
            if(_backgroundAudiosource.isPlaying)
            {
                _backgroundAudiosource.Pause();
            }
        }

        public void ResumeBackground()
        {
            if(!_backgroundAudiosource.isPlaying)
            {
                _backgroundAudiosource.UnPause();
            }
        }



        public void PlayWin()
        {
            // The win and lose clips replace the background clip with looping off, so they play
            // once; PlayBackground must be called to bring the music back.
            _backgroundAudiosource.Stop();
            _backgroundAudiosource.clip = _winClip;
            _backgroundAudiosource.loop = false;
            _backgroundAudiosource.Play();
        }

        public void PlayLose()
        {
            _backgroundAudiosource.Stop();
            _backgroundAudiosource.loop = false;
            _backgroundAudiosource.clip = _loseClip;
            _backgroundAudiosource.Play();
        }

        /// <summary>
        /// Runs each frame to reclaim finished channels: a non-looping effect frees its channel
        /// once it ends, while a looping one holds it until StopEffect or StopAllEffect.
        /// </summary>
        void Update()
        {
            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                AudioSource channel = _effectAudiosources[i];
                if (channel && !channel.isPlaying)
                {
                    EffectHandler handler;
                    _usedHandlers.TryGetValue(i,out handler);
                    if (handler != null)
                    {
                        handler.ResetInstance();
                        _usedHandlers.Remove(i);

                        DecAudioPlayCount(handler.EffectId);
                    }

                    if (channel.clip != null)
                    {
                        // Dropping the clip reference leaves idle channels holding no clip.
                        channel.clip = null;
                    }
                }
                channel = null;
            }

        }



        void OnDestroy()
        {
            _effectAudiosources.Clear();
            _effectAudiosources = null;
            _usedHandlers.Clear();
            _usedHandlers = null;
            _pathDic.Clear();
            _pathDic = null;
            _trackDic.Clear();
            _trackDic = null;
            _onPlayDic.Clear();
            _onPlayDic = null;
        }
    }
}
