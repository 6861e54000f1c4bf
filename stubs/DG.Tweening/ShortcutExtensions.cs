// Stands in for DOTween's shortcut extensions (DOMove, DOScale, DORotate, DOFade, DOColor, DOPunchPosition, DOPath, ...).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores snapping, unlike DOTween, which rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.position, x => target.position = x, endValue, duration);

        /// <summary>
        /// Snapping is ignored here as in DOMove; DOTween would round the x value.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(() => target.rotation, x => target.rotation = x, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, x => target.color = new Color(target.color.r, target.color.g, target.color.b, x), endValue, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            DOTween.To(() => target.color, x => target.color = x, endValue, duration);

        /// <summary>Shakes the local position along the punch, fading out and ending where it started; elasticity scales the swings back.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            Vector3 start = default;
            return new Tweener(duration, tw => start = target.localPosition, t =>
            {
                float swing = (float)Math.Sin(t * Math.PI * Math.Max(vibrato, 1)) * (1 - t);
                Vector3 p = start + punch * (swing < 0 ? swing * elasticity : swing);
                target.localPosition = snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z)) : p;
            });
        }

        /// <summary>Moves along a Catmull-Rom curve from the current position through the waypoints, each stretch taking an equal share of the time.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            Vector3[] p = null;
            return new Tweener(duration, tw =>
            {
                p = new Vector3[path.Length + 1];
                p[0] = target.position;
                Array.Copy(path, 0, p, 1, path.Length);
            }, t =>
            {
                // This stub ignores pathType and pathMode, and each stretch takes an equal share
                // of the time whatever its length, so speed changes between waypoints; DOTween
                // moves along the path at constant speed by its length.
                int n = p.Length - 1;
                if (n == 0) return;
                int i = Math.Min((int)(t * n), n - 1);
                float u = t * n - i;
                Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
                target.position = 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * (u * u) + (3 * b - a - 3 * c + d) * (u * u * u));
            });
        }

        /// <summary>Fast turns each axis the short way to the end angles; LocalAxisAdd turns by the given angles about the local axes.</summary>
        static Tweener Rotate(Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion startRotation = default;
            Vector3 start = default, change = default;
            return new Tweener(duration, tw =>
            {
                startRotation = get();
                start = startRotation.eulerAngles;
                change = mode == RotateMode.LocalAxisAdd ? endValue
                    : new Vector3(DeltaAngle(start.x, endValue.x), DeltaAngle(start.y, endValue.y), DeltaAngle(start.z, endValue.z));
            }, t => set(mode == RotateMode.LocalAxisAdd ? startRotation * Quaternion.Euler(change * t) : Quaternion.Euler(start + change * t)));
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }
}
