/*
 * Keeps seasonal decorations in the player's inventory in step with the in-game day. After the
 * game loads it builds a table of decoration entries and subscribes to the "Day" property.
 * NotifyDecorationAdded stores, in a game property kept for each decoration, the day the item was
 * placed. Each day change reads that day back to decide whether to remove the held item, then
 * spawns the crafting item at its placement on the listed spawn days. The table is only built in
 * OnGameLoaded, so both other methods depend on it having run.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

public class DecorationService : Service<DecorationService>
{
    /// <summary>
    /// Removal is due once the current day minus the placed day reaches this value; the default of
    /// 1 removes a decoration on the day after it was placed.
    /// </summary>
    [SerializeField]
    private int _removeDecorationAfterDays = 1;
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        Game.Properties.Register("Day", OnDayChange);
        // Builds a new list on every load, replacing any earlier one.
        InitializeDecorationList();
    }

    private void InitializeDecorationList()
    {
        decorationSpawnInformationList = new List<DecorationSpawnInformation>();
        //Snowmen for forest
        var gameItemName = "SnowManForest"; //name of the game item you are looking for
        var craftingItemName = "SnowManCraftingItem"; //name of the spawnable crafting item you want to spawn
        var dayPlacedPropertyName = "SnowmanDayPlaced"; //name of a new game property we will use to track when this decoration was placed
        var spawnablePlacementName = "SpawnablePlacementSnowman"; //name of the spawnable placement you want to reference
        var spawnDays = new List<int>() { 146, 150, 158, 209, 213, 217 }; //days you want the item to spawn on
        // Each decoration needs its own day-placed property name so that placement days of
        // different decorations are tracked separately.
        var snowmanForestDecorationInfo = new DecorationSpawnInformation(gameItemName, craftingItemName, dayPlacedPropertyName, spawnablePlacementName, spawnDays); 
        //add decoration to the list of decorations
        
        decorationSpawnInformationList.Add(snowmanForestDecorationInfo);
    }

    /// <summary>
    /// Only the first entry whose game item name matches is updated; names not in the table are
    /// ignored.
    /// </summary>
    public void NotifyDecorationAdded(string itemName)
    {
        foreach(var decorationSpawner in decorationSpawnInformationList)
        {
            if(decorationSpawner.GameItemName == itemName)
            {
                Game.Properties.Set(decorationSpawner.DayPlacedPropertyName, Singleton<GameTimeService>.Instance.Day);
                return;
            }
        }
    }

    private void OnDayChange(GameProperty property)
    {
        var gameInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);

        foreach(var decorationSpawner in decorationSpawnInformationList)
        {
            if(gameInventory.HaveItem(decorationSpawner.GameItemName))
            {
                // A held item that is not a DecorationItem skips the whole entry, including the
                // spawn check below.
                var decorationItem = gameInventory.GetItem(decorationSpawner.GameItemName) as DecorationItem;
                if(decorationItem == null)
                    continue;

                // Defaults to 0 when nothing was recorded, so on day 146 with the default
                // threshold, 146 - 0 >= 1 marks any unrecorded held decoration for removal.
                var dayPlaced = Game.Properties.Get<int>(decorationSpawner.DayPlacedPropertyName, 0);
                // Example: placed on day 150 with threshold 1, day 151 gives 151 - 150 = 1 >= 1,
                // so it is removed.
                var isRemovalDue = Singleton<GameTimeService>.Instance.Day - dayPlaced >= _removeDecorationAfterDays;
                // On a spawn day the held copy is removed whatever its age, before the spawn step
                // in the same pass.
                if(isRemovalDue || decorationSpawner.SpawnDays.Contains(Singleton<GameTimeService>.Instance.Day))
                    gameInventory.RemoveItem(decorationItem, false);
            }

            // Runs whether or not the player held the item.
            if(decorationSpawner.SpawnDays.Contains(Singleton<GameTimeService>.Instance.Day))
                SpawnGameItemUtility.TrySpawnItem(decorationSpawner.CraftingItemName, decorationSpawner.SpawnablePlacementName);
        }
    }

    private List<DecorationSpawnInformation> decorationSpawnInformationList;

    /// <summary>
    /// Ties one decoration's inventory item, crafting item, day-placed property and placement
    /// together with the days it spawns.
    /// </summary>
    private struct DecorationSpawnInformation
    {
        public string GameItemName;
        public string CraftingItemName;
        public string DayPlacedPropertyName;
        public string SpawnablePlacementName;
        public List<int> SpawnDays;
        public DecorationSpawnInformation(string itemName, string craftingItemName, string propertyName, string placementName, List<int> spawnDays)
        {
            GameItemName = itemName;
            CraftingItemName = craftingItemName;
            DayPlacedPropertyName = propertyName;
            SpawnablePlacementName = placementName;
            SpawnDays = spawnDays;
        }
    }
}
