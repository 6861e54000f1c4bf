using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Inclusive first and last day of a span of game days.
    /// </summary>
    public class DayRange
    {
        public int StartDay;
        public int EndDay;

        public void UpdateDayRange(int startDay, int endDay)
        {
            StartDay = startDay;
            EndDay = endDay;
        }
    }

    public class GameSeasonService : Service<GameSeasonService>
    {
         /// <summary>
         /// Only GameTimeChanged reads this and nothing here assigns it, so once initialised the
         /// day check compares against 0.
         /// </summary>
         private int _previousDay = 0;
        private List<GameSeason> _gameSeasons;
        private bool _initialized;

        private DayRange _currentDayRange = new DayRange();
        private GameSeason _currentSeason;
        public override void PreGameReset()
        {
            base.PreGameReset();
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);
        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            _initialized = false;
            _gameSeasons = null;
            _currentSeason = null;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // If services have already pulsed, OnGameLoaded has passed, so the setup runs here
            // instead.
            if (Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();    // Call OnGameLoaded method as it is too late for subscribing to the event
            }

        }

        private void OnGameLoadedInternal()
        {
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);

            _gameSeasons = GameRules<MyChildRules>.Get<GameSeason>();

            // Called before _initialized is set so the first season's macros always run.
            GameTimeChanged();

            _initialized = true;
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            OnGameLoadedInternal();
        }

        /// <summary>
        /// OnGameTimeChanged listener.
        /// Once there is more than are season to handle etc, some tweaking will need to be done here to check
        /// correct variable types and delta time etc.
        /// </summary>
        private void GameTimeChanged()
        {
            // this listener will fire a lot
            if (_initialized)
            {
                // check to see if the day has changed, otherwise exit early
                if (Singleton<GameTimeService>.Instance.Day == _previousDay)
                    return;
            }

            var season = GetCurrentSeason();
            
            // check that a season exists before continuing, and also check if the
            // requested season is the same has the currently used season, this will cover if different rules exists...
            if (season == null || _currentSeason == season)
            {
                return;
            }

            _currentSeason = season;
            Singleton<ActivityService>.Instance.FoundAndRunMacros(_currentSeason.Macros);
        }

        /// <summary>
        /// Seasons are assumed ordered by StartDay; the last one that has started wins. Before any
        /// season starts, the first is returned.
        /// </summary>
        public GameSeason GetCurrentSeason()
        {

            if (_gameSeasons.IsNullOrEmpty())
                return null;

            int currentDay = Singleton<GameTimeService>.Instance.Day;

            int index = 0;
            for (var i = 0; i < _gameSeasons.Count; i++)
            {
                if (_gameSeasons[i].StartDay <= currentDay)
                {
                    index = i;
                }
            }

            // Returning the last valid day
            return _gameSeasons[index];
        }


    }
}
