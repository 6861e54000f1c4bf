/*
 * Models an item crafted over several steps, each step shown by one entry of
 * ProgressImageResources, which turns into what Creates names once the last step is reached.
 * IncrementProgress advances Progress by one, clamped to the last image index, and on finishing
 * calls CraftedToInventory. That method records a first-time creation stat, removes this item from
 * its own inventory and adds the result to the destination inventory. A comma in Creates means one
 * listed name is picked at random among those that resolve to an item and are not already in the
 * destination. Entry 0 is the starting image, so four images give three steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;
using Audio;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Lantaro.MyChild.Model
{
    public class CraftingItem : GameItem
    {
        /// <summary>
        /// Target inventory name set through SetDestinationInventory; while it is empty, the result
        /// goes to the inventory holding this item. It carries no JsonProperty attribute.
        /// </summary>
        private string _destinationInventory;
        
        public sealed override ItemType ItemType { get => ItemType.Crafting; protected set => base.ItemType = value; }
        
        [JsonProperty]
        public string CraftingParticles { get; private set; }

        [JsonProperty]
        public string OverrideParticleColors { get; private set; }
        
        [JsonProperty] 
        public string Creates { get; private set; }
        
        /// <summary>
        /// Any comma counts, so a Creates value such as "A,B" goes through random crafting while
        /// "A" is added directly.
        /// </summary>
        public bool CreatesMultipleItems()
        {
            return Creates.Contains(",");
        }
     
        [JsonProperty]
        public int Progress { get; private set; }
        
        [JsonProperty] protected string AlternateResource { get; set; }
        
        [JsonProperty] protected List<string> ProgressImageResources { get; set; }

        [JsonProperty] protected List<string> AlternateProgressImageResources { get; set; }
        
        /// <summary>
        /// At Progress 0 the base or alternate resource is returned; from step 1 on, the entry at
        /// index Progress of the matching list is used, so both lists are indexed by the same step.
        /// </summary>
        public override string GetResource()
        {
            if(!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return Progress == 0 ? AlternateResource : AlternateProgressImageResources[Progress];
            }

            return Progress == 0 ? Resource : ProgressImageResources[Progress];
        }
        
        public string GetCurrentProgressResource()
        {
            return GetResourceImageAt(Progress);
        }
        
        public string GetNextProgressResource()
        {
            return GetResourceImageAt(Progress + 1);
        }
        
        /// <summary>
        /// An out-of-range index is logged and falls back to the first base image, which needs that
        /// list to be non-empty. GetNextProgressResource on a finished item takes this path: with
        /// four images and Progress 3 it asks for index 4.
        /// </summary>
        private string GetResourceImageAt(int index)
        {
            if(index < 0 || index >= ProgressImageResources.Count)
            {
                PRIBEVAN.Log.Error("Invalid index " + index + " at CraftingItem " + Name);
                return ProgressImageResources[0];
            }

            // Unlike GetResource, the alternate list is chosen here by that list being filled, not
            // by AlternateResource being set.
            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !AlternateProgressImageResources.IsNullOrEmpty())
            {
                return AlternateProgressImageResources[index];
            }
            
            return ProgressImageResources[index];
        }

        /// <summary>
        /// Progress is stored without clamping, and both lists are assigned as given rather than
        /// duplicated.
        /// </summary>
        public static void FillValues(ref CraftingItem item, string alternateResource, string creates,
            string craftingParticles, string overrideParticleColors, int progress, List<string> progressImageResources, List<string> alternateProgressImageResources)
        {
            item.AlternateResource = alternateResource;
            item.Creates = creates;
            item.CraftingParticles = craftingParticles;
            item.OverrideParticleColors = overrideParticleColors;
            item.Progress = progress;
            item.ProgressImageResources = progressImageResources;
            item.AlternateProgressImageResources = alternateProgressImageResources;
        }
        
        public void SetDestinationInventory(string inventory)
        {
            _destinationInventory = inventory;
        }
        
        /// <summary>
        /// With four images, Progress 2 becomes 3, IsFinished is then true and the result is
        /// crafted; from Progress 0 it becomes 1 and only the inventory view is refreshed.
        /// </summary>
        public void IncrementProgress()
        {
            SetProgress(Progress + 1);
            if (IsFinished())
            {
                if (string.IsNullOrEmpty(_destinationInventory))
                {
                    // With no destination set, the result goes to the inventory holding this item,
                    // so Inventory must be set when the last step is reached.
                    CraftedToInventory(Inventory.Name);
                }
                else
                {
                    CraftedToInventory(_destinationInventory);
                }
            }
            else
            {
                Inventory.RefreshInventory();
            }
        }

        public void SetProgress(int newProgress)
        {
            // Keeps Progress between 0 and the last image index, so further increments on a
            // finished item stay on the final step.
            Progress = Mathf.Clamp(newProgress, 0, ProgressImageResources.Count - 1);
        }
        
        public bool IsFinished()
        {
            // Finished means Progress has reached the last image index; with a single image,
            // Progress 0 already counts as finished.
            return Progress >= ProgressImageResources.Count - 1;
        }

        public int GetRemainingSteps()
        {
            // Remaining steps are the last index minus Progress: with five images and Progress 1
            // that gives 3.
            return ProgressImageResources.Count - 1 - Progress;
        }

        public int GetTotalSteps()
        {
            return ProgressImageResources.Count - 1;
        }

        public int GetCurrentStep()
        {
            return Progress;
        }
        
        /// <summary>
        /// Returns before any change when the destination name does not resolve. The first time a
        /// given Creates value is crafted it is stored under its own key in file data, saved at
        /// once and the CreateNewObject stat is updated; later crafts of the same value skip this.
        /// For a comma list the key is the whole list string, not the item picked.
        /// </summary>
        public void CraftedToInventory(string destinationInventoryName)
        {
            var destinationInventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>(destinationInventoryName);
            if (destinationInventory == null) { 
                PRIBEVAN.Log.Error("Inventory name " + destinationInventoryName + " is invalid, unable to finish crafting item " + Name);
                return;
            }

            if (PersistentSingleton<TAFileUtils>.Instance.GetString("TACreateObject_"+Creates, "") == "")
            {
                PersistentSingleton<TAFileUtils>.Instance.SetString("TACreateObject_"+Creates,Creates);
                PersistentSingleton<TAFileUtils>.Instance.Save();
                PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.CreateNewObject);
            }
            
            if(Inventory != null)
            {
                // The ingredient is removed before the result is added, and only while its
                // inventory still holds it.
                if(Inventory.HaveItem(this))
                {
                    Inventory.RemoveItem(this);
                }
            }

            if (CreatesMultipleItems())
            {
                HandleRandomItemCrafting(destinationInventory);
            }
            else
            {
                // A single result is added directly, and the ingredient and result names are
                // written to global properties.
                destinationInventory.AddItem(Creates, 1);
                PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedIngredient", Name, true);
                PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedItem", Creates, true);
            }
        }

        /// <summary>
        /// Builds the candidates by dropping names that do not resolve to a GameItem (logged) and
        /// names the destination already holds; walking backwards keeps later indexes valid while
        /// entries are removed. Example: Creates "A,B,C" with B already held leaves A and C. Names
        /// are not trimmed, so a space after a comma stays part of the name.
        /// </summary>
        private void HandleRandomItemCrafting(GameInventory destinationInventory)
        {
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedIngredient", Name, true);
            string lastCraftedItem = "";
            List<string> itemCreateList = Creates.Split(",").ToList();
            
            for (int i = itemCreateList.Count - 1; i >= 0; i--)
            {
                string createName = itemCreateList[i];
                GameItem createdItem = PRIBEVAN.GameRules<MyChildRules>.Get<GameItem>(createName);
                if (createdItem == null || destinationInventory.HaveItem(createName))
                {
                    if (createdItem == null)
                    {
                        PRIBEVAN.Log.Error("GameItem", "Was unable to get valid GameItem by name " + createName + ", provided from crafting list of " + Name);
                    }
                    itemCreateList.Remove(createName); 
                }

            }

            // When every candidate was dropped, LastCraftedItem is set to an empty string and
            // nothing is added, although the caller has already removed the ingredient.
            if(itemCreateList.IsNullOrEmpty())
            {
                PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedItem", lastCraftedItem, true);
                PRIBEVAN.Log.Error("GameItem", "Nothing left to craft for  " + Name + ", all entries from ("+Creates+") should exist in inventory or be invalid items");
                return;
            }

            // The integer form of Random.Range excludes its upper bound, so with two candidates it
            // returns 0 or 1.
            int randomNumber = Random.Range(0, itemCreateList.Count);
            string randomItemName = itemCreateList[randomNumber];
            if (PRIBEVAN.GameRules<MyChildRules>.Get<GameItem>(randomItemName) == null)
            {
                PRIBEVAN.Log.Error("GameItem", "Unable to get valid GameItem by name " + randomItemName + ", to be crafted from " + Name);
            }

            destinationInventory.AddItem(randomItemName, 1);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedItem", randomItemName, true);
            
        }
        
        /// <summary>
        /// Lists are copied by reference, so this item and the source share the same image lists.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var craftingItemCopy = copyValuesFrom as CraftingItem;

            this.AlternateResource = craftingItemCopy.AlternateResource;
            this.Creates = craftingItemCopy.Creates;
            this.CraftingParticles = craftingItemCopy.CraftingParticles;
            this.OverrideParticleColors = craftingItemCopy.OverrideParticleColors;
            this.Progress = craftingItemCopy.Progress;
            this.ProgressImageResources = craftingItemCopy.ProgressImageResources;
            this.AlternateProgressImageResources = craftingItemCopy.AlternateProgressImageResources;
        }

        /// <summary>
        /// Normalises JSON nulls and negative Progress; a Progress above the last index is left as
        /// it is here.
        /// </summary>
        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (Creates == null)
            {
                Creates = string.Empty;
            }

            if(Progress < 0)
            {
                Progress = 0;
            }

            if (CraftingParticles == null)
            {
                CraftingParticles = string.Empty;
            }
            
            if (ProgressImageResources == null)
            {
                ProgressImageResources = new List<string>();
            }

            if(AlternateProgressImageResources == null)
            {
                AlternateProgressImageResources = new List<string>();
            }
        }

        /// <summary>
        /// Checks loaded data: an alternate resource needs alternate progress images, and a
        /// non-empty alternate list must match the base list in length because both are indexed by
        /// the same step. Mismatches are logged, not corrected.
        /// </summary>
        protected override void OnProcess()
        {
            base.OnProcess();
            if (!string.IsNullOrEmpty(AlternateResource) && AlternateProgressImageResources.IsNullOrEmpty())
            {
                PRIBEVAN.Log.Error("CraftingItem " + Name + " has alternate resource, must fill out AlternateProgressImageResources as well");
            }

            if (AlternateProgressImageResources.Count != 0 &&
                AlternateProgressImageResources.Count != ProgressImageResources.Count)
            {
                PRIBEVAN.Log.Error("CraftingItem " + Name + " doesn't have equal count of AlternateProgressImageResources as ProgressImageResources. Needs to be either 0 (if no alternate) or equal amount");
            }

            if (OverrideParticleColors == null)
            {
                OverrideParticleColors = string.Empty;
            }
        }
    }
}
