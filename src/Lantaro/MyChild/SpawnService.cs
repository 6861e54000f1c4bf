/*
 * Holds spawn reservations for game items until they can be placed. Items are reserved by
 * navigation destination, by group navigation, or for a single spawnable placement. After each
 * scene change, and once on load, it tries to spawn the items reserved for the current place and
 * for every group navigation, and drops those that SpawnGameItemUtility reports as spawned.
 * Placement reservations are handed out one at a time through
 * GetReservedItemForSpawnablePlacement. The despawn methods delete reservations by item name or by
 * destination, and the known-location list only answers KnowsSpawnLocation.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class SpawnService : Service<SpawnService>
    {
        public SpawnService()
        {
            // The reservation maps are created once per service instance; the PreGameReset shown
            // here only removes the scene-change listener.
            _reservedNavigationItems = new Dictionary<string, List<string>>();
            _reservedGroupNavigationItems = new Dictionary<string, List<string>>();
            _reservedSpawnablePlacementItem = new Dictionary<string, string>();

            _knownSpawnLocations = new List<string>
            {
                //Home locations
                "DisplayLivingRoom",
                "BathroomBehindMirror",
                "BedBelowBed",
                "BedOnTeddy",
                "BedUnderBook",
                "ClosetLeftShelf",
                "PickUpSpawner_01",
                "PickUpSpawner_02",
                "PickUpSpawner_03",
                "KitchenInWindow",
                "CounterRightSide",
                "TableBelowFood",
                
                //Lantern sphere
                "SpawnablePlacementSnowCastle",
                "SpawnablePlacementSnowman",
               //Side quests
                "FlowerSpawnablePlacement1",
                "FlowerSpawnablePlacement2",
                "FlowerSpawnablePlacement3"
            };

        }
       

        #region Service Reference & GameItem key
        //Navigation destination key, gameItemNames
        private Dictionary<string, List<string>> _reservedNavigationItems;
        /// <summary>
        /// Group navigation name to reserved item names. Unlike per-navigation reservations, every
        /// group is tried after each scene change, whatever the current place.
        /// </summary>
        private Dictionary<string, List<string>> _reservedGroupNavigationItems;

        /*
         * Why multiple GameItems in one reserve per Navigation?
         * -> There may be multiple spawn locations for the same destination
         *  eg. Kitchen has several countertops and surfaces to pick up things.
         * What happens if a player wants an item that has several available spawn locations?
         * -> The points will be combined and the list will be populated at the start of the scene.
         **/
        private Dictionary<string, string> _reservedSpawnablePlacementItem;
        /// <summary>
        /// Fixed placement names that KnowsSpawnLocation checks by exact string equality.
        /// </summary>
        private List<string> _knownSpawnLocations;
        #endregion

        #region Interface
        public bool KnowsSpawnLocation(string spawnPlacementName)
        {
            return _knownSpawnLocations.Contains(spawnPlacementName);
        }

        public override void PreGameReset()
        {
            base.PreGameReset();

            // Matches the AddListener in OnGameLoaded so a reload does not subscribe twice.
            AbstractGameEventService<GameEventService>.RemoveListener("Utility/PostChangeScene", OnPostSceneChange);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            AbstractGameEventService<GameEventService>.AddListener("Utility/PostChangeScene", OnPostSceneChange);
            // Called directly so the scene already active at load is handled as well.
            OnPostSceneChange();
        }

        private void OnPostSceneChange()
        {
            string place = GetPlace();
            TryAndSpawnItemsForNavigation(place);
            TryAndSpawnItemsForGroupNavigation();
        }

        private void TryAndSpawnItemsForNavigation(string navigationName)
        {
            if (!_reservedNavigationItems.ContainsKey(navigationName))
            {
                return;
            }

            // Iterates backwards so RemoveAt(i) shifts only entries already visited. With [A, B,
            // C], removing B at i = 1 leaves A at index 0, which is visited next.
            for (int i = _reservedNavigationItems[navigationName].Count - 1; i >= 0; i--) //Reversed for loop
            {
                GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(_reservedNavigationItems[navigationName][i]);

                if (SpawnGameItemUtility.SpawnItemAtNavigation(navigationName, gameItem))
                {
                    _reservedNavigationItems[navigationName].RemoveAt(i);
                }
            }

            // Empty lists are removed, so a present key always means something is still pending.
            if (_reservedNavigationItems[navigationName].Count == 0)
            {
                _reservedNavigationItems.Remove(navigationName);
            }
        }

        private void TryAndSpawnItemsForGroupNavigation()
        {
            // Enumerates a copy, because keys may be removed from the dictionary inside the loop.
            foreach (var groupNavigationList in _reservedGroupNavigationItems.ToList())
            {
                for (int i = groupNavigationList.Value.Count - 1; i >= 0; i--)
                {
                    GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(groupNavigationList.Value[i]);

                    // The group name is passed as the navigation name to the same spawn utility.
                    if (SpawnGameItemUtility.SpawnItemAtNavigation(groupNavigationList.Key, gameItem))
                    {
                        _reservedGroupNavigationItems[groupNavigationList.Key].RemoveAt(i);
                    }
                }

                if (_reservedGroupNavigationItems[groupNavigationList.Key].Count == 0)
                {
                    _reservedGroupNavigationItems.Remove(groupNavigationList.Key);
                }
            }
        }
        /// <summary>
        /// Returns the reserved item once and removes it, so a second call returns null. It also
        /// returns null when nothing was reserved.
        /// </summary>
        public string GetReservedItemForSpawnablePlacement(string spawnablePlacementName)
        {
            if (!_reservedSpawnablePlacementItem.ContainsKey(spawnablePlacementName))
            {
                return null;
            }

            var gameItemName = _reservedSpawnablePlacementItem[spawnablePlacementName];
            _reservedSpawnablePlacementItem.Remove(spawnablePlacementName);
            return gameItemName;
        }

        public void StoreSpawnablePlacementItem(string spawnablePlacementName, string gameItemName)
        {
            // Keyed by placement name, so each placement holds a single item name.
            _reservedSpawnablePlacementItem.AddOrUpdate(spawnablePlacementName, gameItemName);
        }

        /// <summary>
        /// Appends without a duplicate check, so the same item can be reserved twice for one
        /// destination.
        /// </summary>
        public void StoreNavigationItem(string navigationName, string gameItemName)
        {
            if (_reservedNavigationItems.ContainsKey(navigationName))
            {
                _reservedNavigationItems[navigationName].Add(gameItemName);
            }
            else
            {
                _reservedNavigationItems.Add(navigationName, new List<string> { gameItemName });
            }
        }

        public void StoreGroupNavigationItem(string groupNavigationName, string gameItemName)
        {
            if (_reservedGroupNavigationItems.ContainsKey(groupNavigationName))
            {
                _reservedGroupNavigationItems[groupNavigationName].Add(gameItemName);
            }
            else
            {
                _reservedGroupNavigationItems.Add(groupNavigationName, new List<string> { gameItemName });
            }
        }

        private string GetPlace()
        {
            return Singleton<GameTimeService>.Instance.Place;
        }

        public void ClearReservedSpawnPlacement(string spawnablePlacementName)
        {
            _reservedSpawnablePlacementItem.Remove(spawnablePlacementName);
        }

        /// <summary>
        /// Removes every placement reserved for the item. For the list maps, a key holding a single
        /// entry is dropped. Otherwise List.Remove deletes only the first match, so [A, A] becomes
        /// [A].
        /// </summary>
        public void DespawnItemByGameItemName(string gameItemName)
        {
            foreach (var kvp in _reservedSpawnablePlacementItem.Where(kvp => kvp.Value == gameItemName).ToList())
            {
                _reservedSpawnablePlacementItem.Remove(kvp.Key);
            }
            
            foreach (var kvp in _reservedNavigationItems.Where(kvp => kvp.Value.Contains(gameItemName)).ToList())
            {
                if (_reservedNavigationItems[kvp.Key].Count == 1)
                {
                    _reservedNavigationItems.Remove(kvp.Key);
                }
                else
                {
                    _reservedNavigationItems[kvp.Key].Remove(gameItemName);
                }
            }

            foreach (var kvp in _reservedGroupNavigationItems.Where(kvp => kvp.Value.Contains(gameItemName)).ToList())
            {
                if (_reservedGroupNavigationItems[kvp.Key].Count == 1)
                {
                    _reservedGroupNavigationItems.Remove(kvp.Key);
                }
                else
                {
                    _reservedGroupNavigationItems[kvp.Key].Remove(gameItemName);
                }
            }
        }

        /// <summary>
        /// Clears both navigation maps for the destination; a missing key is ignored, and placement
        /// reservations stay untouched.
        /// </summary>
        public void DespawnItemByNavigation(string destination)
        {
            _reservedNavigationItems.Remove(destination);
            _reservedGroupNavigationItems.Remove(destination);
        }

        #endregion
    }
}
