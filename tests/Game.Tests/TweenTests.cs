/*
 * Runs the day-change tween of TweenDay2DayGraphics frame by frame through EngineLoop. The
 * constructor, which xUnit runs again for each test, gives the tween fresh images and canvas
 * groups and starts it with a callback that counts how many times it finishes. The tests then
 * advance a fixed number of frames and check the partly faded alphas, the sun and moon rotation,
 * and that the finish callback runs exactly once, whether the tween completes or is killed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's tweens run by the frame loop: the day-to-day graphics of the end of a day.</summary>
    [Collection("Engine")]
    public class TweenTests
    {
        readonly TweenDay2DayGraphics _tween;
        /// <summary>
        /// Counts the calls of the finish callback. A value above 1 would mean the tween reported
        /// its end more than once.
        /// </summary>
        int _finished;

        public TweenTests()
        {
            EngineLoop.Reset();
            _tween = new GameObject("Day2Day").AddComponent<TweenDay2DayGraphics>();
            Image Image() => new GameObject("Image").AddComponent<Image>();
            CanvasGroup Group() => new GameObject("Group").AddComponent<CanvasGroup>();
            _tween.NightBackground = Image();
            _tween.EveningBackground = Image();
            _tween.SunriseBackground = Image();
            _tween.MorningBackground = Image();
            _tween.NightForeground = Group();
            _tween.SunriseForeground = Group();
            _tween.MorningForeground = Group();
            _tween.MorningMountains = new List<CanvasGroup> { Group(), Group() };
            _tween.SunMoonParent = new GameObject("SunMoon").AddComponent<RectTransform>();
            // The sun and moon start at 90 degrees, which is the angle expected back after the
            // tween has reset.
            _tween.SunMoonParent.rotation = Quaternion.Euler(0, 0, 90);
            // Linear easing keeps progress proportional to elapsed time, which makes the asserted
            // mid-tween ranges predictable.
            _tween.easing = DG.Tweening.Ease.Linear;
            foreach (var g in _tween.MorningMountains) g.alpha = 0;
            _tween.SunriseForeground.alpha = _tween.MorningForeground.alpha = 0;
            EngineLoop.Step();
            _tween.PrepareTween();
            _tween.RunTween(() => _finished++);
        }

        [Fact]
        public void TheDayChangeFadesInTheMorningThenResetsAndReportsOnce()
        {
            // 42 frames at 1/30 s each are 1.4 s, at which point the first mountain is expected to
            // be between 0.5 and 0.6 opaque and the tween not yet finished.
            EngineLoop.RunFrames(42, 1f / 30f);
            float mountain = _tween.MorningMountains[0].alpha;
            Assert.InRange(mountain, 0.5f, 0.6f);
            Assert.InRange(_tween.SunriseForeground.alpha, 0.3f, 1f);
            Assert.InRange(_tween.SunMoonParent.rotation.eulerAngles.z, 15f, 40f);
            Assert.Equal(0, _finished);

            // RunUntilIdle must report that the loop went idle, after which every faded element is
            // back to 0 and the rotation is back at 90.
            Assert.True(EngineLoop.RunUntilIdle());
            Assert.Equal(1, _finished);
            Assert.Equal(0f, _tween.MorningMountains[1].alpha);
            Assert.Equal(0f, _tween.SunriseBackground.color.a);
            Assert.Equal(90f, _tween.SunMoonParent.rotation.eulerAngles.z, 3);
        }

        [Fact]
        public void AKilledDayChangeResetsAtOnceAndStops()
        {
            EngineLoop.RunFrames(36, 1f / 30f);
            // The tween is killed 1.2 s in, after 36 frames. The kill must report the finish at
            // once and reset the alphas immediately.
            _tween.ForceKill();
            Assert.Equal(1, _finished);
            Assert.Equal(0f, _tween.MorningForeground.alpha);

            // Another 2 s of frames must not call the callback again or bring the alphas back.
            EngineLoop.RunFrames(60, 1f / 30f);
            Assert.Equal(1, _finished);
            Assert.Equal(0f, _tween.MorningMountains[0].alpha);
        }
    }
}
