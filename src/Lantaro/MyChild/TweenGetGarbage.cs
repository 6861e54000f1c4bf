/*
 * Animates a garbage object in two one-second steps. It moves to the "AnimationTargetMiddle" tween
 * target, then shrinks to zero while moving to _animationTarget. When the sequence is killed, the
 * stored position and scale are restored and the callback runs. If the middle target is not found,
 * it logs a warning and calls the callback at once without animating.
 */
using DG.Tweening;
using PRIBEVAN;
using System;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TweenGetGarbage : AbstractTween
    {
        [SerializeField]
        public Transform garbageTarget = null;
        [SerializeField]
        private Transform _animationTarget = null;

        private Vector3 _storedGarbageTargetPos;
        private Vector3 _storedGarbageTargetScale;

        protected override void StoreTweenObjectValues()
        {
            _storedGarbageTargetPos = garbageTarget.transform.position;
            _storedGarbageTargetScale = garbageTarget.transform.localScale;
        }

        protected override void ResetTweenObjectValues()
        {
            garbageTarget.transform.position = _storedGarbageTargetPos;
            garbageTarget.transform.localScale = _storedGarbageTargetScale;
        }

        public override void RunTween(Action tweenFinishedCallback)
        {
            PrepareTween();

            TweenTarget targetMiddle = Game.Find<TweenTarget>("AnimationTargetMiddle");
            if (targetMiddle == null)
            {
                Log.Warn("Tween", "TweenGetGarbage was unable to find \"AnimationTargetMiddle\", bailing out gracefully");
                tweenFinishedCallback();
                return;
            }

            // DOScale animates localScale, so this tweens the local scale toward the current world
            // scale; under an unscaled parent that changes nothing.
            Tweener t1 = garbageTarget.DOScale(garbageTarget.transform.lossyScale, 1f);
            Tweener t2 = garbageTarget.DOMove(targetMiddle.transform.position, 1f);
            Tweener t3 = garbageTarget.DOScale(Vector3.zero, 1f);
            Tweener t4 = garbageTarget.DOMove(_animationTarget.position, 1f);

            // Append starts a new step and Join runs alongside it: t1 with t2 over 0–1 s, then t3
            // with t4 over 1–2 s.
            _fullSequence = DOTween.Sequence()
	            .Append(t1)
	            .Join(t2)
	            .Append(t3)
	            .Join(t4)
                .OnKill(() =>
                {
                    ResetTweenObjectValues();
                    tweenFinishedCallback();
                    // Cleared after the kill, so a finished sequence is no longer referenced.
                    _fullSequence = null;
                });
        }
    }
}
