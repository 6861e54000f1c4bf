/*
 * Plays the end credits as one DOTween sequence. A pre-credits panel fades in, holds and fades
 * out, the credits container scrolls to a target placed above the text, and then the scroll panel
 * fades out. A timed callback starts the credits music partway through, and the finish callback
 * runs when the sequence is killed.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Audio;

public class CreditsTween : AbstractTween {
    public CanvasGroup PreCreditsCanvasGroup;
    public RectTransform ScrollContainer;
    public CanvasGroup ScrollCanvasGroup;
    public RectTransform ScrollTarget;

    [SerializeField]
    private TextMeshProUGUI TextMeshProComponent;

    public float PreCreditsDelay = 1f;
    public float PreCreditsFadeTime = 1f / 2f;
    public float PreCreditsDuration = 10f;
    [AudioEvent]
    public string CreditsMusic = "";
    public float CreditsMusicDelay = 5f;

    public float ScrollingDuration = 0f;
    public float DelayBeforeCredits = 1f;

    [ContextMenu("Start tween")]
    public void StartTween() {
        RunTween(() => {
            Debug.Log("Tween is finished");
        });
    }

    public override void RunTween(Action tweenFinishedCallback) {
        // Places the scroll target at the text's preferred height plus half of this object's
        // height, so the scroll distance grows with the length of the credits text; e.g. a
        // preferred height of 2000 and a height of 1080 give y = 2540.
        ScrollTarget.anchoredPosition = new Vector2(0f, TextMeshProComponent.preferredHeight + base.RectTransform.GetHeight() / 2f);

        Sequence tween = DOTween.Sequence();

        // The initial order is intended to be 
        // - Fade In text
        // - Hold
        // - Fade Out
        PreCreditsCanvasGroup.alpha = 0f;
        var fadeIn = PreCreditsCanvasGroup.DOFade(1f, PreCreditsFadeTime).SetDelay(PreCreditsDelay);
        var holdAndFadeOut = PreCreditsCanvasGroup.DOFade(0f, PreCreditsFadeTime).SetDelay(PreCreditsDuration);

        // This should occur a second or two after the pre-credits slide has begun
        var scroll = ScrollContainer.DOMove(ScrollTarget.position, ScrollingDuration).SetEase(Ease.Linear)
            .SetDelay(DelayBeforeCredits);

        // This happens at the end - stage should already be black if we reach this point
        var fadeOut = ScrollCanvasGroup.DOFade(0f, PreCreditsFadeTime).SetDelay(PreCreditsDelay);

        // The appended parts play one after another. OnKill fires on normal completion, because
        // DOTween auto-kills finished sequences by default, and also on an early kill.
        tween
            .Append(fadeIn)
            .Append(holdAndFadeOut)
            .Append(scroll)
            .Append(fadeOut)
            .OnKill(() => tweenFinishedCallback())
            .InsertCallback(PreCreditsFadeTime + PreCreditsDelay + PreCreditsFadeTime + PreCreditsDuration + DelayBeforeCredits + CreditsMusicDelay, () => {
                AudioManager.Controller.PlayMusicEvent(CreditsMusic, true);
            })
        ;

    }

    protected override void StoreTweenObjectValues() {

    }

    protected override void ResetTweenObjectValues() {

    }
}
