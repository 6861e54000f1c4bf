/*
 * Pulses a selection background by scaling it up to 1.6 and back to 1 over two steps of duration
 * each. When the sequence is killed, it restores the stored scale, invokes the callback and clears
 * the sequence reference.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenDialogue : AbstractTween
{
    [SerializeField] private float duration = 1f;
    private float scale = 1.6f;
    [SerializeField] private Image backgroundSelection;
    private Vector3 _storedBackgroundSelectionScale;

    protected override void StoreTweenObjectValues()
    {
        _storedBackgroundSelectionScale = backgroundSelection.transform.localScale;
    }

    public override void ForceKill()
    {
        if (_fullSequence != null && _fullSequence.IsPlaying())
        {
            _fullSequence.Kill();
        }
    }

    protected override void ResetTweenObjectValues()
    {
        backgroundSelection.transform.localScale = _storedBackgroundSelectionScale;
    }

    public override void RunTween(Action tweenFinishedCallback)
    {
        // Both targets set z to 0, so the z scale is held at 0 until ResetTweenObjectValues
        // restores the stored scale.
        var scaleUp = backgroundSelection.transform.DOScale(new Vector3(scale, scale, 0), duration);
        var scaleDown = backgroundSelection.transform.DOScale(new Vector3(1, 1, 0), duration);

        _fullSequence = DOTween.Sequence();
        _fullSequence.Append(scaleUp).Append(scaleDown);
        _fullSequence.OnKill(() =>
        {
            ResetTweenObjectValues();
            tweenFinishedCallback();
            _fullSequence = null;

        });

    }
}
