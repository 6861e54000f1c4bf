/*
 * Shows an item panel only while a named inventory holds the panel's item and a list of bool
 * global properties all hold, or, with _invertConditions set, do not all hold. On game load it
 * runs at once if ServiceManager has finished its pulse, otherwise one frame later. It then checks
 * the inventory exists, listens to the inventory and to each property, and evaluates once. Each
 * change re-runs ConditionsUpdated, which enables the panel and loads the sprite, or disables it
 * and marks the sprite for unloading.
 */
using Lantaro.MyChild.Model;
using PRIBEVAN;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class ConditionalItemPanel : ItemPanel
	{
		[Inventory(AllowNull = false), SerializeField] private string _inventoryName; 
		[SerializeField] private bool _invertConditions;
		
		[GlobalProperty(typeof(bool)), SerializeField]
		private List<string> _conditionBools;

		private GameInventory _inventory;

		public GameInventory Inventory
		{
			get
			{
				if (_inventory == null)
				{
					// The lookup result is cached, but a null result is looked up again on the
					// next access.
					_inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventoryName, false);
				}
				return _inventory;
			}
		}

		protected override void OnGameLoaded()
		{
			// loading haves this be destroyed before the Rules can be loaded...
			if(ServiceManager.Instance.FinishedPulse)
			{
				OnGameLoadedInternal();
				return;
			}

			// The coroutine belongs to GameManager, so Unity keeps running it even if this panel
			// is disabled or destroyed before the frame passes.
			GameManager.Instance.StartCoroutine(DelayedOnGameLoaded());
		}

		private IEnumerator DelayedOnGameLoaded()
		{
			yield return null;
			OnGameLoadedInternal();
		}
		
		private void OnGameLoadedInternal()
		{
			// An unknown inventory stops setup here, so no listeners are added and the panel keeps
			// whatever state it had.
			if(!GameRules<MyChildRules>.Contains<GameInventory>(_inventoryName)) {
				Log.Error("Panel", $"Inventory {_inventoryName} is invalid for ConditionalItemPanel " + Name, this.gameObject);
				return;
			}
			
			Inventory.Register(ConditionsUpdated);
			
			foreach (string conditionName in _conditionBools)
			{
				GlobalProperties.Register(conditionName, OnConditionalPropertyUpdated);
			}

			// Evaluates once straight away so the panel matches the current inventory and
			// properties before any change arrives.
			ConditionsUpdated();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Property listeners are plain delegates, so a destroyed panel is taken off its properties;
			// the inventory's event skips a destroyed listener by itself.
			foreach (string conditionName in _conditionBools)
			{
				GlobalProperties.Deregister(conditionName, OnConditionalPropertyUpdated);
			}
		}

		private void OnConditionalPropertyUpdated(GameProperty property)
		{
			ConditionsUpdated();
		}

		private bool ConditionalInventoryPasses()
		{
			return Inventory.HaveItem(_item);
		}
		
		private bool ConditionalPropertiesPasses()
		{
			bool allConditionsMet = true;
			// An empty list leaves allConditionsMet true, so it passes normally and fails when
			// inverted.
			foreach (string conditionName in _conditionBools)
			{
				bool conditionResult = GlobalProperties.Get<bool>(conditionName);
				if (conditionResult == false)
				{
					allConditionsMet = false;
					break;
				}
			}

			// Only the property result is inverted. For example, with properties true and false,
			// allConditionsMet is false, so an inverted panel passes.
			if (_invertConditions)
			{
				return !allConditionsMet;
			}

			return allConditionsMet;
		}

		private void ConditionsUpdated()
		{
			// The inventory check runs first and short-circuits, so without the item the
			// properties are never read.
			bool passes = ConditionalInventoryPasses() && ConditionalPropertiesPasses();

			if (passes)
			{
				Enable();
				LoadSprite();
			}
			else
			{
				Disable();
				UnloadSprite();
			}
		}
	}
}
