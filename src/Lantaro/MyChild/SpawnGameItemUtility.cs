/*
 * Static helpers that put game items into SpawnablePlacement slots of scene containers and remove
 * them again. TrySpawnItem is the entry point: a name registered as an INavigation goes to
 * SpawnItemAtNavigation, which expands grouped navigations and picks a random matching slot, while
 * any other name is treated as one specific placement. When the target is not available in the
 * scene, the request is recorded in SpawnService instead, and the despawn methods clear both the
 * live slots and the matching SpawnService records.
 */
using Lantaro.MyChild.Model;
using UnityEngine.Assertions;

namespace Lantaro.MyChild
{
    using System.Collections.Generic;
    using UnityEngine;
    using PRIBEVAN.Diagnostics;
    using PRIBEVAN;
    using PRIBEVAN.GameTime;
    using Lantaro.MyChild;
    using Lantaro.MyChild.Model;

    public class SpawnGameItemUtility
    {
        //-------------------------------------------------------------------------------------------------
        //---------------------------------- SPAWN ----------------------------------
        private static void SpawnItemAtSpawnablePlacement(string spawnablePlacementName, GameItem gameItem)
        {
            // A name SpawnService does not know falls back to a random slot anywhere that accepts
            // the item type; a known name not found in the scene is stored in SpawnService and
            // nothing spawns now.
            if (SpawnService.Instance.KnowsSpawnLocation(spawnablePlacementName) == false)
                SpawnItemAtRandomValidPlacement(gameItem);
            else
            {
                SpawnablePlacement spawnablePlacement = Game.Find<SpawnablePlacement>(spawnablePlacementName);
                if (spawnablePlacement == null)
                {
                    SpawnService.Instance.StoreSpawnablePlacementItem(spawnablePlacementName, gameItem.Name);
                    return;
                }

                // An occupied placement is left as it is, so the request is dropped without
                // storing it or falling back.
                if (!spawnablePlacement.HasSpawnedItem())
                {
                    SpawnItem(spawnablePlacement, gameItem);
                }
                
            }
        }

        private static void SpawnItemAtRandomValidPlacement(GameItem gameItem)
        {
            // No location filter is passed, so every active container is searched for slots of the
            // item's type.
            SpawnItemFromListOfPossibleSpawnablePlacements(
                GetValidSpawnablePlacementOptions(itemType: gameItem.ItemType, gameItem: gameItem), gameItem);
        }

        private static bool SpawnItemFromListOfPossibleSpawnablePlacements(List<SpawnablePlacement> spawnablePlacements,
            GameItem gameItem)
        {
            // Returns false with a warning for an empty list; otherwise one slot is picked at
            // random, so repeated calls may land in different slots.
            if (spawnablePlacements.Count == 0)
            {
                Log.Warn(Logs.Spawn, string.Format("Found no valid locations for GameItem {0} of type {1}", gameItem.Name, gameItem.ItemType));
                return false;
            }
            else
                SpawnItem(spawnablePlacements.Random(), gameItem);

            return true;
        }

        public static bool SpawnItemAtNavigation(string navigationName, GameItem gameItem, bool storeIfNotFound = true)
        {
            // Only a plain Navigation can be reported as not loaded; a GroupedNavigation becomes
            // null through the as cast and skips this check.
            var nav = GameRules.Get<INavigation>(navigationName) as Navigation;
            if (nav != null && !nav.IsLoaded())
            {
                // With storeIfNotFound false, an unloaded navigation just returns false and
                // nothing is recorded.
                if (storeIfNotFound == true)
                    SpawnService.Instance.StoreNavigationItem(navigationName, gameItem.Name);

                return false;
            }
            
            var navigationNames = GetNavigationNamesFromINavigation(navigationName);

            // With several candidate locations, the one the player is inside is dropped; for
            // example, a group of three rooms with the player in the second leaves the first and
            // third, while a single location is never filtered, so an item can spawn where the
            // player stands.
            if (navigationNames.Count > 1)
                FilterOutLocationIfPlayerIsPresent(ref navigationNames);

            bool result = SpawnItemFromListOfPossibleSpawnablePlacements(
                GetValidSpawnablePlacementOptions(navigationNames, gameItem.ItemType, gameItem), gameItem);

            // A failed spawn is stored under the original, possibly grouped, name rather than
            // under the filtered list.
            if (!result && storeIfNotFound)
                SpawnService.Instance.StoreGroupNavigationItem(navigationName, gameItem.Name);
            
            return result;
        }

        public static void TrySpawnItem(string gameItemName, string navigationOrSpawnablePlacementName)
        {
            var gameItem = GameRules.Get<GameItem>(gameItemName);
            
            // Names registered as INavigation go to navigation spawning; any other name is treated
            // as a placement name.
            if (GameRules.Contains<INavigation>(navigationOrSpawnablePlacementName) == false)
                SpawnItemAtSpawnablePlacement(navigationOrSpawnablePlacementName, gameItem);
            else
                SpawnItemAtNavigation(navigationOrSpawnablePlacementName, gameItem);
        }

        private static void SpawnItem(SpawnablePlacement spawnablePlacement, GameItem gameItem)
        {
            // The placement's navigation is published as LastSpawnableNavigation before the prefab
            // is spawned into it.
            AbstractGameProperties<GlobalProperties>.Set("LastSpawnableNavigation", spawnablePlacement.navigation);

            var prefabPath = GetPrefabPathFromItemType(gameItem.ItemType);
            spawnablePlacement.SpawnItemAndFixReferences(prefabPath, gameItem);
        }

        //-------------------------------------------------------------------------------------------------
        //---------------------------------- DESPAWN ----------------------------------
        public static void DespawnItemByGameItemName(string gameItemName)
        {
            // Despawns each active slot holding that item, then asks SpawnService to despawn by
            // the same name.
            foreach (SpawnablePlacement spawnablePlacement in GetAllSpawnablePlacements())
                if (spawnablePlacement.HasSpawnedGameItem(gameItemName))
                    spawnablePlacement.Despawn();

            SpawnService.Instance.DespawnItemByGameItemName(gameItemName);
        }

        public static void DespawnItemBySpawnablePlacementName(string spawnablePlacementName)
        {
            // Matches slots by their navigation field against the given name and clears every
            // active one that matches, then releases the reservation stored under that name.
            foreach (SpawnablePlacement spawnablePlacement in GetAllSpawnablePlacements())
                if (spawnablePlacement.navigation == spawnablePlacementName)
                    spawnablePlacement.Despawn();
            
            SpawnService.Instance.ClearReservedSpawnPlacement(spawnablePlacementName);
        }

        public static void DespawnItemByNavigation(string destination)
        {
            // Clears all slots in the destination's locations, expanded for grouped navigations,
            // whatever their item type, since no type is passed.
            foreach (SpawnablePlacement spawnablePlacement in GetValidSpawnablePlacementOptions(
                         GetNavigationNamesFromINavigation(destination)))
                spawnablePlacement.Despawn();

            SpawnService.Instance.DespawnItemByNavigation(destination);
        }

        //-------------------------------------------------------------------------------------------------
        public static string GetPrefabPathFromItemType(ItemType itemType)
        {
            string prefabPath = null;

            // Findable drawings, pick-up items and crafting items each have their own container
            // prefab; any other type, Unspecified included, uses the display item container.
            switch (itemType)
            {
                case ItemType.FindableDrawing:
                    prefabPath = "Prefabs/SpawnableItems/FindableDrawingContainer";
                    break;
                case ItemType.PickUpItem:
                    prefabPath = "Prefabs/SpawnableItems/PickUpContainer";
                    break;
                case ItemType.Crafting:
                    prefabPath = "Prefabs/SpawnableItems/CraftingActivityContainer";
                    break;
                default:
                    prefabPath = "Prefabs/SpawnableItems/DisplayItemContainer";
                    break;
            }

            return prefabPath;
        }

        public static List<SpawnablePlacement> GetAllSpawnablePlacements()
        {
            // No filter and no item type, so this returns every slot of every active container.
            return GetValidSpawnablePlacementOptions();
        }

        /// <param name="filteredLocations">If null no any filtration is preformed</param>
        public static List<SpawnablePlacement> GetValidSpawnablePlacementOptions(List<string> filteredLocations = null,
            ItemType itemType = ItemType.Unspecified, GameItem gameItem = null)
        {
            // Containers are gathered from the whole scene and then narrowed in three steps:
            // location filter, then active state, then item type.
            var spawnItemContainers = Game.FindAll<global::SpawnItemContainer>();
            
            List<SpawnablePlacement> result = new List<SpawnablePlacement>();

            foreach (var spawnItemContainer in spawnItemContainers)
            {
                // A null or empty filter keeps every location; otherwise the container's
                // Navigation must be in the list.
                if (!filteredLocations.IsNullOrEmpty() && !filteredLocations.Contains(spawnItemContainer.Navigation))
                    continue;
                
                // Inactive containers, including those under an inactive parent, are skipped.
                if (!spawnItemContainer.gameObject.activeInHierarchy)
                    continue;
                
                // Unspecified takes all children; any other type asks the container for children
                // matching the type and the given game item, which may be null.
                if (itemType != ItemType.Unspecified)
                    result.AddRange(spawnItemContainer.GetChildrenWithItemType(itemType, gameItem));
                else
                    result.AddRange(spawnItemContainer.GetAllChildren());
            }

            return result;
        }

        public static List<string> GetNavigationNamesFromINavigation(string destination)
        {
            var result = new List<string>();

            var navigation = GameRules.Get<INavigation>(destination);

            // A Navigation yields its own name and a GroupedNavigation its member names; anything
            // else logs an error and yields an empty list.
            if (navigation is Navigation)
                result.Add(navigation.Name);
            else if(navigation is GroupedNavigation)
                result.AddRange((navigation as GroupedNavigation).NavigationNames);
            else
                Log.Error($"INavigation {navigation.Name} is neither Navigation or GroupedNavigation");
            return result;
        }

        /// <param name="wantedLocations">removes the location of the player if other locations match. Else do nothing</param>
        private static void FilterOutLocationIfPlayerIsPresent(ref List<string> wantedLocations)
        {
            // we want to filter out the location a player is at (If there are other matching locations)

            int locationOfPlayerIndex = wantedLocations.FindIndex(t => Restrictions.Navigation.IsInsideNavigation(t));
            // Only the first location the player is inside is removed; the caller invokes this
            // only with more than one name, so at least one remains.
            if (locationOfPlayerIndex == -1)
                return;

            wantedLocations.RemoveAt(locationOfPlayerIndex);
        }

        // -------- validation --------
        public static bool Validate_SpawnItem(string[] args, out string errorMessage)
        {
            // args[0] must name a GameItem; a second argument is optional.
            errorMessage = "";
            
            if (!GameRules.Contains<GameItem>(args[0]))
            {
                errorMessage = "Unable to parse param " + args[0] + " to GameItem";
                return false;
            }
            
            if (args.Length <= 1)
                return true;

            // A second argument that is not a registered INavigation is accepted, matching
            // TrySpawnItem treating such a name as a placement name.
            if (!GameRules.Contains<INavigation>(args[1]))
                return true;

            var iNavigation = GameRules.Get<INavigation>(args[1]);
            // A registered INavigation must be a Navigation or GroupedNavigation, the two kinds
            // GetNavigationNamesFromINavigation can expand.
            if (iNavigation is Navigation || iNavigation is GroupedNavigation)
                return true;
            
            errorMessage = "INavigation " + iNavigation.Name + " is neither Navigation or GroupedNavigation";
            return false;
        }
    }
}
