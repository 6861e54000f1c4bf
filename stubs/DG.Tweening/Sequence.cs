// Stands in for DOTween's Sequence: tweens and callbacks placed on one timeline that plays them in turn.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<(float time, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        float _lastInsertTime, _lastTime = -1f;

        internal Sequence() => ease = Ease.Linear;

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(_lastInsertTime, t);

        /// <summary>
        /// Unlike DOTween, this stub has no check against adding a tween that is already nested in
        /// another sequence, or adding to a sequence that has already started; DOTween refuses both
        /// with a warning.
        /// </summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            t.sequenceParent = this;
            _items.Add((atPosition, t, null));
            _lastInsertTime = atPosition;
            // A nested tween that loops for ever makes the sequence's duration infinite here,
            // unlike DOTween, which does not keep endless loops inside a sequence.
            duration = Math.Max(duration, atPosition + t.delay + t.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            _items.Add((atPosition, null, callback));
            _lastInsertTime = atPosition;
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _lastInsertTime = duration;
            duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < _items.Count; i++)
                _items[i] = (_items[i].time + interval, _items[i].tween, _items[i].callback);
            _lastInsertTime = 0;
            duration += interval;
            return this;
        }

        internal override void Startup() { }

        /// <summary>Places every held tween at the (eased) time; going back, the later ones are undone first.</summary>
        internal override void Apply(float loopTime, bool callbacks)
        {
            float t = duration > 0 ? duration * Eases.Evaluate(ease, loopTime / duration) : 0f;
            bool back = t < _lastTime;
            for (int n = 0; n < _items.Count; n++)
            {
                var (time, tween, callback) = _items[back ? _items.Count - 1 - n : n];
                if (tween != null) tween.GotoNested(t - time - tween.delay, callbacks);
                else if (!back && callbacks && _lastTime < time && time <= t) callback();
            }
            _lastTime = back && t <= 0 ? -1f : t;
        }

        internal override void BeginLoop() => Apply(0, false);

        internal override void OnKilled()
        {
            foreach (var item in _items)
                if (item.tween != null) item.tween.active = item.tween.isPlaying = false;
        }
    }
}
