/*
 * Base behaviour for showing the items of one named inventory in a list of ItemDisplay slots,
 * optionally filtered by ItemType. On game load it registers for inventory changes, resets Index
 * and redraws; each redraw refetches the item list, fills slots from Index onward and lets the
 * subclass set the buttons. Next and Previous either run a tween, whose post-tween events call the
 * subclass's NextInternal or PreviousInternal, or call those directly. Index is shared state that
 * subclasses move and this class reads when filling slots.
 */
using PRIBEVAN;
using System;
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Inventory
{
	public abstract class ItemInventoryDisplay : ManagedBehaviour,IInventoryDisplay
	{
		[MenuMethod("Refresh")] [Inventory][SerializeField] protected string InventoryName;
		
		GameInventory _inventory;
		protected GameInventory Inventory
		{
			get
			{
				// Looks the inventory up again when none is cached or when InventoryName no longer
				// matches the cached inventory's name.
				if (_inventory == null || _inventory.Name !=InventoryName)
				{
					_inventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>(InventoryName, false);
				}

				return _inventory;
			}
		}
		
		
		[SerializeField] protected ItemType ItemType;
		[SerializeField][Tooltip("When active, will loop the display when going past bounds")] protected bool _loopDisplay;
		protected int Index;

		[SerializeField] protected List<ItemDisplay> _itemDisplayList;

		protected List<GameItem> items = new List<GameItem>();

		public IEnumerable<ItemDisplay> ItemDisplayList => _itemDisplayList;

		public TweenEventHandler PreviousTween, NextTween;

		[SerializeField] protected Button _previousButton, _nextButton;

		bool _applicationIsQuitting;

		protected override void OnStart()
		{
			base.OnStart();
			// Hooks the subclass paging steps to the end of each tween, so when a tween is set the
			// page only moves after the animation.
			if (PreviousTween != null) PreviousTween.PostTweenEvents.AddListener(PreviousInternal);
			if (NextTween != null) NextTween.PostTweenEvents.AddListener(NextInternal);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			
			Inventory.Register(OnInventoryChanged);
			
			ResetIndex();
			UpdateDisplay();
		}
		
		protected virtual void OnInventoryChanged()
		{
			UpdateDisplay();
		}

		[ContextMenu("GatherItemDisplays")]
		public virtual void GatherItemDisplays()
		{
			_itemDisplayList =  GetComponentsInChildren<ItemDisplay>().ToList();
		}

		protected int DisplayCount
		{
			get { return _itemDisplayList.Count; }
		}

		public int ItemCount
		{
			get
			{
				// ItemType.none means no filter, so the count covers every sorted item.
				if (ItemType == ItemType.none)
				{
					return Inventory.SortedItems.Count;
				}
				else
				{
					return Inventory.ItemsByType(ItemType).Count;
				}
			}
		}
		
		[ContextMenu("UpdateDisplay")]
		public void UpdateDisplay()
		{
			RefreshItems();

			// With nothing to show, every slot is cleared but the buttons are still updated.
			if (items.Count == 0)
			{
				DisableItemDisplay();
				UpdateButtonDisplay();
				return;
			}
			
			UpdateDisplayInternal();
			UpdateButtonDisplay();
		}

		protected virtual void DisableItemDisplay()
		{
			foreach (var t in _itemDisplayList)
			{
				t.Disable();
			}
		}

		protected virtual void UpdateDisplayInternal()
		{
			// An Index outside the current items, for example after items were removed, is put
			// back at the start before slots are filled.
			if (Index >= ItemCount || Index < 0)
			{
				ResetIndex();
			}

			// Last item index for this page, capped at the final item: with Index 8, 3 slots and
			// 10 items, 11 exceeds 9, so endIndex is 9 and only two slots are filled; the third
			// stays disabled from the next step.
			var endIndex = Index + DisplayCount <= items.Count - 1 ? Index + DisplayCount - 1 : items.Count - 1;
			
			DisableItemDisplay();

			int displayIndex = 0;
			for (var i = Index; i <= endIndex; i++)
			{
				if (i >= items.Count || i < 0)
				{
					Log.Error("GameItem","Was unable to update ItemDisplay at displayslot " + displayIndex + ", trying to access index slot " + i + " with " + items.Count + " items available for inventory " + InventoryName,this);
					_itemDisplayList[displayIndex++].GameItem = null;
				}
				else
				{
					_itemDisplayList[displayIndex++].GameItem = items[i];	
				}	
			}
		}
		
		protected abstract void UpdateButtonDisplayInternal();

		void RefreshItems()
		{
			items.Clear();
			
			if (ItemType != ItemType.none)
			{
				items = Inventory.ItemsByType(ItemType);
			}
			else
			{
				items = Inventory.SortedItems;
			}
		}

		public void UpdateButtonDisplay()
		{
			UpdateButtonDisplayInternal();
		}

		protected abstract int NumItemsToDisplay { get;}

		protected bool ButtonNextState
		{
			set
			{
				if (_nextButton != null)
				{
					_nextButton.gameObject.SetActive(value);
				}
			}
		}

		protected bool ButtonPreviousState
		{
			set
			{
				if (_previousButton != null)
				{
					_previousButton.gameObject.SetActive(value);
				}
			}
		}

		public virtual void OnEnable()
		{
			// Does nothing until the service manager has loaded, so Inventory is not looked up
			// before then.
			if (!Singleton<ServiceManager>.Instance.IsLoaded)
			{
				return;
			}
			ResetIndex();
			UpdateDisplay();
		}
		
		public void ExternalOnEnable()
		{
			OnEnable();
		}

		void OnApplicationQuit()
		{
			_applicationIsQuitting = true;
		}

		public virtual void OnDisable()
		{
			// Skips the inventory cleanup while the application quits, as flagged by
			// OnApplicationQuit.
			if (_applicationIsQuitting)
			{
				return;
			}
			
			if (!Singleton<ServiceManager>.Instance.IsLoaded)
			{
				return;
			}

			// Leaving the view removes the items the inventory has marked.
			Inventory.RemoveMarkedItems();
		}
		
		public void ExternalOnDisable()
		{
			OnDisable();
		}

		[ContextMenu("Next")]
		public void Next()
		{
			if (NextTween != null)
			{
				NextTween.Run();
				return;
			}
			NextInternal();
		}

		[ContextMenu("Previous")]
		public void Previous()
		{
			if (PreviousTween != null)
			{
				PreviousTween.Run();
				return;
			}
			PreviousInternal();
		}

		protected abstract void NextInternal();
		protected abstract void PreviousInternal();

		public virtual GameItem GetItemAtIndexOffset(int offset)
		{
			if (offset < 0)
			{
				if (Index + offset >= 0)
				{
					return items[Index + offset];	
				}
				else
				{
					// Wraps a negative offset around the item count: Index 2, offset -5 and 10
					// items give 10 + (-3) = 7; the loop adds further counts while the result is
					// still negative.
					var theIndex = ItemCount + ( Index + offset);

					while (theIndex < 0)
					{
						theIndex += ItemCount;
					}
					
					return items[theIndex];	
				}
			}
			
			if (offset > 0)
			{
				// Positive offsets wrap by modulo: Index 8, offset 3 and 10 items give 1.
				return items[(Index + offset) % ItemCount];
			}
			
			return items[Index];
		} 
		
		[ContextMenu("Reset")]
		public void ResetIndex()
		{
			ResetIndexInternal();
		}

		protected virtual void ResetIndexInternal()
		{
			Index = 0;
		}
	}
}
