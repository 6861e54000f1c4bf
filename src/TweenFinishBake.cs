/*
 * Moves bakeTarget in two steps while playing a start sound. First it halves in size while moving
 * to the middle point, then it shrinks to nothing while moving to the button point. When the
 * sequence is killed, the position and scale last captured by StoreTweenObjectValues are restored
 * and the callback runs.
 */
using System;
using Audio;
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;

public class TweenFinishBake : AbstractTween
{
    public float Duration = 2f;

    [SerializeField]
    public Transform bakeTarget;

    [SerializeField]
    public Transform animationTargetMiddle;

    [SerializeField]
    public Transform animationTargetButton;

    [SerializeField]
    [AudioEvent]
    private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

    private Vector3 _storedBakeTargetPos;
    private Vector3 _storedBakeTargetScale;

    protected override void StoreTweenObjectValues()
    {
        _storedBakeTargetPos = bakeTarget.position;
        _storedBakeTargetScale = bakeTarget.localScale;
    }

    protected override void ResetTweenObjectValues()
    {
        bakeTarget.position = _storedBakeTargetPos;
        bakeTarget.localScale = _storedBakeTargetScale;

    }

    public override void RunTween(Action tweenFinishedCallback)
    {
        // Half scale is taken from the scale at call time, so (2,2,2) becomes (1,1,1). Append
        // starts a new step and Join runs a tween alongside the step before it, so scaling and
        // moving happen together in each of the two steps.
        var grabbed = bakeTarget.DOScale(bakeTarget.transform.localScale / 2, Duration);
        var releaseMiddle = bakeTarget.DOMove(animationTargetMiddle.position, Duration);
        var shrink = bakeTarget.DOScale(Vector3.zero, Duration);
        var releaseButton = bakeTarget.DOMove(animationTargetButton.position, Duration);

        AudioManager.Controller.PlayAudioEvent(_audioEventOnStart, true);

        _fullSequence = DOTween.Sequence();
        _fullSequence.Append(grabbed).Join(releaseMiddle).Append(shrink).Join(releaseButton).OnKill(() =>
        {
            ResetTweenObjectValues();
            tweenFinishedCallback();
            _fullSequence = null;
        });

    }
}
