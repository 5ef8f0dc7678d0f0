// Stand-in for UnityEngine's Animator, its state and clip infos, RuntimeAnimatorController, AnimationClip and AnimationEvent: a state holder whose state time runs with the frames.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Each layer keeps a state name and a time in seconds: Play and the cross-fades set that time
    /// from the state's clip length, Update adds the scaled or unscaled frame time,
    /// GetCurrentAnimatorStateInfo divides it by the length, and clip events fire as the time
    /// passes them.
    /// </summary>
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }

        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        private float _length = 1f;

        // Clips have no curves here; each lasts a fixed 1 s unless told otherwise.
        public float length
        {
            get { return _length; }
        }

        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
        }

        public AnimationClip()
        {
        }

        internal AnimationClip(string clipName, float clipLength)
        {
            name = clipName;
            _length = clipLength;
        }

        public void AddEvent(AnimationEvent evt)
        {
            _events.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimationClip> _clips = new List<AnimationClip>();

        public AnimationClip[] animationClips
        {
            get { return _clips.ToArray(); }
        }

        internal void AddClip(AnimationClip clip)
        {
            _clips.Add(clip);
        }

        internal AnimationClip FindClip(string clipName)
        {
            return _clips.Find(c => c.name == clipName);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }

        public float length { get; }

        internal AnimatorStateInfo(float normalizedTime, float length)
        {
            this.normalizedTime = normalizedTime;
            this.length = length;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; }

        internal AnimatorClipInfo(AnimationClip clip)
        {
            this.clip = clip;
        }
    }

    public class Animator : Behaviour
    {
        // One layer's current state and how long it has run.
        private class Layer
        {
            public string Name;
            public float Weight;
            public string State;
            public float Time;
            public float TransitionLeft;
        }

        // Everything that changes while playing, kept together so that a clone can take its own copy.
        private sealed class State
        {
            public List<Layer> Layers = new List<Layer>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
            public Dictionary<string, AnimationClip> StateClips = new Dictionary<string, AnimationClip>();

            public State Copy()
            {
                State s = new State();
                foreach (Layer l in Layers)
                {
                    s.Layers.Add(new Layer { Name = l.Name, Weight = l.Weight, State = l.State, Time = l.Time, TransitionLeft = l.TransitionLeft });
                }
                s.Floats = new Dictionary<string, float>(Floats);
                s.Ints = new Dictionary<string, int>(Ints);
                s.Bools = new Dictionary<string, bool>(Bools);
                s.StateClips = new Dictionary<string, AnimationClip>(StateClips);
                return s;
            }
        }

        private static readonly Dictionary<int, string> _hashNames = new Dictionary<int, string>();

        private State _state;
        // Instance id of the Animator that owns _state; an Instantiate copy sees another id and copies the state.
        private int _stateOwner;
        private RuntimeAnimatorController _controller;
        private bool _playback;

        private State S
        {
            get
            {
                if (_state == null || _stateOwner != GetInstanceID())
                {
                    _state = _state != null ? _state.Copy() : new State();
                    _stateOwner = GetInstanceID();
                }
                return _state;
            }
        }

        public float speed { get; set; } = 1f;

        public AnimatorUpdateMode updateMode { get; set; }

        public bool applyRootMotion { get; set; }

        // A controller asset stands behind every Animator; a blank one holds one clip named after the object.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                // Unity gives null when no controller is assigned; this stub builds a blank one
                // with a single 1 s clip on first read, so a layer and a clip always exist.
                if (_controller == null)
                {
                    _controller = new RuntimeAnimatorController();
                    _controller.name = gameObject != null ? gameObject.name : "Animator";
                    _controller.AddClip(new AnimationClip(_controller.name, 1f));
                }
                return _controller;
            }
            set
            {
                _controller = value;
                S.Layers.Clear();
            }
        }

        private List<Layer> Layers
        {
            get
            {
                if (S.Layers.Count == 0)
                {
                    AnimationClip[] clips = runtimeAnimatorController.animationClips;
                    S.Layers.Add(new Layer { Name = "Base Layer", Weight = 1f, State = clips.Length > 0 ? clips[0].name : string.Empty });
                }
                return S.Layers;
            }
        }

        // Deterministic CRC-32 of the name, like the engine's state and parameter hashes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            int hash = (int)~crc;
            lock (_hashNames)
            {
                _hashNames[hash] = name;
            }
            return hash;
        }

        private static string NameOfHash(int hash)
        {
            lock (_hashNames)
            {
                string name;
                return _hashNames.TryGetValue(hash, out name) ? name : hash.ToString();
            }
        }

        public int GetLayerIndex(string layerName)
        {
            return Layers.FindIndex(l => l.Name == layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            LayerAt(layerIndex).Weight = weight;
        }

        private Layer LayerAt(int layerIndex)
        {
            // -1 (any layer) and unknown indices fall to the base layer.
            return layerIndex >= 0 && layerIndex < Layers.Count ? Layers[layerIndex] : Layers[0];
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(stateName, layer, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime, 0f, false);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(NameOfHash(stateNameHash), layer, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Enter(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset, normalizedTransitionDuration, false);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            CrossFade(NameOfHash(stateHashName), normalizedTransitionDuration, layer, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Enter(stateName, layer, fixedTimeOffset, fixedTransitionDuration, true);
        }

        // Switches the layer to the state; offsets and durations are in clip lengths unless fixed (seconds).
        private void Enter(string stateName, int layer, float offset, float duration, bool fixedTime)
        {
            Layer l = LayerAt(layer);
            float length = ClipOf(stateName).length;
            // The state changes at once, so GetCurrentAnimatorStateInfo reports the target while
            // IsInTransition is still true; in Unity the current state stays the source until the
            // transition ends.
            l.State = stateName;
            l.Time = fixedTime ? offset : offset * length;
            l.TransitionLeft = fixedTime ? duration : duration * length;
        }

        public bool IsInTransition(int layerIndex)
        {
            return LayerAt(layerIndex).TransitionLeft > 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = LayerAt(layerIndex);
            float length = ClipOf(l.State).length;
            return new AnimatorStateInfo(length > 0f ? l.Time / length : 0f, length);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            Layer l = LayerAt(layerIndex);
            // This always gives exactly one entry, even for a state with no real clip; Unity may
            // return an empty array or several blended clips.
            return new[] { new AnimatorClipInfo(ClipOf(l.State)) };
        }

        // The controller's clip of that name, else a 1 s clip kept for the state.
        private AnimationClip ClipOf(string stateName)
        {
            string key = stateName ?? string.Empty;
            int dot = key.LastIndexOf('.');
            string shortName = dot >= 0 ? key.Substring(dot + 1) : key;
            AnimationClip clip = runtimeAnimatorController.FindClip(shortName);
            if (clip == null && !S.StateClips.TryGetValue(shortName, out clip))
            {
                clip = new AnimationClip(shortName, 1f);
                S.StateClips[shortName] = clip;
            }
            return clip;
        }

        public void SetBool(string name, bool value)
        {
            // Unknown names are added silently; Unity warns and changes nothing when the
            // controller has no such parameter.
            S.Bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            S.Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return S.Floats.TryGetValue(name, out value) ? value : 0f;
        }

        // Triggers are bools that stay set until a transition (none here) or ResetTrigger uses them.
        public void SetTrigger(string name)
        {
            S.Bools[name] = true;
        }

        // Playback mode replays a recording: the state time holds still until StopPlayback.
        public void StartPlayback()
        {
            _playback = true;
        }

        public void StopPlayback()
        {
            _playback = false;
        }

        private void Update()
        {
            if (_playback)
            {
                return;
            }
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            foreach (Layer l in Layers.ToArray())
            {
                float before = l.Time;
                l.Time += dt;
                l.TransitionLeft = Math.Max(0f, l.TransitionLeft - dt);
                SendEvents(l.State, before, l.Time);
            }
        }

        // Sends the clip's events whose time (in any loop of the clip) was passed this frame to the object's scripts.
        private void SendEvents(string stateName, float before, float after)
        {
            AnimationClip clip = ClipOf(stateName);
            float length = clip.length;
            if (length <= 0f || after <= before)
            {
                return;
            }
            foreach (AnimationEvent e in clip.events)
            {
                for (double k = Math.Floor((before - e.time) / length) + 1; e.time + k * length <= after; k++)
                {
                    // DontRequireReceiver keeps a missing handler silent, where Unity reports an
                    // error for an animation event with no receiver.
                    gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
