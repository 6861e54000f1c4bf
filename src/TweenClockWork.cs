/*
 * Spins a clock's two hands in parallel to show HoursPassed hours going by in duration seconds.
 * PrepareTween first sets the little hand to startRotation.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class TweenClockWork : AbstractTween {
    [SerializeField]
    private GameObject _bigHand;
    [SerializeField]
    private GameObject _littleHand;

    [SerializeField]
    private int startRotation = -125;
    [SerializeField]
    private int HoursPassed = 10;
    [SerializeField]
    private float duration = 2f;

    protected override void StoreTweenObjectValues() {

    }

    public override void PrepareTween() {
        StoreTweenObjectValues();
        _littleHand.transform.rotation = Quaternion.Euler(0, 0, startRotation);
    }

    protected override void ResetTweenObjectValues() {

    }

    public override void RunTween(Action tweenFinishedCallback) {
        // The big hand turns -360 degrees per loop and loops once per hour, so with the defaults
        // each turn takes 2 / 10 = 0.2 s.
        var s1 = _bigHand.transform.DORotate(new Vector3(0, 0, -360), duration / HoursPassed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(HoursPassed);
        // The little hand turns -30 degrees per hour, which is -300 for the default 10, over s1's
        // full looped length so both hands finish together.
        var s2 = _littleHand.transform.DORotate(new Vector3(0, 0, (-30 * HoursPassed)), s1.Duration(true), RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        _fullSequence = DOTween.Sequence();

        _fullSequence.Append(s1).Join(s2).OnKill(
            () => {
                tweenFinishedCallback();
                _fullSequence = null;
            }
        );
    }
}
