// Stand-in for UnityEngine's AudioSource and AudioClip: nothing is heard; the source keeps its settings and play state.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A clip from a blank placeholder has no samples and so no length.
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private bool _paused;
        private float _delay;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float spatialBlend { get; set; }

        // Seconds into the clip.
        public float time { get; set; }

        public bool isPlaying
        {
            get { return _playing && !_paused; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _paused = false;
            _delay = Math.Max(0f, delay);
            time = 0f;
        }

        // A one-shot sounds over whatever plays; it does not change this source's state.
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            time = 0f;
        }

        public void Pause()
        {
            if (_playing)
            {
                _paused = true;
            }
        }

        public void UnPause()
        {
            _paused = false;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        // Runs the play head on real time (time scale does not slow sound); a clip that is not looping ends after its length.
        private void Update()
        {
            if (!_playing || _paused)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime;
            if (_delay > 0f)
            {
                _delay -= dt;
                return;
            }
            time += dt * Math.Abs(pitch);
            float length = clip != null ? clip.length : 0f;
            if (length > 0f && time >= length)
            {
                if (loop)
                {
                    time %= length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
