/*
 * Tracks how much hope has been lost, as the sum of every crisis condition's value, and on each
 * game time change enters or exits each hope threshold against that sum. It also keeps a shrinking
 * list of potential crises. Whenever a new day or period of the day begins, the ones whose
 * conditions fail are exited and dropped. On a new day the survivors are then entered and the list
 * is reset to all conditions. OnGameLoaded fills the lists that the time listener relies on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using Lantaro.MyChild;

namespace Lantaro.MyChild
{
	public class HopeService : Service<HopeService>
	{
		private bool _initialized;
		private TimeOfDayPeriod _previousMajor;
		public int HopeLost { get; private set; }
		public List<HopeTreshold> HopeTresholds { get; private set; }
		public List<CrisisCondition> CrisisConditions { get; private set; }
		public List<CrisisCondition> PotentialCrisisConditions { get; private set; }
		public bool IsInitialized => _initialized;
		public override void PreGameReset()
		{
			base.PreGameReset();
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);
		}

		public override void PostGameReset()
		{
			base.PostGameReset();
			_initialized = false;
			HopeTresholds = null;
			CrisisConditions = null;
			PotentialCrisisConditions = null;
			// A value of -1 means no day has been seen yet, so the next time change only prunes
			// the list and records the day.
			_previousDay = -1;
			_previousMajor = TimeOfDayPeriod.Undefined;
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);
            HopeTresholds = GameRules<MyChildRules>.Get<HopeTreshold>();
			CrisisConditions = GameRules<MyChildRules>.Get<CrisisCondition>();
			PotentialCrisisConditions = new List<CrisisCondition>(CrisisConditions);
			_initialized = true;
		}

		private void GameTimeChanged()
		{
			// The first change skips the hope calculation and leaves _previousMajor Undefined, so
			// the next change on the same day counts as a new period.
			if (_previousDay == -1)
			{
				CheckAndUpdatePotentialCrisisConditions();
				_previousDay = Singleton<GameTimeService>.Instance.Day;
				return;
			}
			if (_previousDay > Singleton<GameTimeService>.Instance.Day)
			{
				Log.Error(nameof(HopeService), $"Previous day ({_previousDay}) is less than current day ({Singleton<GameTimeService>.Instance.Day}). That shouldn't happen. Bailing out");
				return;
			}
			// While LoseGameDisabled is set, nothing is updated, including the stored day and
			// period.
			if (AbstractGameProperties<GlobalProperties>.Get("LoseGameDisabled", false))
			{
				return;
			}
			if (_previousDay != Singleton<GameTimeService>.Instance.Day)
			{
				// The coroutine is started but not awaited, so CalculateHope and the stored day
				// and period below run before it resumes.
				StartCoroutine(HandleNewDay());
			}
			else if(_previousMajor != Singleton<GameTimeService>.Instance.PeriodOfDay)
			{
				HandleNewMajorPeriod();
			}
			CalculateHope();
			_previousDay = Singleton<GameTimeService>.Instance.Day;
			_previousMajor = Singleton<GameTimeService>.Instance.PeriodOfDay;
		}

		private IEnumerator HandleNewDay()
		{
			yield return WaitForSeconds(0.1f);
			CheckAndUpdatePotentialCrisisConditions();
			// Only conditions that passed every check since the last day are entered, and the list
			// then starts over from all conditions.
			foreach(var condition in PotentialCrisisConditions)
			{
				condition.Enter();
			}
			PotentialCrisisConditions = new List<CrisisCondition>(CrisisConditions);
			HandleNewMajorPeriod();
		}

		private void CheckAndUpdatePotentialCrisisConditions()
		{
			for (var i = 0; i < PotentialCrisisConditions.Count; i++)
			{
				var condition = PotentialCrisisConditions[i];
				if (!condition.ConditionsPass())
				{
					condition.Exit();
					PotentialCrisisConditions.RemoveAt(i);
					// Stepping back keeps the next element from being skipped: removing index 1 of
					// [A,B,C] moves C to index 1, which is then checked.
					i--;
				}
			}
		}

		private void HandleNewMajorPeriod()
		{
			CheckAndUpdatePotentialCrisisConditions();
		}

		private int _previousDay = -1;

		[ContextMenu(nameof(CalculateHope))]
		private void CalculateHope()
		{
			// The sum covers all crisis conditions, not only the potential ones. Values 2, 0 and 3
			// give 5, which enters every threshold at 5 or below and exits the rest.
			HopeLost = CrisisConditions.Sum(t => t.GetValue());
			foreach (var treshold in HopeTresholds)
			{
				if (HopeLost >= treshold.HopeLostThresholdValue)
				{
					treshold.Enter();
				}
				else
				{
					treshold.Exit();
				}
			}
		}

		public string GetHopeLostDetailedInfo()
		{
			// Lists the conditions with a positive value as Name(value) joined by " - ", for
			// example "A(2) - C(3)", and gives an empty string when there are none.
			return CrisisConditions.Where(c => c.GetValue() > 0).Aggregate("", (s, c) => s + c.Name + "(" + c.GetValue() + ") - ").TrimEnd(' ', '-');
		}
	}
}
