/*
 * Punch-shakes a target with DOTween and restores its cached start position when the punch is
 * killed. The start position is either cached once at OnStart or, when _storeCachedStartPosOnStart
 * is off, re-read at each RunTween. Unlike the other tweens here, RunTween does its own caching
 * instead of calling PrepareTween. ForceKill stops only a tween that is playing.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TweenPiggyBank : AbstractTween
    {
        [SerializeField] Transform target;
        [SerializeField] Vector3 direction;
        [SerializeField] float duration;
        [SerializeField] int vibrato;
        [SerializeField] [Range(0f, 1f)] float elasticity;
        [SerializeField] bool snapping;
        [SerializeField] bool _storeCachedStartPosOnStart;

        Vector3 cachedStartPos = new Vector3();

        Tweener _punchTween;

        protected override void OnStart()
        {
            if (_storeCachedStartPosOnStart)
            {
                // Cached before base.OnStart, so the position is the one the object has at start.
                StoreTweenObjectValues();
            }
            base.OnStart();
        }

        protected override void StoreTweenObjectValues()
        {
            cachedStartPos = target.transform.position;
        }

        public override void ForceKill()
        {
            // A paused or finished tween is left alone.
            if (_punchTween != null && _punchTween.IsPlaying())
            {
                _punchTween.Kill();
            }
        }

        protected override void ResetTweenObjectValues()
        {
            target.transform.position = cachedStartPos;
        }
        [ContextMenu("Run tween")]
        public override void RunTween(Action tweenFinishedCallback)
        {
            // Without _storeCachedStartPosOnStart, the cached position is taken from the current
            // position on each run.
            if (!_storeCachedStartPosOnStart)
            {
                StoreTweenObjectValues();
            }
            // Killing restores the position and calls the callback, so a successful ForceKill also
            // invokes tweenFinishedCallback.
            _punchTween = target.DOPunchPosition(direction, duration, vibrato, elasticity, snapping).OnKill(() =>
            {
                ResetTweenObjectValues();
                tweenFinishedCallback();
            });
        }
    }
}
