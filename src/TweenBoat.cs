/*
 * Moves target to animationTarget's position over duration, then puts it back at its stored start
 * position and calls the finish callback.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

public class TweenBoat : AbstractTween {
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform animationTarget;
    [SerializeField]
    private Vector3 direction;
    [SerializeField]
    private float duration;

    private Vector3 _storedTargetPos;

    protected override void StoreTweenObjectValues() {
        _storedTargetPos = target.position;
    }

    protected override void ResetTweenObjectValues() {
        target.position = _storedTargetPos;
    }

    public override void RunTween(Action tweenFinishedCallback) {
        PrepareTween();

        var s1 = target.DOMove(animationTarget.position, duration);
        _fullSequence = DOTween.Sequence();

        // OnComplete, not OnKill, runs the reset, so a kill through ForceKill leaves target where
        // it stopped and skips the callback.
        _fullSequence.Append(s1).OnComplete(
            () =>
            {
                ResetTweenObjectValues();
                tweenFinishedCallback();
                _fullSequence = null;
            }
        );
    }
}
