/*
 * Models a foraged item that, when picked up, adds one of the item named in Creates to a named
 * inventory and records its own name in LastPickUpIngredient. For three forageable names it also
 * marks the current season in file data and, once all four seasons are marked, updates the
 * HuntFood stat. Specific names then trigger a prompt through GameManager. AmountNeeded and
 * Location are stored and loaded but not read here.
 */
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.FileUtils;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class PickUpItem : GameItem
    {
        public sealed override ItemType ItemType { get => ItemType.PickUpItem; protected set => base.ItemType = value; }
        
        [JsonProperty] public string Creates { get; private set; }
        [JsonProperty] public int AmountNeeded { get; private set; }

        [JsonProperty]
        public string Location { get; private set; }
        
        public static void FillValues(ref PickUpItem item, string creates, int amountNeeded, string location)
        {
            item.Creates = creates;
            item.AmountNeeded = amountNeeded;
            item.Location = location;
        }
        
        public void PickedUp(string inventory)
        {
            // The season flags are only ever set to true by this code, so picking any of these
            // three items once in each of the four seasons, in any order, completes the set.
            if (Name == "Mushrooms" || Name == "PineTeaForageable" || Name == "Berries")
            {
                // The season falls back to Summer when the global property is unset.
                switch (PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<Season>("Season", Season.Summer))
                {
                    case Season.Summer:
                        PersistentSingleton<TAFileUtils>.Instance.SetBool("TASummerAchievement", true);
                        break;
                    case Season.Autumn:
                        PersistentSingleton<TAFileUtils>.Instance.SetBool("TAAutumnAchievement", true);
                        break;
                    case Season.Winter:
                        PersistentSingleton<TAFileUtils>.Instance.SetBool("TAWinterAchievement", true);
                        break;
                    case Season.Spring:
                        PersistentSingleton<TAFileUtils>.Instance.SetBool("TASpringAchievement", true);
                        break;
                }
                
                // Once all four flags are set, UpdateStat runs on every later qualifying pickup,
                // not just the first.
                if ((PersistentSingleton<TAFileUtils>.Instance.GetBool("TASummerAchievement", false) &&
                     PersistentSingleton<TAFileUtils>.Instance.GetBool("TAAutumnAchievement", false) &&
                     PersistentSingleton<TAFileUtils>.Instance.GetBool("TAWinterAchievement", false) &&
                     PersistentSingleton<TAFileUtils>.Instance.GetBool("TASpringAchievement", false)))
                {
                    PersistentSingleton<TAStatsManagerBase>.Instance
                        .UpdateStat(Achievements.HuntFood);
                }
            }

            // An unknown inventory name skips adding the item, but LastPickUpIngredient and the
            // prompt still run.
            var inventoryObject = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>(inventory);
            if(inventoryObject != null)
            { 
                inventoryObject.AddItem(Creates, 1);
            }
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastPickUpIngredient", Name, true);
            
             // Berries and Mushrooms trigger PickFood, the three bouquets PickingFlowers and
             // PineTeaForageable ForagingPineNeedles; any other name triggers no prompt.
             if (Name == "Berries" || Name == "Mushrooms")
             {
                 Singleton<GameManager>.Instance.TryRunPrompt("PickFood");
             }
             else if(Name == "FlowerBouquet1" || Name == "FlowerBouquet2" || Name == "FlowerBouquet3")
             {
                 Singleton<GameManager>.Instance.TryRunPrompt("PickingFlowers");
             }
             else if(Name == "PineTeaForageable")
             {
                 Singleton<GameManager>.Instance.TryRunPrompt("ForagingPineNeedles");
             }
        }
        
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            // Location is not among the copied fields.
            var pickUpItemCopy = copyValuesFrom as PickUpItem;
            this.Creates = pickUpItemCopy.Creates;
            this.AmountNeeded = pickUpItemCopy.AmountNeeded;
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // JSON nulls become empty strings so AddItem and later string use get a value.
            if (Creates == null)
            {
                Creates = string.Empty;
            }

            if (Location == null)
            {
                Location = string.Empty;
            }
        }
    }
}
