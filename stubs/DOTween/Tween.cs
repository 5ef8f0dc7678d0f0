// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): position, delay, loops, play state and
// callbacks; DOTween.Update moves them on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onStepComplete;
        public TweenCallback onRewind;
        public TweenCallback<int> onWaypointChange;

        internal object _id;
        internal object _target;
        internal float _delay;
        internal int _loops = 1;
        internal LoopType _loopType = LoopType.Restart;
        internal bool _autoKill = true;
        internal bool _independentUpdate;
        internal Ease _ease = Ease.OutQuad;

        // length of one loop
        internal float _duration;
        // time since the start, delay included
        internal float _elapsed;
        internal int _completedLoops;
        internal bool _playing = true;
        internal bool _backwards;
        internal bool _started;
        internal bool _complete;
        internal bool _killed;
        internal Sequence _parent;

        // In a sequence infinite loops count as one, as in DOTween.
        internal int LoopCount
        {
            get { return _parent != null && _loops < 0 ? 1 : _loops; }
        }

        internal float FullDuration
        {
            get { return LoopCount < 0 ? float.PositiveInfinity : _delay + _duration * LoopCount; }
        }

        internal abstract void Startup();

        // Sets the target to the given position within a loop.
        internal abstract void ApplyAt(float position, int loop, bool forward);

        // Position within a loop as 0..1; a Yoyo loop runs odd loops backwards.
        internal float LoopRatio(float position, int loop)
        {
            float ratio = _duration > 0f ? position / _duration : 1f;
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                ratio = 1f - ratio;
            }
            return ratio;
        }

        internal float Eased(float ratio)
        {
            return EaseManager.Evaluate(_ease, ratio);
        }

        // One frame of a top-level tween.
        internal void Step(float dt)
        {
            if (!_playing || _killed)
            {
                return;
            }
            if (_complete && !_backwards)
            {
                _playing = false;
                return;
            }
            Goto(_elapsed + (_backwards ? -dt : dt));
        }

        // Moves to a time (delay included), setting the target and firing the callbacks crossed on the way.
        internal void Goto(float elapsed)
        {
            float full = FullDuration;
            elapsed = Math.Max(0f, Math.Min(elapsed, full));
            float previous = _elapsed;
            bool forward = elapsed >= previous;
            _elapsed = elapsed;

            int loops = LoopCount;
            float t = elapsed - _delay;
            bool finished = loops >= 0 && elapsed >= full;
            int completed = 0;
            if (t >= 0f)
            {
                if (!_started)
                {
                    _started = true;
                    Startup();
                }
                int loop;
                float position;
                if (finished)
                {
                    loop = Math.Max(loops - 1, 0);
                    position = _duration;
                    completed = loops;
                }
                else if (_duration <= 0f)
                {
                    loop = 0;
                    position = 0f;
                }
                else
                {
                    loop = (int)(t / _duration);
                    position = t - loop * _duration;
                    completed = loop;
                }
                ApplyAt(position, loop, forward);
            }
            else if (_started && previous > _delay)
            {
                // back into the delay: the start value
                ApplyAt(0f, 0, false);
            }

            if (forward)
            {
                for (int i = _completedLoops; i < completed; i++)
                {
                    Fire(onStepComplete);
                }
            }
            _completedLoops = completed;

            if (forward && finished && !_complete)
            {
                _complete = true;
                if (_parent == null)
                {
                    _playing = false;
                }
                Fire(onComplete);
                if (_autoKill && _parent == null)
                {
                    DoKill(false);
                }
            }
            else if (!forward)
            {
                _complete = finished;
                if (elapsed <= 0f && previous > 0f)
                {
                    if (_parent == null)
                    {
                        _playing = false;
                    }
                    Fire(onRewind);
                }
            }
        }

        // Back to the start (before or after the delay), paused.
        internal void Rewind(bool includeDelay)
        {
            float to = includeDelay ? 0f : _delay;
            bool moved = _elapsed > to || _completedLoops > 0;
            if (_started)
            {
                ApplyAt(0f, 0, false);
            }
            _elapsed = to;
            _completedLoops = 0;
            _complete = false;
            _playing = false;
            if (moved)
            {
                Fire(onRewind);
            }
        }

        internal void DoKill(bool complete)
        {
            if (_killed)
            {
                return;
            }
            if (complete && !_complete && LoopCount >= 0)
            {
                Goto(FullDuration);
                if (_killed)
                {
                    return;
                }
            }
            _killed = true;
            _playing = false;
            DOTween.Remove(this);
        }

        // An error in a callback is logged and the tween goes on, as in DOTween's safe mode.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e);
            }
        }

        internal void FireWaypoint(int index)
        {
            if (onWaypointChange == null)
            {
                return;
            }
            try
            {
                onWaypointChange(index);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // Tweens appended one after another; the sequence moves them by its own time.
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _children = new List<Tween>();
        private readonly List<float> _starts = new List<float>();

        internal Sequence()
        {
            _ease = Ease.Linear;
        }

        internal void Append(Tween tween)
        {
            DOTween.Remove(tween);
            tween._parent = this;
            _children.Add(tween);
            _starts.Add(_duration);
            _duration += tween.FullDuration;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float position, int loop, bool forward)
        {
            float time = Eased(LoopRatio(position, loop)) * _duration;
            if (forward)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    MoveChild(i, time);
                }
            }
            else
            {
                // backwards the earlier tweens are set last, so their start values win
                for (int i = _children.Count - 1; i >= 0; i--)
                {
                    MoveChild(i, time);
                }
            }
        }

        // A tween not reached yet is left alone, so it reads its start value only when its turn comes.
        private void MoveChild(int index, float time)
        {
            Tween child = _children[index];
            float local = time - _starts[index];
            if (local < 0f && child._elapsed <= 0f)
            {
                return;
            }
            child.Goto(local);
        }
    }
}
