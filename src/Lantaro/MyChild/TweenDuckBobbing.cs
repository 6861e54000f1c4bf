/*
 * Shakes a target along a direction with DOTween's DOPunchPosition, then puts it back at the
 * position stored by StoreTweenObjectValues. RunTween calls PrepareTween, starts the punch and
 * invokes OnTweenStarted. When the tween is killed, the position is restored and the finish
 * callback runs. IsPlaying reports on the most recent tweener.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class TweenDuckBobbing : AbstractTween
    {
        [SerializeField] Transform target;
        [SerializeField] Vector3 direction;
        [SerializeField] float duration;
        [SerializeField] int vibrato;
        [SerializeField] [Range(0f, 1f)] float elasticity;
        [SerializeField] bool snapping;

        Vector3 _cachedStartPos = new Vector3();
        Tweener tweener;
        public UnityEvent OnTweenStarted;

        [ContextMenu("Run tween")]
        public override void RunTween(Action tweenFinishedCallback)
        {
            PrepareTween();
            // OnKill also fires when DOTween auto-kills the tween on completion, so the reset and
            // the callback run however it ends.
            tweener = target.DOPunchPosition(direction, duration, vibrato, elasticity, snapping).OnKill(() =>
            {
                ResetTweenObjectValues();
                tweenFinishedCallback();
            });

            OnTweenStarted.Invoke();
        }
        protected override void StoreTweenObjectValues()
        {
            _cachedStartPos = target.transform.position;
        }

        protected override void ResetTweenObjectValues()
        {
            target.transform.position = _cachedStartPos;
        }

         public bool IsPlaying()
        {
            // False before the first run.
            if (tweener == null)
            {
                return false;
            }

            return tweener.IsPlaying();
        }
    }
}
