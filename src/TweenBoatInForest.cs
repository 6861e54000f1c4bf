/*
 * Moves target to animationTarget's position without restoring it afterwards. On completion it
 * clears the "IsBoatInForest" global property and then calls the finish callback.
 */
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using System;
using System.Linq;
using UnityEngine;

public class TweenBoatInForest : AbstractTween {
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform animationTarget;
    [SerializeField]
    private float duration;

    private Vector3 _storedTargetPos;

    protected override void StoreTweenObjectValues() {
        _storedTargetPos = target.position;
    }

    protected override void ResetTweenObjectValues() {
    }

    public override void RunTween(Action tweenFinishedCallback) {
        PrepareTween();

        var s1 = target.DOMove(animationTarget.position, duration);
        _fullSequence = DOTween.Sequence();

        _fullSequence.Append(s1).OnComplete(
            () => {
                ResetTweenObjectValues();
                GlobalProperties.Set("IsBoatInForest", false);
                tweenFinishedCallback();
                _fullSequence = null;
            }
        );

        // The prompt is requested as soon as the sequence is built, so it runs while the boat is
        // still moving.
        GameManager.Instance.TryRunPrompt("WoodenBoatForest", true);
    }
}
