/*
 * Drives the on-screen clock: a period icon plus rows of unused, used and glow time-unit images
 * showing the minor periods left in the current major period. After the game loads it subscribes
 * to game-time changes and the out-of-time warning event, then ForceUpdate syncs the cached day
 * and periods and the sprites. OnDayTimeChanged compares the cache with GameTimeService and runs
 * the day, major or minor change handler, which queue DOTween glow, fade and scale animations with
 * audio on _tweenSequence. A separate looping _pulseTweenSequence pulses one unused unit until
 * StopWarnUseOfTimeUnit kills it.
 */
using UnityEngine;
using Audio;
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine.UI;

public class Clock : ManagedBehaviour
{
    /// <summary>
    /// Audio event names passed to AudioManager.Controller.PlayAudioEvent when a unit is consumed
    /// or a warning plays.
    /// </summary>
    [AudioEvent]
    [SerializeField] public string TimeSpendAudio = "SFX/LookAtPhoto";
    [AudioEvent]
    [SerializeField] public string TimeWarningAudio = "SFX/RoomDeny";

    public Image PeriodIconImage;
    public Image PeriodIconImageTween;
    /// <summary>
    /// This and the TimeUnitSprites arrays are indexed by GetCorrectIconForCurrentPeriod: 0
    /// morning, 1 noon, 2 afternoon, 3 evening, overtime and night.
    /// </summary>
    public Sprite[] PeriodIconSprites;
    public Image[] TimeUnitImages_Glows;
    public Sprite WhiteGlow;
    public Sprite RedGlow;
    public Image[] TimeUnitImages_Unused;
    public Sprite[] TimeUnitSprites_Unused;
    public Image[] TimeUnitImages_Used;
    public Sprite[] TimeUnitSprites_Used;

    /// <summary>
    /// Cached copy of the service's minor period, major period and day; OnDayTimeChanged compares
    /// these with the service to find what changed.
    /// </summary>
    private int _currentMinorPeriod = 1;
    private TimeOfDayPeriod _currentMajorPeriod = TimeOfDayPeriod.Morning;
    private int _currentDay = 1;

    /// <summary>
    /// _tweenSequence holds consume, warning and period-change animations; most callers replace it
    /// with a fresh sequence only when it is not playing, so new tweens queue onto a running one.
    /// </summary>
    private Sequence _tweenSequence;
    private Sequence _pulseTweenSequence;
    /// <summary>
    /// Set by PlayConsumeTimeUnitAnimation so that the next major period change at minor period 1
    /// skips its own consume tweens and clears the flag instead.
    /// </summary>
    private bool isPlayingWorkAnimation;

    protected override void OnStart()
    {
        base.OnStart();

        _tweenSequence = DOTween.Sequence();
        _tweenSequence.SetAutoKill(false);
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        GameTimeService.Instance.OnGameTimeChanged.AddListener(OnDayTimeChanged);
        GameEventService.AddListener("Utility/OutOfTimeWarning", OutOfTimeTriggered);

        // Syncing right after subscribing makes the clock show the loaded time without waiting for
        // a change event.
        ForceUpdate();
    }

    public void ForceUpdate()
    {
        UpdateCurrentPeriodValues();
        UpdateGraphicsForMajorPeriod();
        UpdateSprites();
    }

    private void UpdateCurrentPeriodValues()
    {
        _currentMinorPeriod = GameTimeService.Instance.MinorPeriod;
        _currentMajorPeriod = GameTimeService.Instance.GetMajorTimePeriod().MajorPeriod;
        _currentDay = GameTimeService.Instance.Day;
    }

    private void UpdateGraphicsForMajorPeriod()
    {
        SetTimeUnitImagesEnabledStateInMajorPeriod(TimeUnitImages_Unused);
        SetTimeUnitImagesEnabledStateInMajorPeriod(TimeUnitImages_Used);
    }

    private void SetTimeUnitImagesEnabledStateInMajorPeriod(Image[] images)
    {
        // Images past the major period's NumMinorPeriods are disabled; with 2 minor periods and 3
        // images, indices 0 and 1 show and index 2 is hidden.
        int numberOfImagesToEnable = GameTimeService.Instance.GetMajorTimePeriod().NumMinorPeriods;

        for (int idx = 0; idx < images.Length; idx++)
        {
            images[idx].enabled = idx < numberOfImagesToEnable;
        }
    }

    protected void OnDayTimeChanged()
    {
        // Only the coarsest change is handled: a new day skips the major and minor checks, and a
        // new major period skips the minor check.
        if (_currentDay != GameTimeService.Instance.Day)
        {
            StopWarnUseOfTimeUnit();
            OnDaychanged();
        }
        else if (_currentMajorPeriod != GameTimeService.Instance.GetMajorTimePeriod().MajorPeriod)
        {
            StopWarnUseOfTimeUnit();
            OnMajorPeriodChanged();
        }
        else if (_currentMinorPeriod != GameTimeService.Instance.MinorPeriod)
        {
            OnMinorPeriodChanged();
            StopWarnUseOfTimeUnit();
        }
        // Re-caching comes after the handlers because they read the cached values as the previous
        // state.
        UpdateCurrentPeriodValues();
    }

    public void OutOfTimeTriggered()
    {

        // Queues onto a running sequence so the warning plays after it; otherwise a new sequence
        // starts.
        if (!_tweenSequence.IsPlaying()) _tweenSequence = DOTween.Sequence();

        switch (_currentMajorPeriod)
        {
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
                {
                    // Evening periods flash only unit 0; daytime flashes units 0 and 1, with
                    // Insert at time 0 starting unit 1 at the sequence start.
                    _tweenSequence.Append(CreateTweenWarningEmptyPeriodAtIndex(0));
                    break;
                }
            case TimeOfDayPeriod.Morning:
            case TimeOfDayPeriod.Noon:
            case TimeOfDayPeriod.Afternoon:
                {
                    // While this may look wrong and/ or sure seem unexpected, the logic is correct as it seems
                    _tweenSequence.Append(CreateTweenWarningEmptyPeriodAtIndex(0));
                    _tweenSequence.Insert(0, CreateTweenWarningEmptyPeriodAtIndex(1));
                    break;
                }
            default:
                {
                    Log.Warn("Clock", "Unhandled major period " + _currentMajorPeriod, null);
                    break;
                }
        }
    }

    public void WarnUseOfTimeUnit()
    {
        if (_pulseTweenSequence == null || !_pulseTweenSequence.IsPlaying())
            _pulseTweenSequence = DOTween.Sequence();

        // The index is 2 minus the minor period, so minor period 1 pulses unused image 1 and minor
        // period 2 pulses image 0; SetLoops(-1) repeats until killed.
        _pulseTweenSequence.Append(CreateTweenWarningUseOfTimeUnits(2 - _currentMinorPeriod)).SetLoops(-1);
    }

    public void StopWarnUseOfTimeUnit()
    {
        // Only a playing pulse is killed; a finished or paused one is left as is.
        if (_pulseTweenSequence != null && _pulseTweenSequence.IsPlaying())
            _pulseTweenSequence.Kill();
    }

    private Tween CreateTweenWarningUseOfTimeUnits(int index)
    {
        var sequence = DOTween.Sequence();

        var glowImage = TimeUnitImages_Unused[index];

        // Starts at 0.8 alpha; each pass waits 0.4s, grows to 1.15 while fading in, then shrinks
        // back while fading to 0.8. OnKill restores scale and white.
        glowImage.color = new Color(0.7f, 0.7f, 0.7f, 0.8f);

        sequence.AppendCallback(() => PlayAudioTimeUnitEmpty())
            .Append(glowImage.rectTransform.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.4f).SetDelay(0.4f))
            .Join(glowImage.DOFade(1f, 0.4f))
            .Append(glowImage.rectTransform.DOScale(Vector3.one, 0.4f))
            .Join(glowImage.DOFade(0.8f, 0.4f))
            .OnKill(() =>
            {
                glowImage.rectTransform.localScale = Vector3.one;
                glowImage.color = Color.white;
            });

        return sequence;
    }

    [ContextMenu("MinorPeriodChange")]
    public void OnMinorPeriodChanged()
    {
        int previousMinorPeriod = _currentMinorPeriod;
        int difference = GameTimeService.Instance.MinorPeriod - _currentMinorPeriod;
        int minorPeriodNumbers = GameTimeService.Instance.GetMajorTimePeriod().NumMinorPeriods;
        _currentMinorPeriod = GameTimeService.Instance.MinorPeriod;

        // Ignores no change, minor period 1 and anything past NumMinorPeriods + 1; with 2 minor
        // periods only values 2 and 3 animate.
        if (difference == 0 || _currentMinorPeriod <= 1 || _currentMinorPeriod > minorPeriodNumbers + 1) return;

        // Complete(true) jumps a running animation to its end, firing its callbacks, so the new
        // tweens start from settled images.
        if (_tweenSequence.IsPlaying()) _tweenSequence.Complete(true);
        _tweenSequence = DOTween.Sequence();

        // Evening shows one unit, so only the move to minor period 2 consumes index 0. Daytime
        // consumes index 1 at 2 and index 0 at 3, and a jump from 1 straight to 3 consumes both
        // together.
        if (_currentMajorPeriod == TimeOfDayPeriod.Evening
            || _currentMajorPeriod == TimeOfDayPeriod.EveningOvertime)
        {
            if (_currentMinorPeriod == 2)
            {
                _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
            }
        }
        else
        {
            switch (_currentMinorPeriod)
            {
                case 2:
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(1));
                    break;
                case 3:
                    {
                        if (previousMinorPeriod == 1)
                        {
                            _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                            _tweenSequence.Insert(0, CreateTweenConsumeMinorPeriodAtIndex(1));
                        }
                        else _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                        break;
                    }
            }
        }
    }

    private void PlayAudioTimeUnitSpent()
    {
        AudioManager.Controller.PlayAudioEvent(TimeSpendAudio);
    }

    private void PlayAudioTimeUnitEmpty()
    {
        AudioManager.Controller.PlayAudioEvent(TimeWarningAudio);
    }

    private Tween CreateTweenConsumeMinorPeriodAtIndex(int index)
    {
        var sequence = DOTween.Sequence();

        // The glow turns white and flares to full alpha at 1.5x over 0.5s, the unused image is
        // hidden instantly, then the glow fades and shrinks back over 0.5s.
        var glowImage = TimeUnitImages_Glows[index];
        glowImage.sprite = WhiteGlow;
        var mainImage = TimeUnitImages_Unused[index];

        var tween1 = glowImage.DOFade(1.0f, 0.5f);
        var tween2 = glowImage.rectTransform.DOScale(1.5f, 0.5f);
        var tween3 = mainImage.DOFade(0, 0);
        var tween4 = glowImage.DOFade(0, 0.5f);
        var tween5 = glowImage.rectTransform.DOScale(1f, 0.5f);

        sequence.AppendCallback(() => PlayAudioTimeUnitSpent()).Append(tween1).Join(tween2).Append(tween3).Append(tween4).Join(tween5);
        return sequence;
    }

    private Tween CreateTweenWarningEmptyPeriodAtIndex(int index)
    {
        var sequence = DOTween.Sequence();

        var glowImage = TimeUnitImages_Glows[index];
        // Same flare as consuming but with a red glow and the unit image left untouched.
        glowImage.sprite = RedGlow;

        var tween1 = glowImage.DOFade(1.0f, 0.5f);
        var tween2 = glowImage.rectTransform.DOScale(1.5f, 0.5f);
        var tween3 = glowImage.DOFade(0, 0.5f);
        var tween4 = glowImage.rectTransform.DOScale(1f, 0.5f);

        sequence.AppendCallback(() => PlayAudioTimeUnitEmpty()).Append(tween1).Join(tween2).Append(tween3).Join(tween4);

        return sequence;
    }

    private void OnMajorPeriodChanged()
    {
        if (_tweenSequence != null && !_tweenSequence.IsPlaying()) _tweenSequence = DOTween.Sequence();
        TimeOfDayPeriod prevPeroid = _currentMajorPeriod;

        // An unchanged period returns before any animation is queued.
        _currentMajorPeriod = GameTimeService.Instance.PeriodOfDay;
        if (_currentMajorPeriod == prevPeroid) return;

        // Units left unspent in the previous period are shown being consumed first, unless a work
        // animation already played them at minor period 1. Any previous period outside evening or
        // daytime logs a warning and returns before the icon changes.
        switch (prevPeroid)
        {
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
                {
                    if (_currentMinorPeriod == 1 && !isPlayingWorkAnimation)
                    {
                        _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                    }
                    else
                    {
                        isPlayingWorkAnimation = false;
                    }
                    break;
                }
            case TimeOfDayPeriod.Morning:
            case TimeOfDayPeriod.Noon:
            case TimeOfDayPeriod.Afternoon:
                {
                    switch (_currentMinorPeriod)
                    {
                        case 1:
                            if (!isPlayingWorkAnimation)
                            {
                                _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                                _tweenSequence.Insert(0, CreateTweenConsumeMinorPeriodAtIndex(1));
                            }
                            else
                            {
                                isPlayingWorkAnimation = false;
                            }
                            break;
                        case 2:
                            _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                            break;
                    }
                    break;
                }
            default:
                {
                    Log.Warn("Clock", "Unhandled previous major period " + prevPeroid, null);
                    return;
                }
        }

        // The new icon fades in on a separate overlay image starting at zero alpha; the base icon
        // is swapped and the overlay hidden only in OnComplete.
        PeriodIconImageTween.color = new Color(1f, 1f, 1f, 0);
        PeriodIconImageTween.enabled = true;
        PeriodIconImageTween.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);

        // The callback delays the unused-unit sprite swap until the consume tweens queued before
        // it have played.
        _tweenSequence.AppendCallback(() => AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Unused, TimeUnitImages_Unused));

        var tweenIcon = PeriodIconImageTween.DOFade(1f, 0.5f);
        _tweenSequence.Append(tweenIcon);

        switch (_currentMajorPeriod)
        {
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
                // Evening hides used image 1 and shows unused image 0, leaving one unit visible.
                var evePhaseTwoTween = TimeUnitImages_Used[1].DOFade(0, 0.5f);
                _tweenSequence.Join(evePhaseTwoTween);
                var evePhaseOneTween = TimeUnitImages_Unused[0].DOFade(1, 0.5f);
                _tweenSequence.Join(evePhaseOneTween);
                break;
            case TimeOfDayPeriod.Morning:
            case TimeOfDayPeriod.Noon:
            case TimeOfDayPeriod.Afternoon:

                // Daytime fades every unused unit back in and shows used image 1 at once.
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    var tweenTimeUnit = TimeUnitImages_Unused[i].DOFade(1, 0.5f);
                    _tweenSequence.Join(tweenTimeUnit);
                }
                var tweenTimeUnit2 = TimeUnitImages_Used[1].DOFade(1, 0f);
                _tweenSequence.Join(tweenTimeUnit2);
                break;
            default:
                {
                    Log.Warn("Clock", "Unhandled current major period " + _currentMajorPeriod, null);
                    return;
                }
        }

        // Runs when the whole queued sequence ends, including any earlier tweens it was appended
        // to.
        _tweenSequence.OnComplete(() =>
        {
            PeriodIconImage.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);
            PeriodIconImageTween.enabled = false;
        });
    }

    void OnDaychanged()
    {
        // Refreshes the cache and sprites first because the switch reads the new major period;
        // colours are set directly without tweens.
        UpdateCurrentPeriodValues();
        UpdateSprites();

        var majorPeriod = _currentMajorPeriod;

        switch (majorPeriod)
        {
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
                // Evening: every image is made transparent, then only index 0 of each row is
                // restored to white.
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    TimeUnitImages_Unused[i].color = new Color(1f, 1f, 1f, 0);
                }
                TimeUnitImages_Unused[0].color = Color.white;

                for (int i = 0; i < TimeUnitImages_Used.Length; i++)
                {
                    TimeUnitImages_Used[i].color = new Color(1f, 1f, 1f, 0);
                }
                TimeUnitImages_Used[0].color = Color.white;
                break;
            case TimeOfDayPeriod.Morning:
            case TimeOfDayPeriod.Noon:
            case TimeOfDayPeriod.Afternoon:
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    TimeUnitImages_Unused[i].color = Color.white;
                }

                for (int i = 0; i < TimeUnitImages_Used.Length; i++)
                {
                    TimeUnitImages_Used[i].color = Color.white;
                }

                break;
            default:
                {
                    Log.Warn("Clock", "Unhandled current major period " + _currentMajorPeriod, null);
                    break;
                }
        }
    }

    private void UpdateSprites()
    {
        PeriodIconImage.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);

        AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Unused, TimeUnitImages_Unused);
        AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Used, TimeUnitImages_Used);
    }

    private void AssignImagesCorrectIconForCurrentPeriod(Sprite[] icons, Image[] images)
    {
        for (int i = 0; i < images.Length; i++)
        {
            AssignImagesCorrectIconForCurrentPeriod(icons, images[i]);
        }
    }

    private void AssignImagesCorrectIconForCurrentPeriod(Sprite[] icons, Image image)
    {
        image.sprite = GetCorrectIconForCurrentPeriod(icons);
    }

    private Sprite GetCorrectIconForCurrentPeriod(Sprite[] icons)
    {
        // Fewer than four sprites returns null, which clears the image sprite.
        if (icons.Length < 4)
        {
            return null;
        }

        switch (_currentMajorPeriod)
        {
            case TimeOfDayPeriod.Morning:
                return icons[0];
            case TimeOfDayPeriod.Noon:
                return icons[1];
            case TimeOfDayPeriod.Afternoon:
                return icons[2];
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
            case TimeOfDayPeriod.Night:
                return icons[3];
            default:
                return null;
        }
    }

    public void PlayConsumeTimeUnitAnimation(int unitIndex)
    {
        // Queues index 1 then index 0 consumption back to back and flags it so the following major
        // period change at minor period 1 does not repeat it.
        isPlayingWorkAnimation = true;
        if (_tweenSequence != null && !_tweenSequence.IsPlaying()) _tweenSequence = DOTween.Sequence();
        _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(1));
        _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
    }
}
