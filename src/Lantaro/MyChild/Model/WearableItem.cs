/*
 * Models a wearable accessory shown by switching Live2D model parameters: Equip sets each listed
 * parameter to 1, Unequip sets them back to 0, both skipping names missing from
 * Live2DDictionaryMapping and playing the pickup sound. An equipped flag held by this instance
 * makes repeated calls do nothing. Break unequips the item, removes it from its inventory and adds
 * one BreaksInto item if one is named. OnPreProcess checks parameter names against the mapping and
 * logs the closest match for unknown ones.
 */
using System.Collections.Generic;
using System.Linq;
using Audio;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class WearableItem : GameItem, IEquippableItem, IBreakableItem
    {
        /// <summary>
        /// Equipped state held only by this instance, with no JsonProperty attribute, so a new
        /// instance starts unequipped.
        /// </summary>
        private bool _isEquipped;
        
        public sealed override ItemType ItemType { get => ItemType.Wearable; protected set => base.ItemType = value; }

        [JsonProperty]
        public List<string> Live2DParamNames { get; protected set; }
        
        [JsonProperty] 
        public string BreaksInto { get; private set; }
        
        public static void FillValues(ref WearableItem item, List<string> live2DParamNames, string breaksInto)
        {
            item.Live2DParamNames = live2DParamNames;
            item.BreaksInto = breaksInto;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var copy = copyValuesFrom as WearableItem;
            
            this.Live2DParamNames = copy.Live2DParamNames;
            this.BreaksInto = copy.BreaksInto;
        }

        public void Equip()
        {
            if (_isEquipped)
            {
                return;
            }

            // A null parameter list counts as empty, so Equip still sets the flag and plays the
            // sound.
            foreach (var paramName in Live2DParamNames ?? Enumerable.Empty<string>())
            {
                if (Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    // The mapping turns each configured name into the model's parameter key; Equip
                    // writes 1 and Unequip writes 0 to the same keys.
                    Singleton<Live2DManager>.Instance.Live2DController.GetModel().UpdateParam(
                        Live2DDictionaryMapping.Live2DParameterDictionary[paramName], 1);
                }
            }

            _isEquipped = true;

            if (!string.IsNullOrEmpty(PickupSFX))
            {
                AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }
        
        public bool IsEquipped()
        {
            return _isEquipped;
        }

        public void Unequip()
        {
            if (!_isEquipped)
            {
                return;
            }
            
            // Mirrors Equip with the value 0, so only parameters named in this item's list are
            // reset.
            foreach (var paramName in Live2DParamNames ?? Enumerable.Empty<string>())
            {
                if (Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    Singleton<Live2DManager>.Instance.Live2DController.GetModel().UpdateParam(
                        Live2DDictionaryMapping.Live2DParameterDictionary[paramName], 0);
                }
            }
            
            _isEquipped = false;
            
            if (!string.IsNullOrEmpty(PickupSFX))
            {
                AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }

        public void Break()
        {
            // Unequip runs first so the parameters are reset before the item leaves its inventory;
            // if the item was not equipped it returns early and the removal still happens.
            Unequip();
            Inventory.RemoveItem(this, false);
            if(!string.IsNullOrEmpty(BreaksInto))
            {
                Inventory.AddItem(BreaksInto, 1, false);
            }
        }
        
        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            // A missing list is logged, except for the item named Flag, which returns before the
            // per-name check.
            if (Live2DParamNames.IsNullOrEmpty())
            {
                if (Name == "Flag")
                {
                    return;
                }
                
                PRIBEVAN.Log.Error("GameItem", "Wearable " + Name + " has blank name for Live2DParamName");
            }
            
            // Each unknown name is logged together with the nearest mapping key found by
            // RuleUtil.FindClosestMatch.
            foreach (var paramName in Live2DParamNames)
            {
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    PRIBEVAN.Log.Error("GameItem", "Wearable " + Name + " Live2DParamName " + Live2DParamNames +
                                              " is not a valid parameter in Live2DDictionaryMapping, closet match is " +
                                              PRIBEVAN.RuleUtil.FindClosestMatch(paramName,Live2DDictionaryMapping.Live2DParameterDictionary.Keys.ToArray()));
                }
            }
        }
    }
}
