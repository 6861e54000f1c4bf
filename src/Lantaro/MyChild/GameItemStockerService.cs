/*
 * Adds items to inventories and removes them on scheduled days, as set by the GameItemStocker
 * rules. On each game time change that lands on a new day, it walks every stocker's start/end day
 * pairs. Items whose start day falls in the span passed since the last check are stocked, and
 * those whose end day does are unstocked. The last processed day is kept in the
 * PreviousStockingDate global property, so a loaded game resumes from there and does not replay
 * earlier days. OnGameLoaded fills the stocker list that GameTimeChanged iterates, so it has to
 * run first.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class GameItemStockerService : Service<GameItemStockerService>
    {
        public override void PreGameReset()
        {
            base.PreGameReset();
            // Unhooks the listener so time changes during a reset don't reach a service whose
            // stocker list is about to be cleared.
            Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);
        }

        public override void PostGameReset()
        {
            base.PostGameReset();

            // The list is cleared so the next load rebuilds it from fresh rules, and the false
            // flag makes the next pass run even on an unchanged day.
            _gameItemStockers = null;
            _initialized = false;
            _previousDay = 0;
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);
            _gameItemStockers = GameRules<MyChildRules>.Get<GameItemStocker>();

            if (AbstractGameProperties<GlobalProperties>.Contains("PreviousStockingDate"))
            {
                _previousDay = AbstractGameProperties<GlobalProperties>.Get("PreviousStockingDate", 0);
            }

            // One pass runs right after loading, while _initialized is still false, which catches
            // up on any start or end days between the saved day and the current one.
            GameTimeChanged();
            _initialized = true;
        }

        private int _previousDay;

        private List<GameItemStocker> _gameItemStockers;

        private bool _initialized;

        private void StockItems(GameItemStocker itemStocker, int startDate)
        {
            // The quantity is looked up by start day, so StartAndQuantity needs an entry for every
            // start day used in StartAndEndDates.
            var amountOfItems = itemStocker.StartAndQuantity[startDate];
			
            // The name must be a valid GameInventory, since the inventory lookup below uses that
            // same name.
            if (!GameRules<MyChildRules>.Contains<GameInventory>(itemStocker.InventoryName))
            {
                Log.Error($"{itemStocker.InventoryName} is not a valid Inventory name. Closest match is {RuleUtil.FindClosestMatch(itemStocker.InventoryName, GameRules<MyChildRules>.Instance.GetKeys<GameInventory>())}");
                return;
            }

            var inventory = GameRules<MyChildRules>.Get<GameInventory>(itemStocker.InventoryName);
            // Every valid item gets the same quantity. An unknown name is logged with a
            // closest-match hint and skipped without stopping the others.
            foreach (var itemName in itemStocker.ItemNames)
            {
                if (!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    Log.Error($"{itemName} is not a valid GameItem name. Closest match is {RuleUtil.FindClosestMatch(itemName, GameRules<MyChildRules>.Instance.GetKeys<GameItem>())}");
                }
                else
                {
                    inventory.AddItem(itemName, amountOfItems, false);
                }
            }
        }

        private void UnstockItems(GameItemStocker itemStocker, int endDate)
        {
            // An unknown inventory is logged by Get and skipped.
            var inventory = GameRules<MyChildRules>.Get<GameInventory>(itemStocker.InventoryName);
            if (inventory == null)
            {
                return;
            }
            foreach (var itemName in itemStocker.ItemNames)
            {
                // Unlike StockItems, this does not check item names before removing them.
                inventory.RemoveItem(itemName, false);
            }
        }

        private void GameTimeChanged()
        {
            // Once initialized, repeated time changes within the same day do nothing.
            if (_initialized && Singleton<GameTimeService>.Instance.Day == _previousDay)
            {
                return;
            }

            // Time going backwards stops the pass and leaves both the stored day and the property
            // untouched.
            if (_previousDay > Singleton<GameTimeService>.Instance.Day)
            {
                Log.Error(nameof(GameItemStocker), $"Previous day ({_previousDay}) is less than current day ({Singleton<GameTimeService>.Instance.Day}). That shouldn't happen. Bailing out");
                return;
            }

            foreach (var itemStocker in _gameItemStockers)
            {
                foreach (var datePair in itemStocker.StartAndEndDates)
                {
                    var start = datePair.Key;
                    var end = datePair.Value;

                    // A window that opens and closes inside the skipped span is ignored. A jump
                    // from day 2 to day 10 over a 4–7 window adds and removes nothing.
                    if (start > _previousDay && end <= Singleton<GameTimeService>.Instance.Day)
                    {
                        continue;
                    }

                    // With a previous day of 5 and a current day of 6, a 6–9 window stocks, and a
                    // 1–6 window unstocks through the else branch.
                    if (start > _previousDay && start <= Singleton<GameTimeService>.Instance.Day)
                    {
                        StockItems(itemStocker, start);
                    }
                    else if (end > _previousDay && end <= Singleton<GameTimeService>.Instance.Day)
                    {
                        UnstockItems(itemStocker, end);
                    }
                }
            }

            // Saving the day lets a reload start from here instead of reapplying earlier windows.
            _previousDay = Singleton<GameTimeService>.Instance.Day;
            AbstractGameProperties<GlobalProperties>.Set("PreviousStockingDate", _previousDay);
        }
    }
}
