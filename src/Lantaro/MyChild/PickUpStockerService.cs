/*
 * Keeps forest pick-up items stocked by running spawn macros as game time advances. On load it
 * subscribes to game-time changes, caches the stocker rules, selects the one for the current
 * season and runs one update. PreGameReset unsubscribes, and PostGameReset clears the initialized
 * flag so the next load restocks from scratch. Each time change first updates pick-ups: a full
 * despawn and restock on the first run or after a season change, otherwise one random item once
 * the stocker's refresh interval has passed. It then runs fixed flower-bouquet macros on specific
 * days.
 */
using DialogueModel.TextFiles;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class PickUpStockerService : Service<PickUpStockerService>
    {
        private string _currentSeason = "";

        /// <summary>
        /// Game day of the last pick-up update; it is compared against StockRefresh to throttle
        /// spawns.
        /// </summary>
        private int _previousUpdateDay;
        private int _previousFlowerUpdateDay;

        private bool _flowersInitialized = false;

        #region Cache
        private PickUpStocker _currentStocker = null;
        private PickUpStocker _flowerStocker = null;
        private List<PickUpStocker> _stockers;

        private bool _initialized = false;
        #endregion

        #region Interface

        public override void PreGameReset()
        {
            base.PreGameReset();
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);

        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            _initialized = false;
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);
            _stockers = GameRules<MyChildRules>.Get<PickUpStocker>();


            _currentSeason = GetCurrentSeason();
            GetCurrentStockerForSeason();

            // _initialized is still false here, so this first call takes the full restock path.
            GameTimeChanged();
            _initialized = true;
        }

        private void HandlePickUpTimeChanged()
        {
            // Throttles only after initialization and with a stocker. With StockRefresh 2 and a
            // last update on day 10, days 11 and 12 return early, and day 13 (13 - 10 = 3 > 2)
            // goes on to spawn.
            if (_initialized && _currentStocker != null && Singleton<GameTimeService>.Instance.Day - _previousUpdateDay <= _currentStocker.StockRefresh)
            {
                return;
            }


            if (IsNotInitializedOrIsNewSeason())
            {
                CleanAndSpawnItems();
            }
            else
            {
                SpawnSingleItemForDayIfPossible();
            }

            // The day is recorded even when the spawn step found nothing to stock.
            _previousUpdateDay = Singleton<GameTimeService>.Instance.Day;
        }

        private void HandleFlowersTimeChanged()
        {
            int currentDay = Singleton<GameTimeService>.Instance.Day;
            // Skips a repeat on the same day and anything before day 297. Day 297 itself passes
            // the check but matches no case, so only its day is recorded.
            if (currentDay == _previousFlowerUpdateDay || currentDay < 297)
            {
                return;
            }

            switch (currentDay)
            {
                case 298:
                    Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn FlowerBouquet1 Forest");
                    break;
                case 312:
                    Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn FlowerBouquet2 Forest");
                    break;
                case 319:
                    Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn FlowerBouquet3 Forest");
                    break;
            }

            _previousFlowerUpdateDay = Singleton<GameTimeService>.Instance.Day;
        }

        private void GameTimeChanged()
        {
            HandlePickUpTimeChanged();
            HandleFlowersTimeChanged();
        }

        /// <summary>
        /// True on the first update after load or reset, or when the Season property no longer
        /// matches the cached season string.
        /// </summary>
        private bool IsNotInitializedOrIsNewSeason()
        {
            return !_initialized || _currentSeason != GetCurrentSeason();
        }


        /// <summary>
        /// Despawns everything in the forest first, then refreshes the season and stocker, then
        /// spawns InitialStockCount random items.
        /// </summary>
        private void CleanAndSpawnItems()
        {
            CleanUpContainers();

            _currentSeason = GetCurrentSeason();
            GetCurrentStockerForSeason();

            if (HasNoStockerOrNothingToStock())
            {
                return;
            }

            for (int i = 0; i < _currentStocker.InitialStockCount; i++)
            {
                var pickUpItem = GetRandomPickUpItem();
                // The macro text is "Spawn", the item name and its location, separated by spaces.
                Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn " + pickUpItem.Name + " " + pickUpItem.Location);
            }
        }

        private void SpawnSingleItemForDayIfPossible()
        {
            if (HasNoStockerOrNothingToStock())
            {
                return;
            }

            var pickUpItem = GetRandomPickUpItem();
            Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn " + pickUpItem.Name + " " + pickUpItem.Location);
        }

        private bool HasNoStockerOrNothingToStock()
        {
            if (_currentStocker == null)
            {
                return true;
            }

            if (_currentStocker.ItemNames.Count <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the first stocker whose Season equals the cached season string, or null when none
        /// matches.
        /// </summary>
        private void GetCurrentStockerForSeason()
        {
            foreach (var stocker in _stockers)
            {
                if (stocker.Season != _currentSeason)
                {
                    continue;
                }

                _currentStocker = stocker;
                return;
            }
            _currentStocker = null;
        }

        private PickUpItem GetRandomPickUpItem()
        {
            // The "as" cast yields null when the named game item is not a PickUpItem.
            return GameRules<MyChildRules>.Get<GameItem>(_currentStocker.ItemNames.Random()) as PickUpItem;
        }

        private string GetCurrentSeason()
        {
            // Reads the global Season property, defaulting to Summer, and returns it as its enum
            // name.
            return AbstractGameProperties<GlobalProperties>.Get<Season>("Season", Season.Summer).ToString();
        }

        public void CleanUpContainers()
        {
            Singleton<ActivityService>.Instance.FoundAndRunMacro("Despawn Forest");
        }

        #endregion
    }
}
