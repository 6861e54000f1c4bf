// Stands in for DOTween's Tween: the timeline (delay, loops, ease, time scale) and callbacks shared by tweeners and sequences.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal float delay, duration, position;
        internal int loops = 1;
        internal Ease ease = Ease.Unset;
        internal bool autoKill = true, isRelative, isPlaying = true, isBackwards, active = true, startupDone, isComplete;
        internal Sequence sequenceParent;
        internal TweenCallback onComplete, onKill, onStepComplete, onRewind;
        float _delayElapsed;
        int _completedLoops;

        protected Tween() => DOTween.Add(this);

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Captures the start values, the first time the tween is reached.</summary>
        internal abstract void Startup();

        /// <summary>Sets the targets for a time within one loop.</summary>
        internal abstract void Apply(float loopTime, bool callbacks);

        internal virtual void BeginLoop() { }

        internal virtual void OnKilled() { }

        public bool IsActive() => active;

        public bool IsPlaying() => active && isPlaying;

        public float Duration(bool includeLoops = true) => includeLoops ? FullDuration : duration;

        public void Kill(bool complete = false)
        {
            if (!active || sequenceParent != null) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            isPlaying = false;
            OnKilled();
            onKill?.Invoke();
        }

        public void Complete(bool withCallbacks = false)
        {
            if (!active || sequenceParent != null || loops < 0 || isComplete) return;
            _delayElapsed = delay;
            isBackwards = false;
            Goto(FullDuration, withCallbacks);
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            isPlaying = false;
            isBackwards = false;
            if (includeDelay) _delayElapsed = 0;
            if (startupDone && position > 0) Goto(0, false);
            isComplete = false;
            _completedLoops = 0;
            onRewind?.Invoke();
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            Rewind(includeDelay);
            isPlaying = true;
        }

        public void SmoothRewind()
        {
            if (!active) return;
            isBackwards = true;
            isPlaying = true;
        }

        internal void Tick(float dt)
        {
            // Only this per-tween factor scales the frame time in this stub: DOTween's global
            // DOTween.timeScale and its option to update on unscaled time are absent.
            dt *= timeScale;
            if (isBackwards)
            {
                Goto(Math.Max(0f, position - dt), false);
                if (position > 0) return;
                isPlaying = isBackwards = false;
                onRewind?.Invoke();
                return;
            }
            if (_delayElapsed < delay)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay) return;
                dt = _delayElapsed - delay;
                _delayElapsed = delay;
            }
            Goto(position + dt, true);
        }

        /// <summary>Moves a tween held by a sequence to its own time (before its delay: nothing yet).</summary>
        internal void GotoNested(float local, bool callbacks)
        {
            if (local < 0 && !startupDone) return;
            float to = Math.Clamp(local, 0f, FullDuration);
            if (startupDone && to == position) return;
            Goto(to, callbacks);
        }

        internal void Goto(float to, bool callbacks)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            to = Math.Clamp(to, 0f, FullDuration);
            if (to < position)
            {
                isComplete = false;
                _completedLoops = duration > 0 ? (int)(to / duration) : 0;
                position = to;
                Apply(to - _completedLoops * duration, false);
                return;
            }
            position = to;
            while (duration > 0 && (loops < 0 || _completedLoops < loops) && to >= (_completedLoops + 1) * duration)
            {
                Apply(duration, callbacks);
                _completedLoops++;
                if (callbacks) onStepComplete?.Invoke();
                if (loops >= 0 && _completedLoops >= loops) break;
                // Every new loop plays again from the start. This matches DOTween's Restart loop
                // type; the Yoyo and Incremental loop types do not exist in this stub.
                BeginLoop();
            }
            if (duration > 0 && (loops < 0 || _completedLoops < loops))
            {
                Apply(to - _completedLoops * duration, callbacks);
                return;
            }
            if (isComplete) return;
            if (duration <= 0)
            {
                Apply(0, callbacks);
                if (callbacks) onStepComplete?.Invoke();
            }
            isComplete = true;
            if (sequenceParent != null)
            {
                if (callbacks) onComplete?.Invoke();
                return;
            }
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }
    }

    /// <summary>A tween of one value: start values are read when it starts, then eased towards the end.</summary>
    public sealed class Tweener : Tween
    {
        readonly Action<Tweener> _startup;
        readonly Action<float> _apply;

        internal Tweener(float duration, Action<Tweener> startup, Action<float> apply)
        {
            this.duration = duration;
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup() => _startup(this);

        internal override void Apply(float loopTime, bool callbacks) =>
            _apply(Eases.Evaluate(ease, duration > 0 ? loopTime / duration : 1f));
    }
}
