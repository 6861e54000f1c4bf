// Stand-ins for UnityEngine.Coroutine, the yield instructions and AsyncOperation; EngineLoop resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _method;
        internal readonly Stack<IEnumerator> _stack = new();
        internal object _wait;
        internal int _frame;
        internal float _resumeAt;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) => _seconds = seconds;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) => _predicate = predicate;
        public override bool keepWaiting => !_predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) => _predicate = predicate;
        public override bool keepWaiting => _predicate();
    }

    /// <summary>Something done over several frames (a scene load, a web request); completed on the loop's thread.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool _isDone;
        /// <summary>Work running off the loop's thread; when it ends, the loop calls <see cref="Finish"/>.</summary>
        internal System.Threading.Tasks.Task _task;
        internal Action _onTaskDone;
        public bool isDone => _isDone;
        internal float _progress;
        public float progress => _isDone ? 1f : _progress;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed
        {
            add { if (_isDone) value(this); else _completed += value; }
            remove => _completed -= value;
        }
        Action<AsyncOperation> _completed;

        internal void Finish()
        {
            if (_isDone) return;
            _isDone = true;
            var c = _completed; _completed = null;
            try { c?.Invoke(this); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}
