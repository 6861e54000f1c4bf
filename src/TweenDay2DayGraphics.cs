/*
 * Animates a night-to-morning transition. PrepareTween records the sun/moon rotation. RunTween
 * builds one sequence of background, foreground, mountain and sun/moon tweens; when that sequence
 * is killed, the graphics are reset and the caller's callback runs. The three parts run in
 * parallel: the background and mountain groups wait half of Duration before fading in, while the
 * sun/moon rotation starts at once and eases to zero over the whole Duration. The reset restores
 * the rotation stored by the last PrepareTween.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class TweenDay2DayGraphics : AbstractTween {
    public Image NightBackground;
    public Image EveningBackground;

    public Image SunriseBackground;
    public Image MorningBackground;

    public CanvasGroup NightForeground;

    public CanvasGroup SunriseForeground;
    public CanvasGroup MorningForeground;
    public List<CanvasGroup> MorningMountains;

    public RectTransform SunMoonParent;

    public Ease easing;

    /// <summary>
    /// All timings scale with this. At 2 s the background waits 1 s, then fades sunrise for 0.8 s
    /// and morning for 0.5 s. The mountains wait 1 s and fade for 1.2 s, so the whole sequence
    /// lasts 2.2 s.
    /// </summary>
    public float Duration = 2f;

    private Sequence _backgroundSequence;
    private Sequence _sunMoonSequence;
    private Sequence _mountainsSequence;

    private Quaternion _sunMoonRotation;

    protected override void StoreTweenObjectValues()
    {
        _sunMoonRotation = SunMoonParent.rotation;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
    }

    /// <summary>
    /// Kills only a sequence that is currently playing, which triggers the OnKill reset and
    /// callback set in RunTween.
    /// </summary>
    public override void ForceKill()
    {
        if (_fullSequence == null)
        {
            return;
        }
        if (_fullSequence.IsPlaying())
        {
            _fullSequence.Kill();
        }
    }


    /// <summary>
    /// Evening, sunrise and morning backgrounds go back to transparent white, and mountains and the
    /// morning and sunrise foregrounds to zero alpha; the night images are not touched.
    /// </summary>
    protected override void ResetTweenObjectValues()
    {
        SunMoonParent.rotation = _sunMoonRotation;

        EveningBackground.color = new Color(1f, 1f, 1f, 0f);
        MorningBackground.color = new Color(1f, 1f, 1f, 0f);
        SunriseBackground.color = new Color(1f, 1f, 1f, 0f);

        foreach (var item in MorningMountains)
        {
            item.alpha = 0f;
        }

        MorningForeground.alpha = 0f;
        SunriseForeground.alpha = 0f;
    }

    private void CreateSequence()
    {
        _fullSequence = DOTween.Sequence();
        _backgroundSequence = DOTween.Sequence();

        // Created here and placed into _backgroundSequence below, so they start only after its
        // half-Duration interval.
        Tweener radiance = SunriseBackground.DOColor(Color.white, 0.4f * Duration);
        Tweener glow = MorningBackground.DOColor(Color.white, 0.25f * Duration);
        Tweener photo = SunriseForeground.DOFade(1f, 0.4f * Duration);
        Tweener light = MorningForeground.DOFade(1f, 0.25f * Duration);

        _sunMoonSequence = DOTween.Sequence();
        Tweener sunMoonRotation = SunMoonParent.DORotate(new Vector3(0f, 0f, 0f), Duration).SetEase(easing);
        _sunMoonSequence.Append(sunMoonRotation);

        _mountainsSequence = DOTween.Sequence();
        _mountainsSequence.SetEase(easing);
        foreach (var item in MorningMountains)
        {
            // Join starts every mountain fade at the same time; the interval prepended next delays
            // them all together.
            _mountainsSequence.Join(item.DOFade(1f, 0.6f * Duration));
        }
        _mountainsSequence.PrependInterval(0.5f * Duration);




        _backgroundSequence.SetEase(easing);
        _backgroundSequence.AppendInterval(0.5f * Duration);
        _backgroundSequence.Append(radiance);
        // The four fades start together, right after the interval.
        _backgroundSequence.Join(photo);
        _backgroundSequence.Join(glow);
        _backgroundSequence.Join(light);

        _fullSequence.Append(_backgroundSequence);
        _fullSequence.Join(_sunMoonSequence);
        _fullSequence.Join(_mountainsSequence);
    }

    public override void RunTween(Action tweenFinishedCallback)
    {
        CreateSequence();
        // The callback runs only when the sequence is killed; with DOTween's default auto-kill,
        // completion also kills it, so both finishing and ForceKill reset the graphics.
        _fullSequence.OnKill(() => { ResetTweenObjectValues(); tweenFinishedCallback(); return; });
    }
}
