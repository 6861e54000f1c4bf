/*
 * Placement slot that holds at most one spawned item and keeps it across reloads through
 * SpawnService. On game load it asks for an item reserved under its name and respawns it, and on
 * destroy it stores the current item's name for the next load. Spawning loads a prefab from
 * Resources under this object's RectTransform, wires a button into the click event, shows the
 * glow, and hands the item to any ItemDisplay and, for pick-ups, to ActivityPickUp. Despawn clears
 * the children and both references.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SRF;
using System;

namespace Lantaro.MyChild
{
	public class SpawnablePlacement : ManagedBehaviour, PRIBEVAN.Storage.INamed
	{
		[TooltipAttribute("If true, will only spawn items not listed")]
		[SerializeField]
		private bool invertSpawnableTypes;

		[SerializeField]
		private List<ItemType> spawnableTypes;

		[SerializeField]
		[GameItem(typeof(PickUpItem), false)]
		private List<string> _spawnablePickUpItems;

		[HideInInspector]
		public string navigation;

		[UniquelyNamed(typeof(SpawnablePlacement), true)]
		[SerializeField]
		protected string _name;

		[SerializeField]
		private SpawnedItemGlowSelector _spawnedItemGlowSelector;

		[SerializeField]
		private ClickButtonEvent _clickButtonEvent;

		[SerializeField]
		private GameObject _activeChecker;

		private GameObject _spawnedGameObject;
		private GameItem _spawnedGameItem;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			CheckForReservedItemToSpawn();
		}

		private void CheckForReservedItemToSpawn()
		{
			string reservedItemName = SpawnService.Instance.GetReservedItemForSpawnablePlacement(_name);
			if (reservedItemName == null)
			{
				return;
			}

			GameItem item = GameRules<MyChildRules>.Get<GameItem>(reservedItemName);
			SpawnItemAndFixReferences(SpawnGameItemUtility.GetPrefabPathFromItemType(item.ItemType), item);
		}

		public bool HasSpawnedItem()
		{
			return _spawnedGameObject != null;
		}

		/// <summary>
		/// An occupied slot always refuses. For pick-ups, when PickUpItem is listed and a pick-up
		/// whitelist exists, only whitelisted item names pass and the invert flag is ignored;
		/// otherwise the type list acts as an allow list, or as a deny list when inverted.
		/// </summary>
		public bool CanSpawnItem(ItemType type, GameItem gameItem = null)
		{
			if (HasSpawnedItem())
			{
				return false;
			}

			if (type == ItemType.PickUpItem && spawnableTypes.Contains(ItemType.PickUpItem) && gameItem != null && !_spawnablePickUpItems.IsNullOrEmpty())
			{
				return _spawnablePickUpItems.Contains(gameItem.Name);
			}
			else if (invertSpawnableTypes)
			{
				return !spawnableTypes.Contains(type);
			}
			else
			{
				return spawnableTypes.Contains(type);
			}
		}

		public void SpawnItemAndFixReferences(string prefabPath, GameItem gameItem)
		{
			_spawnedGameItem = gameItem;
			_spawnedGameObject = Instantiate(Resources.Load(prefabPath), RectTransform, false) as GameObject;
			if (_spawnedGameObject == null)
			{
				Log.Error("SPAWN", string.Format("Unable to spawn item {0} with prefab path {1} to spawnable placement {2}", gameItem.Name, prefabPath, _name));
				return;
			}

			if (_activeChecker != null)
			{
				_activeChecker.SetActive(true);
			}

			if (_clickButtonEvent != null)
			{
				// The button is searched for on the spawned root first, then in its children.
				var button = _spawnedGameObject.GetComponent<Button>();
				if (button == null)
				{
					button = _spawnedGameObject.GetComponentInChildren<Button>();
				}
				_clickButtonEvent.AddButton(button);
			}

			if (_spawnedItemGlowSelector != null)
			{
				_spawnedItemGlowSelector.ShowGlowItem(gameItem.Name);
			}

			HookUpItemDisplay();
			HookUpIfItemIsPickup();
		}

		private void HookUpItemDisplay()
		{
			var itemDisplay = _spawnedGameObject.GetComponentInChildren<ItemDisplay>(true);
			if (itemDisplay != null)
			{
				itemDisplay.GameItem = _spawnedGameItem;
			}
		}

		private void HookUpIfItemIsPickup()
		{
			if (_spawnedGameItem.ItemType != ItemType.PickUpItem)
			{
				return;
			}

			var itemPickUp = _spawnedGameObject.GetComponentInChildren<ActivityPickUp>(true);
			if (itemPickUp != null)
			{
				itemPickUp.UpdatePickUp(_spawnedGameItem);
			}
		}

		/// <summary>
		/// A destroyed spawned object compares equal to null in Unity, so the stale item reference
		/// is dropped before the name check.
		/// </summary>
		public bool HasSpawnedGameItem(string itemName)
		{
			if (!HasSpawnedItem())
			{
				_spawnedGameItem = null;
			}

			return _spawnedGameItem != null && _spawnedGameItem.Name == itemName;
		}

		public void Despawn()
		{
			// Every child of this transform is destroyed, not only the spawned one. Unity destroys
			// objects at frame end, so the references are cleared now to make HasSpawnedItem false
			// at once.
			transform.DestroyChildren();
			_spawnedGameItem = null;
			_spawnedGameObject = null;
			if (_activeChecker != null)
			{
				_activeChecker.SetActive(false);
			}
		}

		private void OnDestroy()
		{
			if (!HasSpawnedItem())
			{
				return;
			}

			SpawnService.Instance.StoreSpawnablePlacementItem(_name, _spawnedGameItem.Name);
		}

		public string Name
		{
			get { return _name; }
			// The name comes only from the serialized field, because it is the key for
			// registration and for stored spawns.
			set { throw new InvalidOperationException("Cant rename SpawnablePlacement name through code"); }
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
			Game.RegisterByName(this);
		}
	}
}
