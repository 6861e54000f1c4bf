// Stands in for DOTween's static entry and its update component: every live tween advances on each frame of the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _component;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) => EnsureComponent();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T start = default, end = endValue;
            return new Tweener(duration, tw =>
            {
                start = getter();
                end = tw.isRelative ? add(start, endValue) : endValue;
            }, t => setter(lerp(start, end, t)));
        }

        internal static void Add(Tween t)
        {
            EnsureComponent();
            _tweens.Add(t);
            if (!_component.waiting) _component.StartCoroutine(_component.WhileTweening());
        }

        static void EnsureComponent()
        {
            if (_component != null) return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _component = go.AddComponent<DOTweenComponent>();
        }

        /// <summary>A playing tween that will end by itself (no endless loops, not stopped by a zero time scale).</summary>
        static bool Ending(Tween t) => t.active && t.isPlaying && t.sequenceParent == null && t.loops >= 0 && t.timeScale > 0;

        /// <summary>One frame: each playing tween not held by a sequence moves on; a tween that throws is dropped, as DOTween's safe mode does.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.sequenceParent != null) continue;
                try { t.Tick(deltaTime); }
                catch (Exception e)
                {
                    t.active = t.isPlaying = false;
                    Debug.LogError("DOTween: a tween stopped on an error: " + e);
                }
            }
            _tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        sealed class DOTweenComponent : MonoBehaviour
        {
            internal bool waiting;

            void Update() => DOTween.Update(Time.deltaTime);

            /// <summary>Runs while tweens are on their way, so the engine loop does not count the game as settled before their callbacks.</summary>
            internal IEnumerator WhileTweening()
            {
                waiting = true;
                while (_tweens.Any(Ending)) yield return null;
                waiting = false;
            }

            void OnDestroy()
            {
                if (_component == this) _component = null;
                _tweens.Clear();
            }
        }
    }
}
