/*
 * Shrinks the letter to zero scale while moving it to the target's world position over two
 * seconds. When the sequence is killed, it restores the letter's stored position and scale and
 * calls back. PrepareTween must run first so there are values to restore.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.Events;
using Lantaro.MyChild;
using TMPro;
using UnityEngine.UI;
using Lantaro.MyChild.Model;

public class TweenDocument : AbstractTween
{
    [SerializeField]
    public Transform letter;
    [SerializeField]
    public Transform target;
    
    private Vector3 _storedLetterScale;
    private Vector3 _storedLetterPos;
    
    protected override void StoreTweenObjectValues()
    {
        _storedLetterPos = letter.transform.position;
        _storedLetterScale = letter.transform.localScale;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
    }

    protected override void ResetTweenObjectValues()
    {
        letter.transform.position = _storedLetterPos;
        letter.transform.localScale = _storedLetterScale;
    }

    public override void RunTween(Action tweenFinishedCallback)
    {
        Tweener shrink = letter.DOScale(Vector3.zero, 2f);
        // The target position is read once, here; if the target moves later, the tween does not
        // follow.
        Tweener move = letter.DOMove(target.position, 2f);
        _fullSequence = DOTween.Sequence();
        _fullSequence.Append(shrink).Join(move).OnKill(() => 
        {
            ResetTweenObjectValues();
            tweenFinishedCallback();
            // Cleared last, so _fullSequence is null once the tween has ended or been killed.
            _fullSequence = null;
            return;
        });
    }
}
