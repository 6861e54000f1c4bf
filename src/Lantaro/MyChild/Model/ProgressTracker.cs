/*
 * Measures how many in-game days have passed since a start day and time-of-day portion, and fires
 * OnComplete once that reaches Duration. It listens to the game time service, recomputing Elapsed
 * on each time change and unsubscribing after completion; GetProgress turns Elapsed into a
 * fraction from 0 to 1.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using PeriodOfDay = PRIBEVAN.GameTime.TimeOfDayPeriod;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// Used by multi-day traits (and other future buffs) to track their progress.
	/// </summary>
	public class ProgressTracker : IProgress
	{
		public float Duration { get; private set; }
		public float Elapsed { get; private set; }
		public Action OnComplete;
		public bool HasCompleted { get; private set; }

		int _startDay;
		float _startPortion;
		const int NumDayTimePortions = 5;

		public ProgressTracker(float duration, float elapsed, int startDay, float daystartedPeriod)
		{
			Duration = duration;
			Elapsed = elapsed;

			//Check if start day was ever set, if never, most likely trait was started
			//from dialogue from the same day, we use the current day in this case
			if (startDay == 0)
			{
				startDay = Singleton<GameTimeService>.Instance.Day;
			}
			
			_startDay = startDay;
			_startPortion = daystartedPeriod;

			// Computes Elapsed at once, so a tracker created already past its duration completes
			// here rather than on the next time change.
			OnTimeChanged();
			Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(OnTimeChanged);
		}

		public ProgressTracker(float duration, float elapsed, int startDay, float dayProgress, Action onComplete) : this(duration, elapsed, startDay, dayProgress)
		{
			if (onComplete!=null)
			{
				this.OnComplete += onComplete;
			}
		}

		void OnTimeChanged()
		{
			var days =  Singleton<GameTimeService>.Instance.Day - _startDay;
			var period = GetTimeOfDayPercentage(Singleton<GameTimeService>.Instance.PeriodOfDay) - _startPortion;
			// Whole days plus the difference of portions: started on day 3 at Noon (0.25), now day
			// 4 at Evening (0.75), gives 1 + 0.5 = 1.5 days.
			Elapsed = days + period;
			
			if (Elapsed >= Duration)
			{
				HasCompleted = true;
				Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(OnTimeChanged);
				OnComplete?.Invoke();
			}
		}

		public float GetProgress()
		{
			var value = Elapsed / Duration;
			return Mathf.Clamp(value, 0, 1);
		}

		public static float GetTimeOfDayPercentage(PeriodOfDay tod)
		{
			// Maps the five periods to quarters of a day: 0, 0.25, 0.5, 0.75 and 1.
			// EveningOvertime counts as Evening, and an unknown period logs once and counts as 0.
			if (tod == PeriodOfDay.Morning)
			{
				return 0f / (NumDayTimePortions - 1);
			}

			if (tod == PeriodOfDay.Noon)
			{
				return 1f / (NumDayTimePortions - 1);
			}

			if (tod == PeriodOfDay.Afternoon)
			{
				return 2f / (NumDayTimePortions - 1);
			}

			if (tod == PeriodOfDay.Evening || tod == PeriodOfDay.EveningOvertime)
			{
				return 3f / (NumDayTimePortions - 1);
			}

			if (tod == PeriodOfDay.Night)
			{
				return 4f / (NumDayTimePortions - 1);
			}

			Log.ErrorOnce("Progress", "Time of day period does not exist: " + tod);
			return 0f;

		}
	}
}
