/*
 * Models a clothing item that the child can wear, break and take off, with JSON-loaded settings
 * and macro lists that run at each of those moments. Equip first unequips the clothing whose name
 * is stored in the LastClothingEquipped global property, then changes the Live2D clothes, writes
 * its own name there and runs its equip macros. Unequip runs the unequip macros and, for a broken
 * item, replaces it in its inventory with one BreaksInto item. Break only flags the item and runs
 * the broken macros, so the swap waits for a later Unequip.
 */
using System.Collections.Generic;
using Audio;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class ClothingItem : GameItem, IBreakableItem, IEquippableItem
    {
        /// <summary>
        /// Equipped state held only by this instance, with no JsonProperty attribute; it makes
        /// Equip and Unequip return early when repeated.
        /// </summary>
        private bool _isEquipped;
        
        public sealed override ItemType ItemType { get => ItemType.Clothing; protected set => base.ItemType = value; }
        
        [JsonProperty]
        public CharacterClothing ClothingType { get; private set; }
        
        [JsonProperty]
        public bool IsBroken { get; private set; }
        
        [JsonProperty]
        public string BreaksInto { get; private set; }

        [JsonProperty]
        public string AlternateResource { get; protected set; }
        
        [JsonProperty]
        public List<string> OnEquipMacros { get; protected set; }
        
        [JsonProperty]
        public List<string> OnBrokenMacros { get; protected set; }
        
        [JsonProperty]
        public List<string> OnUnequipMacros { get; protected set; }
        
        public override string GetResource()
        {
            // The alternate art is used only when ChildIsKlaus() returns false and an alternate is
            // set; OnInitialise turns a null AlternateResource into an empty string, which falls
            // through to Resource.
            if(!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return AlternateResource;
            }

            return  Resource;
        }

        /// <summary>
        /// Sets only the three clothing-specific fields; IsBroken and the macro lists keep whatever
        /// values they already had.
        /// </summary>
        public static void FillValues(ref ClothingItem item, string alternateResource,
            CharacterClothing clothingType, string breaksInto)
        {
            item.AlternateResource = alternateResource;
            item.ClothingType = clothingType;
            item.BreaksInto = breaksInto;
        }

        /// <summary>
        /// Only AlternateResource, ClothingType and BreaksInto are copied on top of the base
        /// values; IsBroken, the macro lists and the equipped flag are left as they are on this
        /// instance.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var copy = copyValuesFrom as ClothingItem;
            
            this.AlternateResource = copy.AlternateResource;
            this.ClothingType = copy.ClothingType;
            this.BreaksInto = copy.BreaksInto;

        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // JSON nulls become empty strings, so later IsNullOrEmpty checks and string use always
            // see a value.
            if (AlternateResource == null)
            {
                AlternateResource = string.Empty;
            }

            if (BreaksInto == null)
            {
                BreaksInto = string.Empty;
            }
        }

        /// <summary>
        /// Sets the flag with no model change, property write or macro, so a following Equip
        /// returns at once.
        /// </summary>
        public void MarkAsEquipped()
        {
            _isEquipped = true;
        }

        public void Equip()
        {
            if (_isEquipped)
            {
                return;
            }
            // This must run before this item writes its own name into LastClothingEquipped,
            // because UnequipPreviousClothing reads that property to find the item being replaced.
            UnequipPreviousClothing();
            Singleton<Live2DManager>.Instance.Live2DController.ChangeClothes(ClothingType);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastClothingEquipped", Name, true);
            // ShowRippedClothing follows this item's state, so putting on an intact item clears
            // the ripped look a broken one left behind.
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("ShowRippedClothing", IsBroken);
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnEquipMacros);
            _isEquipped = true;
            
            // A broken item runs its broken macros as well as its equip macros.
            if (IsBroken)
            {
                Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnBrokenMacros);
            }

            if (!string.IsNullOrEmpty(PickupSFX))
            {
                AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }

        /// <summary>
        /// Resolves the stored name first in the rules and then in the PlayerInventory. An unset
        /// property or an item no longer held returns silently; a name that is not a GameItem, or a
        /// GameItem that is not clothing, is logged and skipped.
        /// </summary>
        private void UnequipPreviousClothing()
        {
            string lastEquippedClothingItem = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("LastClothingEquipped", (string) null);
            if (string.IsNullOrEmpty(lastEquippedClothingItem))
            {
                return;
            }

            if (!PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(lastEquippedClothingItem))
            {
                PRIBEVAN.Log.Error("Trying to unequip clothing but " + lastEquippedClothingItem + " is not a GameItem");
                return;
            }

            var itemFromInventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").GetItem(lastEquippedClothingItem);

            if (itemFromInventory == null)
            {
                return;
            }
            
            var previousClothing = itemFromInventory as ClothingItem;
            if(previousClothing == null)
            {
                PRIBEVAN.Log.Error("GameItem " + lastEquippedClothingItem + " is not ClothingItem. Unable to unequip");
                return;
            }
            
            previousClothing.Unequip();
        }
        public void Unequip()
        {
            // Because of this guard, macros and break handling run only for an item this instance
            // has marked as equipped.
            if (!_isEquipped)
            {
                return;
            }
            
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnUnequipMacros);
            _isEquipped = false;
            
            // Only a broken item is swapped on removal: it leaves its inventory, and when
            // BreaksInto names an item one of that item is added in its place.
            if (!IsBroken)
            {
                return;
            }
            
            Inventory.RemoveItem(this, false);

            if (!string.IsNullOrEmpty(PickupSFX))
            {
                AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
            
            if(!string.IsNullOrEmpty(BreaksInto))
            {
                Inventory.AddItem(BreaksInto, 1, false);
            }
        }

        /// <summary>
        /// Does not unequip or swap the item; that happens when Unequip later runs on it. Calling
        /// Break again reruns the broken macros.
        /// </summary>
        public void Break()
        {
            IsBroken = true;
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnBrokenMacros);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("ShowRippedClothing", IsBroken);
        }

        public bool IsEquipped()
        {
            return _isEquipped;
        }
    }
}
