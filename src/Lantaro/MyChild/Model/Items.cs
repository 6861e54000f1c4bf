/*
 * Keeps an inventory as a saved count per item name plus live GameItem clones rebuilt from the
 * MyChildRules definitions, and also defines several GameItem subclasses. Adding an item updates
 * the count dictionary and, on first acquisition, clones the rule definition into _items; removing
 * does the reverse, and both paths then fire the inventory-updated event. _itemCount is the
 * persisted state and _items is regenerated from it in OnPostProcess. Names in _requiredItems take
 * precedence in SortedItems and ItemsByType. Each item subclass pins its ItemType, fills its
 * fields through a static FillValues and copies them in DeepCopyValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model
{
	[DataModel(1, DataModelMode.WriteOnly, "", typeof(GameItem))]
	public class GameInventory : AbstractRule, IGameInventory
	{
		/// <summary>
		/// Clones owned by this inventory, one per key in _itemCount; not serialised, so it is
		/// rebuilt from the counts after loading.
		/// </summary>
		[JsonIgnore] private List<GameItem> _items { get; set; }
        /// <summary>
        /// Only incremented, never reset here, so the acquisition numbers given to sortable items
        /// keep rising across days.
        /// </summary>
        private int _newItemAcquiredNumber { get; set; }
		/// <summary>
		/// Names queued by MarkForRemoval; they stay in the inventory until RemoveMarkedItems runs.
		/// </summary>
		[JsonIgnore] private List<string> _markedForRemoval { get; set; }
		/// <summary>
		/// Maps an item type to macro names run when an item of that type is first acquired without
		/// silentAdd.
		/// </summary>
		[JsonProperty] protected Dictionary<ItemType, List<string>> _onItemOfTypeAcquiredMacro { get; set; }
		/// <summary>
		/// The getter returns a new list, so callers can sort or edit it without touching _items.
		/// </summary>
		[JsonIgnore] public List<GameItem> Items { get => new List<GameItem>(_items); set => throw new Exception("Cannot change/override the Item collection directly, use the API methods."); }
		[JsonIgnore]
		public List<GameItem> SortedItems
		{
			get
			{
				// Items is already a copy, so the in-place sort and moves below leave _items
				// unchanged.
				var items = Items;

				// Bring up items that are required first
				items.Sort((item, gameItem) => gameItem.Priority.CompareTo(item.Priority));
				// Each required item is moved to the front in list order, so the last entry in
				// _requiredItems ends up first. A required name with no matching item is skipped.
				foreach (var requiredItem in _requiredItems)
				{
					// Example: priorities 1, 5, 3 sort to 5, 3, 1; with _requiredItems ["A", "B"],
					// B then A are placed ahead of them.
					var toMove = items.Find(t => t.Name == requiredItem);
					if (toMove == null) continue;
					items.Remove(toMove);
					items.Insert(0, toMove);
				}

				return items;
			}
			set => throw new Exception("Cannot change/override the Item collection directly, use the API methods.");
		}

		/// <summary>
		/// If any required item has this type, only those are returned, in _requiredItems order and
		/// unsorted; otherwise every item of the type is returned, sorted by descending Priority,
		/// with equipped clothing left out.
		/// </summary>
		public List<GameItem> ItemsByType(ItemType type)
		{
			var requiredItems = new List<GameItem>();
			// Required names that are not present in _items are skipped.
			foreach (var item in _requiredItems)
			{
				var itemObject = _items.Find(t => t.Name == item);
				if (itemObject != null && itemObject.ItemType == type)
				{
					requiredItems.Add(itemObject);
				}
			}
			if (requiredItems.Count > 0) return requiredItems; // Only return what's required (first item)

			var returnItems = new List<GameItem>();
			foreach (var item in _items)
			{
				if(item.ItemType == type)
				{
					if (type == ItemType.Clothing)
					{
						var clothing = item as ClothingItem;
						// An item that fails the cast is logged and left out of the result.
						if(clothing == null) Log.Error(nameof(GameItem), "Unable to convert item with Clothing type to ClothingItem, Name: " + item.Name);
						else if (!clothing.IsEquipped())
						{
							returnItems.Add(item);
						}
					}
					else
					{
						returnItems.Add(item);
					}
				}
			}

			returnItems.Sort((item, gameItem) => gameItem.Priority.CompareTo(item.Priority));
			return returnItems;
		}

		// Add to save structure for easy saving/loading
		[JsonProperty("ItemCount")] public Dictionary<string, int> _itemCount { get; protected set; }
		/// <summary>
		/// Returns a copy so callers cannot change the saved counts.
		/// </summary>
		public Dictionary<string, int> GetInventoryItemCount() => new Dictionary<string, int>(_itemCount);
		/// <summary>
		/// Appends to _items without clearing it, so callers clear first. The passed dictionary is
		/// edited in place and then becomes _itemCount itself. On empty input it returns early and
		/// _itemCount is left as it was.
		/// </summary>
		private void PopulateInventory(Dictionary<string, int> itemCount)
		{
			// Remove invalid entries
			foreach (var invalid in itemCount.Where(kvp => kvp.Value <= 0).ToList())
			{
				itemCount.Remove(invalid.Key);
			}

			if (itemCount.Count == 0)
			{
				return;
			}

			var itemNames = itemCount.Keys.ToArray();
			// Names with no rule definition produce no item here and are removed from the counts
			// below.
			var items = GameRules<MyChildRules>.GetMany<GameItem>(itemNames);
			var unfinished = itemNames.ToList(); // Copy to allow us to remove entries without changing collection type at the same time
			foreach (var item in items)
			{
				unfinished.Remove(item.Name);
				_items.Add(item.Clone(this));
			}

			foreach (var toRemove in unfinished)
			{
				itemCount.Remove(toRemove);
			}

			// The caller's dictionary is adopted, not copied, so later changes to it change the
			// inventory.
			_itemCount = itemCount;
		}
		
		/// <summary>
		/// RemoveAllItems also empties _requiredItems, and no event fires either when clearing or
		/// after repopulating.
		/// </summary>
		public void OverrideInventory(Dictionary<string, int> itemCount)
		{
			RemoveAllItems(notifyChange: false); // Ideally we wouldn't have to do this but since the object stuck around we have to remove the items
			PopulateInventory(itemCount);
		}

		/// <summary>
		/// Register and RegisterInventoryChanged both add to this same event.
		/// </summary>
		UnityEvent _onInventoryUpdatedEvent = new UnityEvent();
		UnityEvent<GameItem> _onItemAddedEvent = new UnityEvent<GameItem>();
		public void Register(UnityAction action)
		{
			_onInventoryUpdatedEvent.AddListener(action);
		}
		public void RegisterItemAdded(UnityAction<GameItem> action)
		{
			_onItemAddedEvent.AddListener(action);
		}
		public void RegisterInventoryChanged(UnityAction action)
		{
			_onInventoryUpdatedEvent.AddListener(action);
		}
		private void OnInventoryChanged()
		{
			_onInventoryUpdatedEvent.Invoke();
		}
		private void OnItemAdded(GameItem item)
		{
			_onItemAddedEvent.Invoke(item);
		}
		/// <summary>
		/// Fires the update event without changing any state, so listeners can redraw.
		/// </summary>
		public void RefreshInventory()
		{
			OnInventoryChanged();
		}
        /// <summary>
        /// Order matters: SortedItems moves these to the front one by one, so the last name ends up
        /// first.
        /// </summary>
        [JsonProperty] public List<string> _requiredItems { get; protected set; }
		public void RequireItem(string itemId)
		{
			_requiredItems.AddOrUpdate(itemId);
		}
		public void UnrequireItem(GameItem item)
		{
			UnrequireItem(item.Name);
		}
		public void UnrequireItem(string itemId)
		{
			_requiredItems.Remove(itemId);
		}
		public bool IsRequired(GameItem item)
		{
			return IsRequired(item.Name);
		}
		public bool IsRequired(string itemId)
		{
			return _requiredItems.Contains(itemId);
		}

		/// <summary>
		/// Only queues the name and notifies; the item and its count are untouched until
		/// RemoveMarkedItems.
		/// </summary>
		public void MarkForRemoval(string item)
		{
			_markedForRemoval.AddOrUpdate(item);
			OnInventoryChanged();
		}
		/// <summary>
		/// Removes one unit per queued name through RemoveItem, which fires an update event each
		/// time; names no longer held return false and are skipped.
		/// </summary>
		public void RemoveMarkedItems()
		{
			foreach (var item in _markedForRemoval)
			{
				RemoveItem(item, false, false);
			}
			_markedForRemoval.Clear();
		}    
		
		/// <summary>
		/// This overload removes at most one unit and never the whole stack.
		/// </summary>
		public bool RemoveItem(GameItem item, bool refreshOnNotLast = false)
		{
			return RemoveItem(item.Name, refreshOnNotLast, false);
		}
		/// <summary>
		/// Always returns true; the required list is cleared along with the items.
		/// </summary>
		public bool RemoveAllItems(bool notifyChange = true)
		{
			_itemCount.Clear();
			_items.Clear();
			_requiredItems.Clear();
			if(notifyChange) OnInventoryChanged();
			return true;
		}

		/// <summary>
		/// Returns false when no item has this name. With a count of 1 or removeAll the name leaves
		/// both collections; otherwise the count drops by one, e.g. 3 becomes 2, and the clone
		/// stays.
		/// </summary>
		public virtual bool RemoveItem(string itemId, bool refreshOnNotLast = false, bool removeAll = false)
		{
			var item = _items.FindNamed(itemId);
			if (item == null) return false;

            // The requirement is dropped even when other units of the item remain.
            if (IsRequired(item)) UnrequireItem(item);

            // Relies on _itemCount holding a key for every item in _items; the indexer throws
            // otherwise.
            var numInInventory = _itemCount[item.Name];

            if (numInInventory == 1 | removeAll)
			{
				// If the item count is 1 or we want to remove all of that item, do a complete remove of the item regardless
				_itemCount.Remove(item.Name); // Remove from the save/load collection
				_items.Remove(item); // Remove the coresponding GameItem
			}
			else
			{
				// Otherwise only update the count of that item by removing one
				_itemCount[item.Name] = numInInventory - 1; // Remove one from the save/load collection
				
				if (refreshOnNotLast) // Optionally refresh the item (clearing metadata)
				{
					_items.Remove(item);
					// The fresh clone is appended, so the item moves to the end of _items.
					_items.Add(GameRules<MyChildRules>.Get<GameItem>(itemId).Clone(this));
				}
				
			}
			OnInventoryChanged();
			return true;
		}

		// Have any of item
		public bool HaveItem(string itemName) => _itemCount.ContainsKey(itemName);

		public bool HaveItem(GameItem item) => HaveItem(item.Name);

		/// <summary>
		/// ItemsByType does not filter equipped clothing when it returns required items, so
		/// IsEquipped is checked again here.
		/// </summary>
		public bool HaveUnbrokenClothes()
		{
			var clothes = ItemsByType(ItemType.Clothing);
			if (clothes.Count == 0) return false;

			for (var i = 0; i < clothes.Count; i++)
			{
				var clothing = clothes[i] as ClothingItem;
				if(clothing == null) Log.Error("Unable to cast gameitem " + clothes[i].Name + " with type Clothing to ClothingItem");
				else if (!clothing.IsBroken && !clothing.IsEquipped())
				{
					return true;
				}
			}

			return false;
		}

		public GameItem GetItem(string itemName)
		{
			// Checks the count dictionary first, then searches _items; a mismatch between the two
			// is logged and yields null.
			if (!HaveItem(itemName)) return null;

			foreach (var item in _items)
			{
				if (item.Name == itemName) return item;
			}
			Log.Error("HaveItem returned true for " + itemName + " but was unable to find it when looping through list" );
			return null;
		}
		
		// Get number we have of item
		public int NumItem(string item)
		{
			if (_itemCount.ContainsKey(item))
			{
				return _itemCount[item];
			}
			return 0;
		}
		public int NumItem(GameItem item)
        {
            return NumItem(item.Name);
        }
		
		// Add item to inventory
		public bool AddItem(GameItem item, int quantity = 1)
		{
			return AddItem(item.Name, quantity);
		}
		public bool AddItem(GameItem item, bool silentAdd, int quantity = 1)
		{
			return AddItem(item.Name, quantity, silentAdd);
		}
		/// <summary>
		/// Assumes the name already has a count; it fires no events and does not touch _items.
		/// </summary>
		protected void AddExistingItem(GameItem item, int quantity)
		{
			_itemCount[item.Name] = _itemCount[item.Name] + quantity;
		}

		/// <summary>
		/// Clones the rule definition, stores the clone and the quantity as given, runs type macros
		/// and the new-item prompt unless silent, stamps sortable items, and tells the decoration
		/// service about decorations.
		/// </summary>
		protected void AddNewItem(GameItem item, int quantity, bool silentAdd = false)
		{
			var clone = item.Clone(this);
			_items.Add(clone);
			_itemCount.Add(clone.Name, quantity);
			
			Log.InfoRelease(Log.LogVerbosity.Default, "Inventory", "'" + Name + "': Adding new item '" + item.Name + "'");
			if (!silentAdd && _onItemOfTypeAcquiredMacro.ContainsKey(clone.ItemType)) // Look for OnAcquired entries
			{
				Singleton<ActivityService>.Instance.FoundAndRunMacros(_onItemOfTypeAcquiredMacro[clone.ItemType]);
			}

			if (clone is ISortableItem sortable)
			{
				sortable.DayAcquired = Singleton<GameTimeService>.Instance.Day;
				// Pre-increment, so the first sortable item acquired gets 1.
				sortable.AcquiredNumberInDay = ++_newItemAcquiredNumber;
			}

			if (!silentAdd)
			{
				clone.PromptOnNewInPlayerInventory();
			}

			if (clone is DecorationItem)
			{
				DecorationService.Instance.NotifyDecorationAdded(clone.Name);
			}
		}
		/// <summary>
		/// Returns false with a log for ids missing from the rules. Listeners of the item-added
		/// event get the rule definition, not the clone held in _items.
		/// </summary>
		public virtual bool AddItem(string itemId, int quantity = 1, bool silentAdd = false)
		{
			if (!GameRules<MyChildRules>.Contains<GameItem>(itemId))
			{
				Log.Error("Inventory",
					"'" + Name + "' '" + GetType().Name + "' can't add the item: " + itemId +
					" since it not defined in the GameItem rules");
				return false;
			}

			var item = GameRules<MyChildRules>.Get<GameItem>(itemId);
			if (HaveItem(item.Name))
			{
				AddExistingItem(item, quantity);
			}
			else
			{
				AddNewItem(item, quantity, silentAdd);
			}

			OnInventoryChanged();
			OnItemAdded(item);
			return true;
		}

		/// <summary>
		/// Creates empty collections for any left null by deserialisation or Create, so later
		/// methods can use them without null checks.
		/// </summary>
		protected override void OnInitialise()
		{
			base.OnInitialise();
			// Quantities, as they can be turned into real GameItems by looking up the itemId we can avoid saving the full GameItem!
			if (_items == null)
			{
				_items = new List<GameItem>();
			}
			if (_itemCount == null)
			{
				_itemCount = new Dictionary<string, int>();
			}

			if (_requiredItems == null)
			{
				_requiredItems = new List<string>();
			}

			if (_markedForRemoval == null)
			{
				_markedForRemoval = new List<string>();
			}
		}

		/// <summary>
		/// A copy is passed because PopulateInventory edits its argument and adopts it as
		/// _itemCount.
		/// </summary>
		protected override void OnPostProcess()
		{
			base.OnPostProcess();
        
			// Generate real inventory data for reference by other classes
			OverrideInventory(new Dictionary<string, int>(_itemCount));
		}

		/// <summary>
		/// The given list and dictionaries are used by reference; _items stays null until
		/// OnInitialise runs.
		/// </summary>
		public static GameInventory Create(string name, List<string> requiredItems,
			Dictionary<ItemType, List<string>> onAcquiredMacro, Dictionary<string, int> itemCount)
		{
			return new GameInventory()
			{
				Name = name,
				_onItemOfTypeAcquiredMacro = onAcquiredMacro,
				_requiredItems = requiredItems,
				_itemCount = itemCount
			};
		}
	}

	public class BagItem : GameItem
	{
		/// <summary>
		/// The getter always returns Bag whatever the setter stores in the base.
		/// </summary>
		public sealed override ItemType ItemType { get => ItemType.Bag; protected set => base.ItemType = value; }
		[JsonProperty] public bool IsDamaged { get; private set; }
		[JsonProperty] public float Damage { get; private set; }

		public void DamageBag(float percentage)
		{
		}

		/// <summary>
		/// Takes the item by ref and sets the private fields directly.
		/// </summary>
		public static void FillValues(ref BagItem item, bool isDamaged, float damage)
		{
			item.IsDamaged = isDamaged;
			item.Damage = damage;
		}

		/// <summary>
		/// Reads the source through an as-cast, so it expects another BagItem.
		/// </summary>
		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			var copied = copyValuesFrom as BagItem;

			IsDamaged = copied.IsDamaged;
			Damage = copied.Damage;
		}
	}

	/// <summary>
	/// Adds no state; FillValues does nothing.
	/// </summary>
	public class BathItem : GameItem
	{
		public sealed override ItemType ItemType { get => ItemType.Bath; protected set => base.ItemType = value; }

		public static void FillValues(ref BathItem item)
		{
			
		}
	}

	public class BillItem : GameItem
	{
		public sealed override ItemType ItemType { get => ItemType.Bill; protected set => base.ItemType = value; }
		[JsonProperty] public bool IsPayed { get; private set; }
		[JsonProperty] public string Text { get; private set; }
		[JsonProperty] public int SendDate { get; private set; }
		[JsonProperty] public int DueDate { get; private set; }
		/// <summary>
		/// Sets all four bill fields; SendDate and DueDate are plain ints.
		/// </summary>
		public static void FillValues(ref BillItem item, bool isPayed, string text, int sendDate, int dueDate)
		{
			item.IsPayed = isPayed;
			item.Text = text;
			item.SendDate = sendDate;
			item.DueDate = dueDate;
		}

		/// <summary>
		/// Copies every bill field from a source expected to be a BillItem.
		/// </summary>
		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			var copied = copyValuesFrom as BillItem;
			
			IsPayed = copied.IsPayed;
			Text = copied.Text;
			SendDate = copied.SendDate;
			DueDate = copied.DueDate;
		}

		/// <summary>
		/// Returns no entries, so bill text is not passed on for localising here.
		/// </summary>
		public override List<LocaliseableText> GetTextsForLocalising()
		{
			return new List<LocaliseableText>();
		}
	}

	public class DocumentItem : GameItem, IMailArchive
	{
        public sealed override ItemType ItemType { get => ItemType.Document; protected set => base.ItemType = value; }
		[JsonProperty] public bool CanBeArchived { get; private set; }
		[JsonProperty] public bool IsArchived { get; private set; }
		[JsonProperty] public bool CanRespondTo { get; private set; }
		public bool HaveRespond { get; private set; }
        [JsonProperty] public bool SkipSearching { get; private set; }
        [JsonProperty] public int DueDate { get; private set; }
        [JsonProperty] public string Title { get; private set; }
        [JsonProperty] public string Body { get; private set; }
		[JsonProperty] public string UpclosePrefab { get; private set; }
		[JsonProperty] public string UpcloseImageResource { get; private set; }
		[JsonProperty] public string ActionButtonText { get; private set; }
		[JsonProperty] public string ResponseText { get; private set; }
		[JsonProperty] public string ResponseButtonText { get; private set; }
        [JsonProperty] public string ResourceNotBlurred { get; set; }
        [JsonProperty] public List<string> SendLetterMacros { get; private set; }
		
		/// <summary>
		/// Sets every document field except HaveRespond.
		/// </summary>
		public static void FillValues(ref DocumentItem item, string resourceNotBlurred, List<string> letterMacros, bool canBeArchived, 
			bool isArchived, bool canRespondTo, bool skipSearching, int dueDate,string title, string body, 
			string upclosePrefab,string imageResource, string actionButtonText, string responseText, string responseButtonText)
		{
			item.ResourceNotBlurred = resourceNotBlurred;
			item.CanBeArchived = canBeArchived;
			item.IsArchived = isArchived;
			item.CanRespondTo = canRespondTo;
			item.SkipSearching = skipSearching;
            item.DueDate = dueDate;
            item.SendLetterMacros = letterMacros;
            item.Title = title;
			item.Body = body;
			item.UpclosePrefab = upclosePrefab;
			item.UpcloseImageResource = imageResource;
			item.ActionButtonText = actionButtonText;
			item.ResponseText = responseText;
			item.ResponseButtonText = responseButtonText;
		}

		/// <summary>
		/// SendLetterMacros is assigned, not copied, so the clone and the source share one list.
		/// </summary>
		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			var copied = copyValuesFrom as DocumentItem;

			CanBeArchived = copied.CanBeArchived;
			IsArchived = copied.IsArchived;
			CanRespondTo = copied.CanRespondTo;
			SkipSearching = copied.SkipSearching;
			Title = copied.Title;
			Body = copied.Body;
			DueDate = copied.DueDate;
			UpclosePrefab = copied.UpclosePrefab;
			UpcloseImageResource = copied.UpcloseImageResource;
			ActionButtonText = copied.ActionButtonText;
			ResponseText = copied.ResponseText;
			ResourceNotBlurred = copied.ResourceNotBlurred;
			ResponseButtonText = copied.ResponseButtonText;
			SendLetterMacros = copied.SendLetterMacros;
		}
		
		/// <summary>
		/// Null texts become empty strings and null macros an empty list. SkipSearching and
		/// CanRespondTo cannot both be set; responding wins.
		/// </summary>
		protected override void OnInitialise()
		{
			base.OnInitialise();
			
			if (Title == null) Title = string.Empty;
			if (Body == null) Body = string.Empty;
			if(UpclosePrefab == null) UpclosePrefab = string.Empty;
			if(UpcloseImageResource == null) UpcloseImageResource = string.Empty;
			if(ActionButtonText == null) ActionButtonText = string.Empty;
			if(ResponseText == null) ResponseText = string.Empty;
			if(ResponseButtonText == null) ResponseButtonText = string.Empty;
			if(SendLetterMacros == null) SendLetterMacros = new List<string>();

			if (SkipSearching && CanRespondTo)
			{
				Log.Error(nameof(GameItem), "'" + Name + "' can't have document which you can respond to and skip searching. Setting SkipSearching to false");
				SkipSearching = false;
			}
		}

		public void UseMacros()
		{
			// Runs the macros listed in SendLetterMacros through the activity service.
			Singleton<ActivityService>.Instance.FoundAndRunMacros(SendLetterMacros);
		}
		
		// Localise stuff:
		
		public override List<LocaliseableText> GetTextsForLocalising()
		{
			// Title and body limits depend on the close-up prefab, defaulting to 35 and 150; an
			// unknown prefab logs and keeps those. Example: CloseUp_TitleImageText gives 45 and
			// 125.
			List<LocaliseableText> textsToLocalise = new List<LocaliseableText>();
			// Length of longest line
			int titleMaxLength = 35;
			int bodyMaxLength = 150;
			switch (UpclosePrefab)
			{
				case "Prefabs/DocumentCloseUp/CloseUp_Text":
					bodyMaxLength = 365;
					break;
				case "Prefabs/DocumentCloseUp/CloseUp_TitleImageText":
					titleMaxLength = 45;
					bodyMaxLength = 125;
					break;
				case "Prefabs/DocumentCloseUp/CloseUp_ImageText":
					bodyMaxLength = 160;
					break;
				case "Prefabs/DocumentCloseUp/CloseUp_TitleText":
					titleMaxLength = 45;
					bodyMaxLength = 270;
					break;
				case "Prefabs/DocumentCloseUp/CloseUp_FullPageText":
					bodyMaxLength = 450;
					break;
				default:
					Log.Error(nameof(GameItem), "Unknown UpClosePrefab entry, can't calculate Title/Body text length automatically");
					break;
			}
			textsToLocalise.Add(LocaliseableText.Create("Title", Name, Title, titleMaxLength, GetType()));
			textsToLocalise.Add(LocaliseableText.Create("Body", Name, Body, bodyMaxLength, GetType()));
			// Button texts are capped at 30 and the response text at 280 for every prefab.
			textsToLocalise.Add(LocaliseableText.Create("ActionButtonText", Name, ActionButtonText, 30, GetType()));
			textsToLocalise.Add(LocaliseableText.Create("ResponseText", Name, ResponseText, 280, GetType()));
			textsToLocalise.Add(LocaliseableText.Create("ResponseButtonText", Name, ResponseButtonText, 30, GetType()));
			return textsToLocalise;
		}
	}

	/// <summary>
	/// AddNewItem sets DayAcquired and AcquiredNumberInDay through ISortableItem when a photo is
	/// first acquired.
	/// </summary>
	public class PhotoItem : GameItem, ISortableItem
	{
		public sealed override ItemType ItemType { get => ItemType.Photo; protected set => base.ItemType = value; }
		[JsonProperty] protected string AlternateResource { get; set; }
		[JsonProperty] public string Text { get; private set; }

		/// <summary>
		/// Lets the acquisition day and number be set directly instead of by AddNewItem.
		/// </summary>
		public static void FillValues(ref PhotoItem item, string text, string alternateResource, int dayAcquired, int acquiredNumberInDay)
		{
			item.Text = text;
			item.AlternateResource = alternateResource;
			item.DayAcquired = dayAcquired;
			item.AcquiredNumberInDay = acquiredNumberInDay;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			var copied = copyValuesFrom as PhotoItem;

			Text = copied.Text;
			AlternateResource = copied.AlternateResource;
			DayAcquired = copied.DayAcquired;
			AcquiredNumberInDay = copied.AcquiredNumberInDay;
		}

		public override string GetResource()
		{
			// AlternateResource is used only when ChildIsKlaus returns false and it is not empty;
			// otherwise the base Resource is returned.
			if (!Live2DManager.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
			{
				return AlternateResource;
			}

			return Resource;
		}
		
		public int DayAcquired { get; set; }
		public int AcquiredNumberInDay { get; set; }

		/// <summary>
		/// Returns no entries, so photo text is not passed on for localising here.
		/// </summary>
		public override List<LocaliseableText> GetTextsForLocalising()
		{
			return new List<LocaliseableText>();
		}
	}
}
