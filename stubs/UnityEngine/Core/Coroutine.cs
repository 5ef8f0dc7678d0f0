// Stand-in for Unity's coroutine plumbing: Coroutine, the yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Async
        }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly string _methodName;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal WaitKind _wait;
        internal int _resumeFrame;
        internal float _resumeTime;
        internal Coroutine _waitCoroutine;
        internal AsyncOperation _waitAsync;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _routine = routine;
            _methodName = methodName;
            _stack.Push(routine);
        }

        // whether the coroutine may go on in the frame loop's coroutine pass
        internal bool Ready
        {
            get
            {
                if (_done || Time.frameCount < _resumeFrame)
                {
                    return false;
                }
                switch (_wait)
                {
                    case WaitKind.NextFrame:
                        return true;
                    case WaitKind.Seconds:
                        return Time.time >= _resumeTime;
                    case WaitKind.Coroutine:
                        return _waitCoroutine._done;
                    case WaitKind.Async:
                        return _waitAsync.isDone;
                    default:
                        return false;
                }
            }
        }

        // runs the routine until it yields something to wait for
        internal void Step()
        {
            int guard = 0;
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, _owner);
                    Stop();
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                if (SetWait(top.Current) || ++guard > 10000)
                {
                    if (guard > 10000)
                    {
                        SetWait(null);
                    }
                    return;
                }
            }
        }

        // true when the yielded value makes the coroutine wait; false when a nested routine was pushed
        private bool SetWait(object y)
        {
            _resumeFrame = Time.frameCount + 1;
            _waitCoroutine = null;
            _waitAsync = null;
            _wait = WaitKind.NextFrame;
            if (y is WaitForSeconds)
            {
                _wait = WaitKind.Seconds;
                _resumeTime = Time.time + ((WaitForSeconds)y)._seconds;
                return true;
            }
            if (y is WaitForEndOfFrame)
            {
                _wait = WaitKind.EndOfFrame;
                _resumeFrame = Time.frameCount;
                return true;
            }
            if (y is Coroutine)
            {
                _wait = WaitKind.Coroutine;
                _waitCoroutine = (Coroutine)y;
                return true;
            }
            if (y is AsyncOperation)
            {
                _wait = WaitKind.Async;
                _waitAsync = (AsyncOperation)y;
                return true;
            }
            if (y is IEnumerator)
            {
                _stack.Push((IEnumerator)y);
                return false;
            }
            // null, numbers and anything else: the next frame
            return true;
        }

        internal void Stop()
        {
            if (_done)
            {
                return;
            }
            _done = true;
            _owner._coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0f)
                {
                    _waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < _waitUntil;
                if (!wait)
                {
                    _waitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    // An operation that finishes on a later frame (scene loads, bundle and resource requests, web requests).
    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;
        internal float _progress;

        public virtual bool isDone
        {
            get { return _isDone; }
        }

        public virtual float progress
        {
            get { return _progress; }
        }

        public bool allowSceneActivation { get; set; } = true;

        // marks the operation finished
        protected internal void Complete()
        {
            _isDone = true;
            _progress = 1f;
        }
    }
}
