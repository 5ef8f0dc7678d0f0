// Stand-in for UnityEngine.ParticleSystem with its main and emission modules: no particles are drawn; the system keeps its settings and runs its clock.
using System;

namespace UnityEngine
{
    // A Behaviour here (a plain Component in the engine) so that the life cycle runs its clock.
    public class ParticleSystem : Behaviour
    {
        /// <summary>
        /// Play, Simulate and each Update drive Advance. Advance spends the start delay first, then
        /// moves time through the duration and wraps it when looping. After emission ends, it
        /// counts the start lifetime down before the system stops. The module structs write
        /// straight into these fields.
        /// </summary>
        private bool _playing;
        private bool _paused;
        private bool _emitting;
        private float _delayLeft;
        // Seconds the last particles live on after emission ends.
        private float _afterglow;

        private float _duration = 5f;
        private bool _loop = true;
        private float _startLifetime = 5f;
        private float _startDelay;
        private float _startSize = 1f;
        private float _gravityModifier;
        private float _playbackSpeed = 1f;
        private bool _playOnAwake = true;
        private bool _emissionEnabled = true;
        private float _rateOverTime = 10f;
        private float _rateOverDistance;

        // The main module: a view that reads and writes the system's own settings.
        public struct MainModule
        {
            private readonly ParticleSystem _ps;

            internal MainModule(ParticleSystem ps)
            {
                _ps = ps;
            }

            public float duration
            {
                get { return _ps._duration; }
                set { _ps._duration = value; }
            }

            public bool loop
            {
                get { return _ps._loop; }
                set { _ps._loop = value; }
            }

            public float startDelayMultiplier
            {
                get { return _ps._startDelay; }
                set { _ps._startDelay = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return _ps._startLifetime; }
                set { _ps._startLifetime = value; }
            }
        }

        // The emission module: a view onto the system's emission settings.
        public struct EmissionModule
        {
            private readonly ParticleSystem _ps;

            internal EmissionModule(ParticleSystem ps)
            {
                _ps = ps;
            }

            public bool enabled
            {
                get { return _ps._emissionEnabled; }
                set { _ps._emissionEnabled = value; }
            }

            public float rateOverDistanceMultiplier
            {
                get { return _ps._rateOverDistance; }
                set { _ps._rateOverDistance = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        // Seconds into the current cycle.
        public float time { get; set; }

        public float duration
        {
            get { return _duration; }
        }

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        public float startLifetime
        {
            get { return _startLifetime; }
            set { _startLifetime = value; }
        }

        public float startDelay
        {
            get { return _startDelay; }
            set { _startDelay = value; }
        }

        public float startSize
        {
            get { return _startSize; }
            set { _startSize = value; }
        }

        public float gravityModifier
        {
            get { return _gravityModifier; }
            set { _gravityModifier = value; }
        }

        public float emissionRate
        {
            get { return _rateOverTime; }
            set { _rateOverTime = value; }
        }

        public bool isPlaying
        {
            get { return _playing && !_paused; }
        }

        public bool isStopped
        {
            get { return !_playing && !_paused; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            // Unity leaves a system that is already playing alone; here Play also restarts a
            // playing, unpaused system from time 0.
            if (!_paused)
            {
                time = 0f;
                _delayLeft = _startDelay;
                _afterglow = _startLifetime;
            }
            _playing = true;
            _paused = false;
            _emitting = true;
            ForChildren(withChildren, ps => ps.Play(false));
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            // This ends the system at once. Unity's Stop by default only stops emitting and lets
            // live particles finish their lifetime.
            _playing = false;
            _paused = false;
            _emitting = false;
            time = 0f;
            ForChildren(withChildren, ps => ps.Stop(false));
        }

        public void Pause(bool withChildren)
        {
            if (_playing)
            {
                _paused = true;
            }
            ForChildren(withChildren, ps => ps.Pause(false));
        }

        public void Clear(bool withChildren)
        {
            if (!_emitting)
            {
                _playing = false;
                time = 0f;
            }
            ForChildren(withChildren, ps => ps.Clear(false));
        }

        // Fast-forwards by t seconds (from the start when restart) and leaves the system paused there.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            if (restart || isStopped)
            {
                time = 0f;
                _delayLeft = _startDelay;
                _afterglow = _startLifetime;
                _emitting = true;
            }
            _playing = true;
            _paused = false;
            Advance(t);
            if (_playing)
            {
                _paused = true;
            }
            ForChildren(withChildren, ps => ps.Simulate(t, false, restart));
        }

        private void ForChildren(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren || gameObject == null)
            {
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (ps != this)
                {
                    action(ps);
                }
            }
        }

        private void Advance(float dt)
        {
            if (_delayLeft > 0f)
            {
                float used = Math.Min(_delayLeft, dt);
                _delayLeft -= used;
                dt -= used;
            }
            if (dt <= 0f)
            {
                return;
            }
            if (_emitting)
            {
                time += dt;
                if (time < _duration)
                {
                    return;
                }
                if (_loop && _duration > 0f)
                {
                    time %= _duration;
                    return;
                }
                // Emission has ended; the last particles live out their lifetime.
                dt = time - _duration;
                time = _duration;
                _emitting = false;
            }
            _afterglow -= dt;
            if (_afterglow <= 0f)
            {
                _playing = false;
                _paused = false;
                time = 0f;
            }
        }

        private void OnEnable()
        {
            if (_playOnAwake)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            Stop(false);
        }

        private void Update()
        {
            if (_playing && !_paused)
            {
                Advance(Time.deltaTime * _playbackSpeed);
            }
        }
    }
}
