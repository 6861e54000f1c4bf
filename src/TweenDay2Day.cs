/*
 * Animates a calendar strip from one in-game day to a later one. Dates are a base date, parsed
 * from the global "DateTime" property, plus a day count. PrepareTween captures the container
 * positions and font sizes, works out the old and new dates from GameTimeService, and fills the
 * labels with the old date. RunTween builds a month sequence and a day sequence. Each day loop
 * advances _tweenDate and redraws the day labels, and each month loop redraws the month labels
 * from that same _tweenDate. Killing the day sequence also stops the month sequence, restores the
 * captured values, shows the new date and invokes the callback.
 */
using System;
using System.Globalization;
using DG.Tweening;
using PRIBEVAN;
using TMPro;
using UnityEngine;

public class TweenDay2Day : AbstractTween
{
    private enum TimeType
    {
        Day,
        Month
    }

    /// <summary>
    /// Static, so it is shared by every instance. RunTween sets it to true.
    /// </summary>
    public static bool HasStarted;
    /// <summary>
    /// Date shown while the tween runs. RunTween resets it to the old date, IncrementDayValues
    /// moves it forward by one day per loop, and the month step callback reads it.
    /// </summary>
    private DateTime _tweenDate;
    private Sequence _dayDateSequence;
    private Sequence _monthDateSequence;

    private DateTime _initialDateTime;
    private DateTime _oldDateTime;
    private DateTime _newDateTime;
    private float sequenceTimeScale;
    public Ease easing;

    [Header("Day (date) related variables")]
    public TextMeshProUGUI PreviousDay;

    public TextMeshProUGUI CurrentDay;
    public TextMeshProUGUI NextDay;
    public TextMeshProUGUI NextAgainDay;
    public RectTransform DayContainer;
    public RectTransform DayContainerTarget;

    [Header("Day (named) related variables")]
    public TextMeshProUGUI CurrentNamedDay;

    public TextMeshProUGUI NextNamedDay;
    public RectTransform NamedDayContainer;
    public RectTransform NamedDayContainerTarget;

    [Header("Month related variables")]
    public TextMeshProUGUI CurrentMonth;

    public TextMeshProUGUI NextMonth;
    public RectTransform MonthContainer;
    public RectTransform MonthContainerTarget;

    private Vector3 _dayContainterPos;
    private Vector3 _namedDayContainerPos;
    private float _currentDayFontSize;
    private float _nextDayFontSize;
    private Vector3 _monthContainerPos;

    protected override void OnGameLoaded()
    {
        InitializeDate();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void RunTweenInEditor()
    {
        base.RunTweenInEditor();
    }

    public override void ForceKill()
    {
        if (_dayDateSequence != null && _dayDateSequence.IsPlaying())
        {
            _dayDateSequence.Kill();
        }
    }

    /// <summary>
    /// Tries the exact invariant pattern "d/M/yyyy" first, so "3/7/2020" is 3 July, then falls back
    /// to a general invariant parse. With Day = 5 the display starts at 8 July. On failure it only
    /// logs; _initialDateTime is left at DateTime.MinValue, and PrepareTween later adds days to
    /// that.
    /// </summary>
    private void InitializeDate()
    {
        var dayTracker = GlobalProperties.Instance["Day"].Get<int>();
        var dateProperty = GlobalProperties.Instance["DateTime"].Get<string>();

        var hasCorrectFormatAndTime = DateTime.TryParseExact(dateProperty, "d/M/yyyy",
 DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out _initialDateTime) ||
                                  DateTime.TryParse(dateProperty, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out _initialDateTime);

        if (hasCorrectFormatAndTime)
        {
            _tweenDate = _oldDateTime = _initialDateTime.AddDays(dayTracker);
            UpdateAllDateValues(_oldDateTime);
        }
        else
        {
            Log.Error("Tween", "Issue with parsing datetime");
        }

    }



    private void UpdateAllDateValues(DateTime date)
    {
        CheckArabicLanguage();
        UpdateDayDateValues(date);
        UpdateMonthDateValues(date);
    }

    /// <summary>
    /// Sets the right-to-left flag both ways so that switching away from Arabic clears it. Only the
    /// named day and month labels change; the numeric day labels never do.
    /// </summary>
    private void CheckArabicLanguage()
    {
        if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
        {
            CurrentNamedDay.isRightToLeftText = true;
            NextNamedDay.isRightToLeftText = true;
            CurrentMonth.isRightToLeftText = true;
            NextMonth.isRightToLeftText = true;
        }
        else
        {
            CurrentNamedDay.isRightToLeftText = false;
            NextNamedDay.isRightToLeftText = false;
            CurrentMonth.isRightToLeftText = false;
            NextMonth.isRightToLeftText = false;
        }
    }

    /// <summary>
    /// Neighbouring days come from AddDays, so month ends roll over. For 31 January the labels read
    /// 30, 31, 1 and 2.
    /// </summary>
    private void UpdateDayDateValues(DateTime date)
    {
        var previousDay = date.AddDays(-1);
        PreviousDay.text = previousDay.Day.ToString();

        CurrentDay.text = date.Day.ToString();
        // The weekday name is formatted with the invariant culture, so it yields a stable English
        // name such as "Monday" for building the localisation key.
        CurrentNamedDay.text = GetTranslatedTime(date.ToString("dddd", CultureInfo.InvariantCulture), TimeType.Day);
        var nextDayDate = date.AddDays(1);
        NextDay.text = nextDayDate.Day.ToString();
        NextNamedDay.text = GetTranslatedTime(nextDayDate.ToString("dddd", CultureInfo.InvariantCulture), TimeType.Day);

        var nextAgainDate = date.AddDays(2);
        NextAgainDay.text = nextAgainDate.Day.ToString();
    }

    private string GetTranslatedTime(string capitalisedTimeDay, TimeType type)
    {
        // Builds keys such as "Time_Day_Monday" or "Time_Month_July". If the key is missing, the
        // error is logged and the untranslated English name is shown.
        var key = string.Format(type == TimeType.Day ? "Time_Day_{0}" : "Time_Month_{0}", capitalisedTimeDay);

        if (LocalisationService.HasKey(key, false))
        {
            return LocalisationService.GetText(key);
        }
        else
        {
            Log.Error($"Localisation key does not exist: {key}");
            return capitalisedTimeDay;
        }
    }

    private void UpdateMonthDateValues(DateTime date)
    {
        var currentMonthText = date.ToString("MMMM", CultureInfo.InvariantCulture);
        var nextMonthText = date.AddMonths(1).ToString("MMMM", CultureInfo.InvariantCulture);

        CurrentMonth.text = GetTranslatedTime(currentMonthText, TimeType.Month);
        NextMonth.text = GetTranslatedTime(nextMonthText, TimeType.Month);
    }

    protected override void StoreTweenObjectValues()
    {
        _dayContainterPos = DayContainer.position;
        _namedDayContainerPos = NamedDayContainer.position;
        // fontSizeMax is captured because the day tweens animate fontSizeMax rather than fontSize.
        _currentDayFontSize = CurrentDay.fontSizeMax;
        _nextDayFontSize = NextDay.fontSizeMax;
        _monthContainerPos = MonthContainer.position;
    }

    protected override void ResetTweenObjectValues()
    {
        DayContainer.position = _dayContainterPos;
        NamedDayContainer.position = _namedDayContainerPos;
        CurrentDay.fontSizeMax = _currentDayFontSize;
        NextDay.fontSizeMax = _nextDayFontSize;
        MonthContainer.position = _monthContainerPos;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
        // Both dates are offsets from the same base date. With base 1 January, previous day 2 and
        // current day 5, the old date is 3 January and the new date is 6 January.
        var previousDay = Singleton<GameTimeService>.Instance.GetPreviousDay();
        var newDay = Singleton<GameTimeService>.Instance.Day;
        _oldDateTime = _initialDateTime.AddDays(previousDay);
        _newDateTime = _initialDateTime.AddDays(newDay);
        UpdateAllDateValues(_oldDateTime);
        base.PrepareTween();
    }

    private void CreateMonthSequence()
    {
        // Counts the month boundaries crossed. From December 2020 to February 2021 this is 12 + (2
        // − 12) = 2 loops.
        var monthsFromYears = (_newDateTime.Year - _oldDateTime.Year) * 12;
        var monthsToLoop = (_newDateTime.Month - _oldDateTime.Month) + monthsFromYears;

        // Each loop moves the container to its target over 2 seconds. With DOTween's default
        // Restart loops, it jumps back at the start of every loop, and after each loop the month
        // labels are redrawn from _tweenDate.
        var monthHolder = MonthContainer.DOMove(MonthContainerTarget.position, 2).SetEase(Ease.Linear).SetLoops(monthsToLoop)
            .OnStepComplete(() => { UpdateMonthDateValues(_tweenDate); });

        _monthDateSequence = DOTween.Sequence();
        _monthDateSequence.Append(monthHolder).SetEase(easing);
        // Scaling time by loops/2 makes the run last about 4 seconds whatever the count. For
        // example, 8 loops of 2 seconds at 4× speed still take 4 seconds.
        _monthDateSequence.timeScale = monthsToLoop / 2f;
    }

    private void CreateDaySequence()
    {
        // Truncates to whole days, so 3 to 6 January gives 3 loops.
        var daysToLoop = (int)(_newDateTime - _oldDateTime).TotalDays;

        var days = DayContainer.DOMove(DayContainerTarget.position, 2).SetEase(Ease.Linear).SetLoops(daysToLoop);
        var namedDay = NamedDayContainer.DOMove(NamedDayContainerTarget.position, 2).SetEase(Ease.Linear).SetLoops(daysToLoop);
        // Each loop shrinks the current day's maximum font size to 27 and grows the next day's to
        // 60. Only this tween's step callback advances the date, so the date moves forward exactly
        // once per loop.
        var currentDayFontResize = DOTween.To(() => CurrentDay.fontSizeMax, x => CurrentDay.fontSizeMax = x, 27, 2)
            .SetLoops(daysToLoop).OnStepComplete(IncrementDayValues);
        var nextDayFontResize = DOTween.To(() => NextDay.fontSizeMax, x => NextDay.fontSizeMax = x, 60, 2).SetLoops(daysToLoop);

        _dayDateSequence = DOTween.Sequence();
        // All four tweens are joined so they run in parallel, and the easing is applied to the
        // whole sequence. As with the months, timeScale keeps the run near 4 seconds.
        _dayDateSequence.Append(days).Join(namedDay).Join(currentDayFontResize).Join(nextDayFontResize).SetEase(easing);
        _dayDateSequence.timeScale = daysToLoop / 2f;
    }



    /// <summary>
    /// The month sequence is built before the day sequence. Only the day sequence's OnKill finishes
    /// the tween, and DOTween's default auto-kill on completion is what triggers it.
    /// </summary>
    public override void RunTween(Action finishedTweenCallback)
    {
        HasStarted = true;
        _tweenDate = _oldDateTime;
        CreateMonthSequence();
        CreateDaySequence();
        _dayDateSequence.OnKill(() =>
        {
            if (_monthDateSequence != null && _monthDateSequence.IsPlaying())
            {
                _monthDateSequence.Kill();
            }

            // Restores the captured positions and font sizes first, then writes the new date's
            // labels, so the strip ends on its resting layout showing the target day.
            ResetTweenObjectValues();
            UpdateAllDateValues(_newDateTime);
            finishedTweenCallback();
        });
    }

    private void IncrementDayValues()
    {
        _tweenDate = _tweenDate.AddDays(1);
        UpdateDayDateValues(_tweenDate);
    }
}
