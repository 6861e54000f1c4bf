/*
 * Saves and restores player progress in GameState: inventory counts, crafting progress, the order
 * in which items were acquired, and unlocked historical books. It also builds the dialogue
 * system's macros, data replacers and evaluators. On Awake it installs the Settings bundle into
 * DialogueService. Once the game is loaded, it seeds the parenting strengths and subscribes to
 * global properties that cache the place, the child's location and the away state. It then adds
 * restriction callbacks that block dialogue unless the character panel is visible and the child is
 * present and reachable. Load picks a loader by save data-model version, and prompt names resolve
 * to day, global, then remaster event names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;
using Partner;
using UnityEngine.SceneManagement;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Save and Load implement ISerialisable&lt;GameState&gt;, and ChangedScreen implements
	/// IChangedScreen by moving the character panel between scenes.
	/// </summary>
	public class GameManager : Service<GameManager>, IChangedScreen, IChangedDay, ICustomMessage<string>, ISerialisable<GameState>
	{
		/// <summary>
		/// OnStart applies this value to Application.targetFrameRate.
		/// </summary>
		public const int TargetFPS = 30;

		[SerializeField]
		private string _persistentID;
		/// <summary>
		/// Filled lazily by the Live2D property and stays null until that property is first read.
		/// </summary>
		private Live2DController _live2DController;

		public UnityEvent onPlaceChanged;

		[Header("Game Setup Build")]
		[SerializeField]
		private bool _startInMenu;
		[Header("Game Setup Editor")]
		[SerializeField]
		private bool _startInMenuEditor;
		/// <summary>
		/// GetParentingStatistics fills this format: {0} is the derived ParentingStyle and {1} to
		/// {3} are the three raw strength floats.
		/// </summary>
		private const string ParentingStatisticsFormat = "Parenting style is {0}: Authoritative - {1}, Hopeful - {2}, Open - {3}";

		/// <summary>
		/// These static flags are shared by every instance. They are set through the static setters
		/// and read by the dialogue restrictions NotShowingDrawing and NotPlayingWithBall.
		/// </summary>
		private static bool _isFindableDrawingBeingShown;
		private static bool _isBallBeingPlayedWith;

        public string PersistantInstanceID
        {
            get { return _persistentID; }
            set { _persistentID = value; }
        }

		/// <summary>
		/// Searches the scene with FindObjectOfType only while the cache is null. Unity's
		/// overloaded null check also treats a destroyed controller as null, so a replacement is
		/// found on the next read. If none exists, the property returns null.
		/// </summary>
		public Live2DController Live2D
		{
			get
			{
				if (_live2DController == null)
				{
					_live2DController = FindObjectOfType<Live2DController>();
				}
				return _live2DController;
			}
		}
		
		public bool StartInMenu => _startInMenu;

		/// <summary>
		/// Writes four independent sections into the GameState and always returns true. Exceptions
		/// from rule lookups reach the caller. SaveInventoryItems adds into the existing
		/// obj.InventoryItems dictionary, so that dictionary must already exist and must not hold
		/// those inventory names, or Add throws.
		/// </summary>
		public bool Save(GameState obj)
		{
			SaveInventoryItems(obj);
			SaveCraftingProgress(obj);
			SaveSortableItems(obj);
			SaveUnlockedHistoricalPages(obj);
			
			return true;
		}

		/// <summary>
		/// Records only the CraftingItems in PlayerInventory whose progress is non-zero.
		/// Zero-progress items are left out, and LoadCraftingProgress then leaves them untouched.
		/// Two items with the same Name would make Dictionary.Add throw.
		/// </summary>
		private void SaveCraftingProgress(GameState obj)
		{
			var items = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").Items;
			var craftingItemsProgress = new Dictionary<string, int>();

			foreach (var item in items)
			{
				if (item is CraftingItem craftingItem && craftingItem.Progress != 0)
				{
					craftingItemsProgress.Add(craftingItem.Name, craftingItem.Progress);
				}
			}
			
			obj.CraftingItemProgress = craftingItemsProgress;
		}
		
		/// <summary>
		/// Stores an item only when both DayAcquired and AcquiredNumberInDay are non-zero, keyed by
		/// item name. For example, an item acquired on day 3 as the 2nd of that day is saved as (3,
		/// 2), while an item with day 0 is skipped.
		/// </summary>
		private void SaveSortableItems(GameState obj)
		{
			var items = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").Items;
			var sortableItemsAcquiredTime = new Dictionary<string, SortableGameItemData>();

			foreach (var item in items)
			{
				if (item is ISortableItem sortableItem && sortableItem.DayAcquired != 0 && sortableItem.AcquiredNumberInDay != 0)
				{
					sortableItemsAcquiredTime.Add(item.Name, new SortableGameItemData(sortableItem.DayAcquired, sortableItem.AcquiredNumberInDay));
				}
			}
			
			obj.SortableItemsAcquiredTime = sortableItemsAcquiredTime;
		}

		/// <summary>
		/// Visits every GameInventory key in MyChildRules and stores its item counts only when
		/// there are any. Empty inventories are therefore absent from the save, and
		/// LoadInventoryItems does not override them.
		/// </summary>
		private void SaveInventoryItems(GameState obj)
		{
			foreach (var inventoryName in GameRules<MyChildRules>.Instance.GetKeys<GameInventory>())
			{
				var inventoryItems = GameRules<MyChildRules>.Get<GameInventory>(inventoryName).GetInventoryItemCount();
				if (inventoryItems.Count != 0)
				{
					obj.InventoryItems.Add(inventoryName, inventoryItems);
				}
			}
		}
		
		/// <summary>
		/// Saves the rule keys of PageRules that are HistoricalBook instances and currently
		/// unlocked. Other PageRule kinds are never written.
		/// </summary>
		private void SaveUnlockedHistoricalPages(GameState obj)
		{
			var keys = GameRules<MyChildRules>.Instance.GetKeys<PageRule>();
			var unlockedBookNames = new List<string>();
			
			foreach (var key in keys)
			{
				var rule = GameRules<MyChildRules>.Get<PageRule>(key);
				
				if (rule is HistoricalBook book && book.IsUnlocked)
				{
					unlockedBookNames.Add(key);
				}
			}

			obj.UnlockedPageRules = unlockedBookNames;
		}

		/// <summary>
		/// Picks a loader by the save's data-model version. Version 0 restores only crafting
		/// progress and acquisition timing, 1 restores everything and then patches global
		/// properties, and 2 restores everything. Any other version is logged and returns true
		/// without restoring anything.
		/// </summary>
		public bool Load(GameState obj, int savefileDataModelVersion)
		{
			switch (savefileDataModelVersion)
			{
				case 0:
					return LoadV0(obj);
				case 1:
					return LoadV1(obj);
				case 2:
					return LoadV2(obj);
				default:
					Log.Error("Save", $"Save version not supported: {savefileDataModelVersion}");
					return true;
			}
		}
		
		/// <summary>
		/// Any exception from either step is caught, logged and reported as false. Steps that ran
		/// before the throw stay applied.
		/// </summary>
		private bool LoadV0(GameState obj)
		{
			try
			{
				LoadCraftingProgress(obj);
				LoadSortableItems(obj);
				return true;
			}
			catch (Exception e)
			{
				Log.Error("Load", $"Failed to load GameManager GameState: {e.Message}\n{e.Message}");
				return false;
			}
		}

		private bool LoadV1(GameState obj)
		{
			try
			{
				// Inventories are overridden first. The crafting and sortable loaders then walk
				// whatever Items PlayerInventory holds after that override.
				LoadInventoryItems(obj);
				LoadCraftingProgress(obj);
				LoadSortableItems(obj);
				LoadUnlockedHistoricalPages(obj);
				// The patch runs only after every load step succeeded; an exception in an earlier
				// step skips it.
				PatchV1ToV2(obj);
				return true;
			}
			catch (Exception e)
			{
				Log.Error("Load", $"Failed to load GameManager GameState: {e.Message}\n{e.Message}");
				return false;
			}
		}
		
		/// <summary>
		/// Adds default-valued global properties that a version 1 save may lack. A property that
		/// already exists keeps its saved value and only logs a warning, so running the patch twice
		/// changes nothing. The GameState argument is not read; the patch works only on
		/// GlobalProperties.
		/// </summary>
		private void PatchV1ToV2(GameState obj)
		{
			var missingProperties = new List<GameProperty>();
			missingProperties.Add(new GameProperty("SnowmanDayPlaced", 0));
			missingProperties.Add(new GameProperty("DaySpawnedSquirrel", 0));
			missingProperties.Add(new GameProperty("DaySpawnedDeer", 0));
			missingProperties.Add(new GameProperty("DaySpawnedHeron", 0));
			missingProperties.Add(new GameProperty("DaySpawnedDucks", 0));
			missingProperties.Add(new GameProperty("DaySpawnedFox", 0));
			missingProperties.Add(new GameProperty("LastPineconeCollectedSeason", string.Empty));
			missingProperties.Add(new GameProperty("CanPickupSwingCraftingItem", false));
			missingProperties.Add(new GameProperty("NewspaperCraftingPieces", 0));
			missingProperties.Add(new GameProperty("IsBoatInForest", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterSkippingStonesRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterFishingRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterInTheForestRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterSwingRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterWastePaperBasketRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterAdoptionFileTranslationsRan", false));
			missingProperties.Add(new GameProperty("HasTutorialRemasterPictureFramesRan", false));
			missingProperties.Add(new GameProperty("ShowAuntOutside", false));
			Log.InfoRelease(Log.LogVerbosity.Verbose, "Load", $"Prepared {missingProperties.Count} new properties to patch into savefile");
			// Counts only newly added properties for the final log line. For example, if 3 of the
			// 18 prepared properties already exist, 15 are reported.
			var debugCountOfInjectedProperties = 0;
			foreach (var missingProperty in missingProperties)
			{
				if (GlobalProperties.Contains(missingProperty.Name))
				{
					Log.Warn(Log.LogVerbosity.Verbose, "Load", $"Already found existing property {missingProperty.Name} in save-file");
					continue;
				}
				GlobalProperties.Add(missingProperty);
				Log.InfoRelease(Log.LogVerbosity.Verbose, "Load", $"Patching property {missingProperty.Name} into save-file");
				debugCountOfInjectedProperties++;
			}
			Log.InfoRelease(Log.LogVerbosity.Verbose, "Load", $"Successfully patched {debugCountOfInjectedProperties} new properties into existing savefile");
		}
		
		/// <summary>
		/// Runs the same restore sequence as version 1, without the property patch.
		/// </summary>
		private bool LoadV2(GameState obj)
		{
			try
			{
				LoadInventoryItems(obj);
				LoadCraftingProgress(obj);
				LoadSortableItems(obj);
				LoadUnlockedHistoricalPages(obj);
				return true;
			}
			catch (Exception e)
			{
				Log.Error("Load", $"Failed to load GameManager GameState: {e.Message}\n{e.Message}");
				return false;
			}
		}
		
		/// <summary>
		/// Walks PlayerInventory items rather than the saved dictionary, so a saved name with no
		/// matching item is silently ignored. A saved name whose item is not a CraftingItem is
		/// logged and skipped.
		/// </summary>
		private void LoadCraftingProgress(GameState obj)
		{
			var items = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").Items;

			foreach (var item in items)
			{
				if (!obj.CraftingItemProgress.ContainsKey(item.Name))
				{
					continue;
				}

				if (!(item is CraftingItem craftingItem))
				{
					Log.Error("Have recording of crafting item with progress value but unable to convert to CraftingItem");
					continue;
				}

				craftingItem.SetProgress(obj.CraftingItemProgress[item.Name]);
			}
		}
		
		/// <summary>
		/// Mirrors LoadCraftingProgress: it walks PlayerInventory, ignores items with no saved
		/// entry, and logs and skips items that are not ISortableItem.
		/// </summary>
		private void LoadSortableItems(GameState obj)
		{
			var items = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").Items;

			foreach (var item in items)
			{
				if (!obj.SortableItemsAcquiredTime.ContainsKey(item.Name))
				{
					continue;
				}

				if (!(item is ISortableItem sortableItem))
				{
					Log.Error("Have recording of crafting item with progress value but unable to convert to CraftingItem");
					continue;
				}

				// Both halves of the saved SortableGameItemData are written back onto the item.
				sortableItem.DayAcquired = obj.SortableItemsAcquiredTime[item.Name].DayAcquired;
				sortableItem.AcquiredNumberInDay = obj.SortableItemsAcquiredTime[item.Name].AcquiredNumberInDay;
			}
		}

		/// <summary>
		/// Iterates the saved dictionary, so inventories absent from the save keep their current
		/// contents. A saved inventory name missing from MyChildRules is logged and skipped rather
		/// than failing the load.
		/// </summary>
		private void LoadInventoryItems(GameState obj)
		{
			foreach (var keyToItemsPair in obj.InventoryItems)
			{
				var inventoryName = keyToItemsPair.Key;
				var itemCounts = keyToItemsPair.Value;

				if (!GameRules<MyChildRules>.Contains<GameInventory>(inventoryName))
				{
					Log.Error("Storage", $"Was unable to find inventory {inventoryName} from MyChildRules, skipping populating it");
					continue;
				}
				
				GameRules<MyChildRules>.Get<GameInventory>(inventoryName).OverrideInventory(itemCounts);
			}
		}
		
		/// <summary>
		/// Unlocks each saved book through UnlockFromSave. Names missing from MyChildRules, or
		/// naming a PageRule that is not a HistoricalBook, are logged and skipped.
		/// </summary>
		private void LoadUnlockedHistoricalPages(GameState obj)
		{
			foreach (var pageRuleName in obj.UnlockedPageRules)
			{
				if (!GameRules<MyChildRules>.Contains<PageRule>(pageRuleName))
				{
					Log.Error("Storage", $"Page rule named \"{pageRuleName}\" doesn't exist in MyChildRules. Skipping");
					continue;	
				}
				
				var pageRule = GameRules<MyChildRules>.Get<PageRule>(pageRuleName);
				
				if (!(pageRule is HistoricalBook))
				{
					Log.Error("Storage", $"Had saved PageRule \"{pageRuleName}\" which isn't a HistoricalBook, but {pageRule.GetType()}. Skipping");
					continue;	
				}

				(pageRule as HistoricalBook).UnlockFromSave();
			}
		}

		private void OnAutoSave()
		{
		}

		/// <summary>
		/// Registers this instance with Game and sets the frame rate target to TargetFPS.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();
			Game.Register(this);
			Application.targetFrameRate = TargetFPS;
		}


		/// <summary>
		/// Reads the derived style, defaulting to Hopeful when unset, and the three strengths,
		/// defaulting to 0. For example, Open with strengths 1.5, 0 and 2 produces "Parenting style
		/// is Open: Authoritative - 1.5, Hopeful - 0, Open - 2".
		/// </summary>
		public string GetParentingStatistics()
		{
			return string.Format(ParentingStatisticsFormat, 
				GlobalProperties.Get<ParentingStyle>("Parenting", ParentingStyle.Hopeful),
				GlobalProperties.Get<float>("Authoritative", 0f),
				GlobalProperties.Get<float>("Hopeful", 0f),
				GlobalProperties.Get<float>("Open", 0f));
		}

		/// <summary>
		/// Derives Parenting from the three strengths: a style wins only when it exceeds both
		/// others, and every tie falls to Open. For example, Authoritative 2, Hopeful 2 and Open 1
		/// give Open, because neither leader beats the other. float.Epsilon is the smallest
		/// positive float, so for ordinary values adding it changes nothing and the checks act as
		/// strict greater-than. The property argument is not read.
		/// </summary>
		private void RegisterOnParentingStrengthChange(GameProperty property)
		{
			var authoritative = GlobalProperties.Get<float>("Authoritative", 0f);
			var hopeful = GlobalProperties.Get<float>("Hopeful", 0f);
			var open = GlobalProperties.Get<float>("Open", 0f);

			if (authoritative > open + float.Epsilon && authoritative > hopeful + float.Epsilon)
			{
				GlobalProperties.Set("Parenting", ParentingStyle.Authoritative);
			}
			else if (hopeful > authoritative + float.Epsilon && hopeful > open + float.Epsilon)
			{
				GlobalProperties.Set("Parenting", ParentingStyle.Hopeful);	
			}
			else
			{
				GlobalProperties.Set("Parenting", ParentingStyle.Open);
			}
		}

		/// <summary>
		/// Builds a new DialogueSettings object, with every executor, on each read.
		/// GetContextualTextsLocalisationContext and DialogueGetsContextualText call it only to
		/// read GameDataSettings.Keys.
		/// </summary>
		public static DialogueSettings Settings
		{
			get
			{
				var settings = new DialogueSettings();
				settings.CoroutineSettings.AddCoroutine("MAIL", new TagExecutionerMail());
				settings.CoroutineSettings.AddCoroutine("SHOW", new NotificationTagExecution());
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("show", Macro.Panel.Show, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("hide", Macro.Panel.Hide, 2, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("toggle", Macro.Panel.Toggle, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fire", Macro.Event.Fire, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fireASAP", Macro.Event.FireASAP, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("log", Macro.Util.Log, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("add", Macro.MultiPurpose.Add, 3, 4));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("start", Macro.ActivityMacro.Start, 3, 4));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("silentAdd", Macro.MultiPurpose.SilentAdd, 3, 4));
				// Registers "set" as a WaitForExecutor whose predicate holds while args[1] matches
				// "Motion" through EqualsInvariantLower and Live2DController still has motions
				// queued. SetWaitForDialogue swaps this same registration at runtime.
				settings.MacroSettings.AddMacroExecutor(new WaitForExecutor("set", Macro.Dialogue.Set, args =>
					args[1].EqualsInvariantLower("Motion") && Live2DController.AreMotionsQueued, 4, 5, true));
				// The "ignore" macro is bound to a handler that does nothing.
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("ignore", (args) => { }, 1));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("remove", Macro.MultiPurpose.Remove, 3, 4));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("lock", Macro.Navigation.Lock, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("goto", Macro.Navigation.GoTo, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unlock", Macro.Navigation.Unlock, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unlockonly", Macro.Navigation.UnlockOnly, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("spawn", Macro.Spawn.SpawnItem, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("SpawnAnimal", Macro.Spawn.SpawnAnimal, 1));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("despawn", Macro.Spawn.DespawnItem, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("play", Macro.MultiPurpose.Play, 2, 4));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fade", Macro.MultiPurpose.Fade, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("stop", Macro.MultiPurpose.Stop, 2, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("major", Macro.MultiPurpose.Major, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("prompt", Macro.Event.Prompt, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("break", Macro.GameItemMacro.Break, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("equip", Macro.GameItemMacro.Equip, 2));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unequip", Macro.GameItemMacro.Unequip, 2));
				settings.MacroSettings.AddMacroExecutor(new WaitForNotificationExecutor("queue", 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("paramDirectly", Macro.Live2D.ParamDirectly, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("achievementUpdate", Macro.Achievement.UpdateStat, 3));
				settings.MacroSettings.AddMacroExecutor(new MacroExecutor("achievementSet", Macro.Achievement.SetStat, 3));
				// The '%' replacer resolves contextual dialogue text, reverse-maps it to a
				// localisation key and supports a LocContext parameter. The '&' replacer inserts a
				// global property's value.
				var dataReplacer = new DataReplacer(DialogueGetsContextualText, GetContextualLocalisationKey);
				dataReplacer.AddParameterGetter(GetContextualParameterReplacer);
				settings.GameDataSettings.AddDataReplacer('%', dataReplacer);
				settings.GameDataSettings.AddDataReplacer('&', DialogueGetsPropertyValue);
				// HasItem and HasItems share one handler, as do the label and buff pairs; they
				// differ only in the numbers passed at registration.
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasItem", HasItems, 1));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasItems", HasItems, 1, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyItem", HasAnyItems, 2, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasLabel", HasLabels, 1));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasLabels", HasLabels, 1, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyLabel", HasAnyLabel, 2, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasBuff", HasTrait, 1));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasBuffs", HasTrait, 1, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyBuff", HasAnyTrait, 2, 5));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasTime", HasTime));
				settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasWorkroomWork", HasWorkroomWork));
				
				return settings;
			}
		}

        /// <summary>
        /// Each predicate tests the property for a single enum value through HasValue.
        /// </summary>
        public bool IsChildAwayStateIll(PRIBEVAN.GameProperty property)
        {
            return property.HasValue<AwayState>(AwayState.Ill);
        }

        public bool IsChildAwayStateAvailable(PRIBEVAN.GameProperty property)
		{
			return property.HasValue<AwayState>(AwayState.Available);
		}
		
		public bool IsChildInteractionStateSleeping(PRIBEVAN.GameProperty property)
		{
			return property.HasValue<InteractionState>(InteractionState.Sleeping);
		}

		/// <summary>
		/// Swaps the live "set" macro on DialogueService's current settings. True installs the
		/// waiting variant, identical to the one in Settings. False installs a plain MacroExecutor
		/// that does not wait for queued motions.
		/// </summary>
		public void SetWaitForDialogue(bool value)
		{
			if (value)
			{
				DialogueService.Instance.Settings.MacroSettings.ReplaceMacroExecutor(new WaitForExecutor("set", Macro.Dialogue.Set, args =>
					args[1].EqualsInvariantLower("Motion") && Live2DController.AreMotionsQueued, 4, 5, true));
			} else
			{
				DialogueService.Instance.Settings.MacroSettings.ReplaceMacroExecutor(new MacroExecutor("set", Macro.Dialogue.Set, 4, 5));
			} 
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			// Installs a freshly built Settings bundle as the service's settings.
			DialogueService.Instance.Settings = Settings;
		}

		/// <summary>
		/// Returns early, skipping all setup, when only one scene is loaded. Otherwise it hooks the
		/// pre-autosave event, sets the touch mode, seeds the parenting strengths, and registers
		/// property listeners and dialogue restrictions.
		/// </summary>
		protected override void OnGameLoaded()
		{
			if (SceneManager.sceneCount == 1)
			{
				Log.Error("Game", "No scenes are loaded except the game manager - this is expected to be in an empty gamelogic scene");
				return;
			}
			
			Game.Find<SceneLoader>().RegisterForPreAutoSaveEvent(OnAutoSave);
			SetupLive2D();
			// Only Authoritative is checked. A save that already has it keeps all three loaded
			// values, so this seed never overwrites loaded strengths.
			if (!GlobalProperties.Has("Authoritative"))
			{
				GlobalProperties.Set("Authoritative", 0f);
				GlobalProperties.Set("Open", 0f);
				GlobalProperties.Set("Hopeful", 0f);
			}

			GlobalProperties.Register("Place", OnPlaceChanged);
			// Each time the game loads, any loaded ChildLocation is overwritten with LivingRoom.
			GlobalProperties.Set("ChildLocation", "LivingRoom");
			GlobalProperties.Register("ChildLocation", (childLocation) => OnChildLocationChanged(childLocation));
			GlobalProperties.Register("ChildAwayState", OnChildAwayStateChanged);
			GlobalProperties.Register("Chapter", _ => PRIBEVAN.Dialogue.ClearStatistics());
			// Each restriction is a bool callback. CanDialogueRun checks four of the same
			// conditions directly, but not navigation loading, drawing display or ball play.
			DialogueService.Instance.restrictions.Add(IsLive2DActive);
			DialogueService.Instance.restrictions.Add(IsChildPresent);
			DialogueService.Instance.restrictions.Add(CanTalkToChild);
			DialogueService.Instance.restrictions.Add(IsChildPassive);
			DialogueService.Instance.restrictions.Add(IsNavigationNotDynamicallyLoading);
			DialogueService.Instance.restrictions.Add(NotShowingDrawing);
			DialogueService.Instance.restrictions.Add(NotPlayingWithBall);
		}
		
		public static void SetIsFindableDrawingBeingShown(bool value)
		{
			_isFindableDrawingBeingShown = value;
		}

		public static bool IsFindableDrawingBeingShown()
		{
			return _isFindableDrawingBeingShown;
		}
		public static void SetIsBallBeingPlayedWith(bool value)
		{
			_isBallBeingPlayedWith = value;
		}

		public static bool IsBallBeingPlayedWith()
		{
			return _isBallBeingPlayedWith;
		}

		private bool IsNavigationNotDynamicallyLoading()
		{
			return !Navigation.IsNavigationSwitchInProgress();
		}

		private bool NotPlayingWithBall()
		{
			return !IsBallBeingPlayedWith();
		}
		
		private bool NotShowingDrawing()
		{
			return !IsFindableDrawingBeingShown();
		}
		
		public bool CanDialogueRun()
		{
			return IsLive2DActive() && IsChildPresent() && CanTalkToChild() && IsChildPassive();
		}

		/// <summary>
		/// Caches the new place for IsChildPresent and forwards it to SubRoomManager.
		/// </summary>
		private void OnPlaceChanged(GameProperty place)
		{
			_currentLocation = place.Get<string>();
			SubRoomManager.instance.ChangedPlace(_currentLocation);
		}

		private void OnChildLocationChanged(GameProperty childLocation)
		{
			_childLocation = childLocation.Get<string>();
		}

		private void OnChildAwayStateChanged(GameProperty childAwayState)
		{
			_childAwayState = childAwayState.Get<AwayState>();
		}
		
		public bool IsChildPassive()
		{
			return true;
		}

		/// <summary>
		/// Cached copies of the Place, ChildLocation and ChildAwayState properties, updated only by
		/// the listeners registered in OnGameLoaded. SerializeField makes them visible in the
		/// inspector.
		/// </summary>
		[SerializeField]
		private string _currentLocation;
		[SerializeField]
		private string _childLocation;
		[SerializeField]
		private AwayState _childAwayState;
		/// <summary>
		/// Found lazily through Game.Find by IsLive2DActive, FindPanelForLive2DInScene and
		/// DisconnectLive2DFromCurrentPanel.
		/// </summary>
		private Live2DRepositioner _live2DRepositioner;
		
		/// <summary>
		/// Returns false when the repositioner, its current panel or that panel's CanvasGroup is
		/// missing. Otherwise it is true only when the group's alpha is above 0.95 and the panel is
		/// active in the hierarchy. For example, alpha 0.95 counts as inactive and 0.96 as active.
		/// </summary>
		public bool IsLive2DActive()
		{
			var isActive = true;

			if (_live2DRepositioner == null)
			{
				_live2DRepositioner = Game.Find<Live2DRepositioner>();
			}

			if (_live2DRepositioner == null || _live2DRepositioner.CurrentLive2DPanel == null || _live2DRepositioner.CurrentLive2DPanel.CanvasGroup == null)
			{
				return false;
			}
			if (_live2DRepositioner.CurrentLive2DPanel.CanvasGroup.alpha <= 0.95f)
			{
				isActive = false;
			}

			if (!_live2DRepositioner.CurrentLive2DPanel.gameObject.activeInHierarchy)
			{
				isActive = false;
			}

			return isActive;
		}

		/// <summary>
		/// Compares the cached child location with the cached place using string equality. If
		/// neither listener has fired yet, both are null and the child counts as present.
		/// </summary>
		public bool IsChildPresent()
		{
			var hasMatchingLocations = true;
			if (_childLocation != _currentLocation)
			{
				hasMatchingLocations = false;
			}

			return hasMatchingLocations;
		}

		/// <summary>
		/// Blocks four away states; every other AwayState, including Ill, allows talking.
		/// </summary>
		public bool CanTalkToChild()
		{
			return _childAwayState != AwayState.HideAndSeek &&
			       _childAwayState != AwayState.UnderBed &&
			       _childAwayState != AwayState.PlayingWithFriends &&
			       _childAwayState != AwayState.School;
		}

		/// <summary>
		/// True while at least one minor period remains free after mandatory activities are
		/// excluded.
		/// </summary>
		public static bool HasTime(DialogueEvaluator evaluator)
		{
			return PRIBEVAN.ActivityService.Instance.MinorPeriodsFreeExcludingMandatoryActivities > 0;
		}
		
		public static bool HasWorkroomWork(DialogueEvaluator evaluator)
		{
			// The type pattern fails both for a missing rule and for a non-DocumentInventory, and
			// both cases return false.
			if (GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory") is DocumentInventory workroomRule)
			{
				return workroomRule.HaveDueDateDocuments();
			}
			return false;
		}
        
		/// <summary>
		/// Looks up the day setup for startDate. When found, it optionally runs the day's direct
		/// start macros and then moves the date to the config's Day. Returns false and changes
		/// nothing when no setup exists.
		/// </summary>
		public bool StartAtSpecificDay(int startDate, bool useDirectStartMacros, bool loadDayConfig)
		{
			if (GameTimeService.Instance.TryGetDaySetup(startDate, out var dayConfig, out _))
			{
				if (useDirectStartMacros)
				{
					dayConfig.TryRunDirectStartMacros();
				}
                
				GameTimeService.Instance.UpdateDate(dayConfig.Day, loadDayConfig, true);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// A subject is in context when the global property named by subjectID holds a non-empty
		/// string.
		/// </summary>
		public static bool IsEvaluatorInContext(string subjectID)
		{
			return !string.IsNullOrEmpty(GlobalProperties.Get<string>(subjectID, null));
		}
		
		/// <summary>
		/// Resolves the name stored in the subjectID property: LastActivity is looked up as an
		/// Activity, and any other subject as a GameItem. Returns false, with labelled null, when
		/// the property is empty, no GameItem has that name, or the rule does not implement
		/// ILabelled.
		/// </summary>
		public static bool TryGetLabelledRule(string subjectID, out ILabelled labelled)
		{
			var itemName = GlobalProperties.Get<string>(subjectID, null);
			PRIBEVAN.Storage.AbstractRule rule = null;
			labelled = null;

			if (string.IsNullOrEmpty(itemName))
			{
				Log.Warn("Evaluator", $"subject ID was null returning false, out of context");
				return false;
			}
			
			if (subjectID == "LastActivity")
			{
				rule = GameRules<MyChildRules>.Get<Activity>(itemName);
			}
			else if (GameRules<MyChildRules>.Contains<GameItem>(itemName))
			{
				rule = GameRules<MyChildRules>.Get<GameItem>(itemName);
			}
			else
			{
				Log.Error("Evaluator", $"Label Evaluator is not implemented for the subject: {subjectID}");
				return false;
			}
			
			labelled = rule as ILabelled;
			Log.ErrorIf("Evaluator", labelled == null, $"Subject '{subjectID}' did not implement the interface '{(typeof(ILabelled)).Name}' Subject was of type: {(rule?.GetType())?.Name}");
			return rule is ILabelled;
		}

		public static bool HasAnyItems(DialogueEvaluator evaluator)
		{
			return HasItems_Internal(evaluator, false);
		}		
		public static bool HasItems(DialogueEvaluator evaluator)
		{
			return HasItems_Internal(evaluator);
		}

		/// <summary>
		/// Chooses the inventory from SubjectID: empty or "Inventory" means PlayerInventory, "Shop"
		/// means ShopInventory, and anything else is a GameInventory of that name. Parameters that
		/// are not GameItem rules are ignored. With requiresAllItems, a missing item returns false
		/// at once. The result is true only if at least one recognised item is held. For example,
		/// with parameters A and B and only A held, HasItems is false and HasAnyItems is true.
		/// </summary>
		private static bool HasItems_Internal(DialogueEvaluator evaluator, bool requiresAllItems = true)
		{
			GameInventory inventory = null;
			if (string.IsNullOrEmpty(evaluator.SubjectID) || evaluator.SubjectID.Equals("Inventory", StringComparison.OrdinalIgnoreCase))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
			}
			else if (evaluator.SubjectID.Equals("Shop", StringComparison.OrdinalIgnoreCase))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
			}
			else if (GameRules<MyChildRules>.Contains<GameInventory>(evaluator.SubjectID))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>(evaluator.SubjectID);
			}
			else
			{
				Log.Error("Dialogue", 
					$"Unrecognised inventory subject in evaluator: {evaluator.FunctionName} using:{evaluator.GetType().Name}");
				return false;
			}

			var hasItem = false;
			foreach (var parameter in evaluator.Parameters)
			{
				if (GameRules<MyChildRules>.Contains<GameItem>(parameter))
				{
					if (!inventory.HaveItem(parameter))
					{
						if (requiresAllItems)
						{
							return false;
						}
					}
					else
					{
						hasItem = true;
					}
				}
			}
			return hasItem;
		}

		/// <summary>
		/// Label matching ignores case; an unresolved subject is logged and gives false.
		/// </summary>
		private static bool HasLabels(DialogueEvaluator evaluator)
		{
			if (TryGetLabelledRule(evaluator.SubjectID, out var classifiedRule))
			{
				return classifiedRule.HasAllLabels(evaluator.Parameters, StringComparison.OrdinalIgnoreCase);
			}
			Log.Error("Dialogue", $"Evaluator '{evaluator.FunctionName}' failed. Invalid parameters, see previous errors");
			return false;
		}
		
		private static bool HasAnyLabel(DialogueEvaluator evaluator)
		{
			if (TryGetLabelledRule(evaluator.SubjectID, out var classifiedRule))
			{
				return classifiedRule.HasAnyLabels(evaluator.Parameters, StringComparison.OrdinalIgnoreCase);
			}
			Log.Error("Dialogue", $"Evaluator '{evaluator.FunctionName}' failed. Invalid parameters, see previous errors");
			return false;
		}

		/// <summary>
		/// Every parameter must be a known trait that the character has, directly or through a
		/// label. An unknown trait name is logged and fails the whole check, and an empty list
		/// returns true.
		/// </summary>
		private static bool HasTrait(DialogueEvaluator evaluator)
		{
			foreach (var parameter in evaluator.Parameters)
			{
				if (!GameRules<MyChildRules>.Contains<Trait>(parameter))
				{
					Log.Error("Dialogue", $"Trait does not exist: {parameter}");
					return false;
				}
				if (!CharacterMoodMatrix.Instance.HasTraitOrTraitWithLabel(parameter))
				{
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Unlike HasTrait, unknown traits are logged and skipped. Returns true at the first trait
		/// the character has, and false for an empty list.
		/// </summary>
		private static bool HasAnyTrait(DialogueEvaluator evaluator)
        {
            foreach (var parameter in evaluator.Parameters)
            {
                if (!GameRules<MyChildRules>.Contains<Trait>(parameter))
                {
                    Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}Trait does not exist: {parameter}");
                }
                else if (CharacterMoodMatrix.Instance.HasTraitOrTraitWithLabel(parameter))
                {
                    return true;
                }
            }
			return false;
		}

		/// <summary>
		/// Returns the dialogue chosen by the VariantDialogue rule named by key.
		/// </summary>
		private static string DialogueGetsVariantText(string key)
		{
			return GameRules<MyChildRules>.Get<VariantDialogue>(key).GetDialogue();
		}

		/// <summary>
		/// Fills the caller's dictionaries with every text a contextual rule can produce. An
		/// unlocalised rule adds one related entry mapping key to the prefixed key, such as
		/// "%Greeting". A localised rule adds one related entry per LocContext, keyed key=context.
		/// Only when there are no contexts are the raw texts added as exclusive entries keyed
		/// key=text. Dictionary.Add throws on a key that is already present.
		/// </summary>
		public static bool DialogueGetsAllContextualText(char charPrefix, string key, 
			Dictionary<string, string> exclusiveTexts, Dictionary<string, string> relatedTexts)
		{
			var rule = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (rule != null)
			{
				if (!rule.IsLocalised)
				{
					relatedTexts.Add(key, charPrefix + key);
					return true;
				}
				
				var textIndex = 0;
				foreach (var context in rule.LocContexts)
				{
					var text = rule.GetTextAt(textIndex);
					relatedTexts.Add(key + "=" + context, text);
					textIndex++;
				}

				if (textIndex == 0)
				{
					foreach (var text in rule.Text)
					{
						exclusiveTexts.Add(key + "=" + text, text);
					}
				}
			}
			else
			{
				Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}Referenced contextual dialogue'{key}' is using an unlocalised readable string. Expected a decimal or integer value");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reverse lookup from a produced contextual text to its identifier in the rule. Logs the
		/// rule's texts and returns an empty string when no identifier matches.
		/// </summary>
		private static string GetContextualTextID(string unprefixedContextualKey, string contextualText)
		{
			var rule = GameRules<MyChildRules>.Get<ContextualDialogue>(unprefixedContextualKey);
			if (rule != null)
			{
				var key = rule.GetIdentifierOf(contextualText);
				if (string.IsNullOrEmpty(key))
				{
					Log.Error($"Could not find identifier of contextual text '{contextualText}' in contextual dialogue: " +
					          $"{unprefixedContextualKey}'. Texts were:\n{string.Join("\n", rule.Text.ToArray())}");
					return string.Empty;
				}
				return key;
			}
			Log.Error($"Could reversal contextual replacement, skipping word: '{unprefixedContextualKey}'. Closest match logged above");
			return string.Empty;
		}
		
		/// <summary>
		/// Same reverse lookup, but returns the localisation identifier; the '%' replacer uses it.
		/// </summary>
		private static string GetContextualLocalisationKey(string unprefixedContextualKey, string contextualText)
		{
			var rule = GameRules<MyChildRules>.Get<ContextualDialogue>(unprefixedContextualKey);
			if (rule != null)
			{
				var key = rule.GetLocalisationIdentifierOf(contextualText);
				if (string.IsNullOrEmpty(key))
				{
					Log.Error($"Could not find identifier of contextual text '{contextualText}' in contextual dialogue: " +
					          $"{unprefixedContextualKey}'. Texts were:\n{string.Join("\n", rule.Text.ToArray())}");
					return string.Empty;
				}
				return key;
			}
			Log.Error($"Could reversal contextual replacement, skipping word: '{unprefixedContextualKey}'. Closest match logged above");
			return string.Empty;
		}

		private static string GetContextualParameterReplacer(string key, string paramName)
		{
			if (paramName == "LocContext")
			{
				return GetContextualTextsLocalisationContext(key);
			}
			Log.Error($"No parameter for: {paramName}");
			return string.Empty;
		}

		/// <summary>
		/// Cuts the key at the first registered data-replacer character before lookup. For example,
		/// with '&amp;' registered, "Greeting&amp;Day" becomes "Greeting". Returns the first
		/// LocContext, an empty string when there are none, and a single space when no rule exists.
		/// </summary>
		private static string GetContextualTextsLocalisationContext(string key)
		{
			var index = key.IndexOfAny(Settings.GameDataSettings.Keys);
			if (index != -1)
			{
				Log.Error($"Request for contextual sent a block: {key}");
				key = key.Substring(0, index);
			}

			var rule = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (rule != null)
			{
				if (rule.LocContexts.IsEnumerableNullOrEmpty())
				{
					return string.Empty;
				}
				return rule.LocContexts.First();
			}
			Log.Error($"Could not find contextual rule, skipping word: '{key}'. Closest match logged above");
			return " ";
		}

		/// <summary>
		/// Applies the same key trimming as the localisation context lookup, then asks the rule for
		/// its dialogue. A missing rule yields a single space.
		/// </summary>
		private static string DialogueGetsContextualText(string key)
		{
			var index = key.IndexOfAny(Settings.GameDataSettings.Keys);
			if (index != -1)
			{
				Log.Error($"Request for contextual sent a block: {key}");
				key = key.Substring(0, index);
			}
			
			var rule = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (rule != null)
			{
				return rule.GetDialogue();
			}
			Log.Error($"Could not find contextual rule, skipping word: '{key}'. Closest match logged above");
			return " ";
		}
		
		/// <summary>
		/// String and enum properties are refused with a placeholder; other types are inserted
		/// through ToString. Any exception during lookup, such as a missing name, yields "...".
		/// </summary>
		private static string DialogueGetsPropertyValue(string key)
		{
			try
			{
				if (GlobalProperties.Instance[key].Type == typeof(string) ||
				    GlobalProperties.Instance[key].Type.IsEnum)
				{
					Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}Referenced game property in '{key}' is using an unlocalised readable string. Expected a decimal or integer value");
					return "UNLOCALISED_STRING";
				}
				
				return GlobalProperties.Instance[key].Value.ToString();
			}
			catch
			{
				Log.Error("Dialogue", $"No game property exists with the name '{key}'");
				return "...";
			}
		}
		
		
		
		/// <summary>
		/// Detaches the character from the old panel before the time service learns the new area
		/// and a panel is found in the new scene.
		/// </summary>
		public void ChangedScreen(string sceneName)
		{
			DisconnectLive2DFromCurrentPanel();
			GameTimeService.Instance.UpdateArea(sceneName);
			FindPanelForLive2DInScene(sceneName);
		}

		public void FindPanelForLive2DInScene(string sceneName)
		{
			if (_live2DRepositioner == null)
			{
				_live2DRepositioner = Game.Find<Live2DRepositioner>();
			}
			
			_live2DRepositioner.ChangedScreen(sceneName);
		}

		public void DisconnectLive2DFromCurrentPanel()
		{
			if (_live2DRepositioner == null)
			{
				_live2DRepositioner = Game.Find<Live2DRepositioner>();
			}
			_live2DRepositioner.DisconnectLive2DFromCurrentPanel();
		}

		public void ChangedDay(string dayRuleName)
		{
		}

		public void OnLunchtime(ITimeEvent time)
		{
		}

		public void OnMessagePacket(PositionChanged data)
		{
		}

		/// <summary>
		/// Zero-pads value to numOfPrefixZeros characters, using MathExtensions.AbsLength as its
		/// length. For example, if AbsLength(7) is 1, width 3 gives "007". When the length exceeds
		/// the width, it logs and returns an empty string.
		/// </summary>
		private string ConvertIntegerToOrderableStringFormat(int value, int numOfPrefixZeros)
		{
			var numOfCharacters = MathExtensions.AbsLength(value);
			var numOfZerosToCreate = numOfPrefixZeros - numOfCharacters;
			if (numOfZerosToCreate < 0)
			{
				Log.Error("Utils", $"Number '{numOfCharacters}' is larger than the string format convention: {numOfPrefixZeros}");
				return string.Empty;
			}
			var tmpStringBuilder = new StringBuilder();
			for (int i = 0; i < numOfZerosToCreate; i++)
			{
				tmpStringBuilder.Append("0");
			}
			tmpStringBuilder.Append(value);
			return tmpStringBuilder.ToString();
		}

		private const int LengthOfStoryDayString = 3;
		private const string StoryDayNamingPrefix = "Story_Day_";
		
		/// <summary>
		/// For example, day 12 and node Intro give "Story_Day_012@Intro".
		/// </summary>
		private string GetDayEventName(int day, string nodeName)
		{
			var dateString = ConvertIntegerToOrderableStringFormat(day, LengthOfStoryDayString);
			return StoryDayNamingPrefix + dateString + "@" + nodeName;
		}
		
		private const string GlobalPromptsFilename = "GlobalPrompts";
		private const string RemasterDialogueFilename = "RemasterDialogue";

		/// <summary>
		/// Resolves the name through TryFindDayEvent on the singleton Instance. queueIfCantRun
		/// chooses FireASAP over Fire, and this object is passed as the sender. Returns false
		/// without firing when no event exists.
		/// </summary>
		public bool TryRunPrompt(string promptName, bool queueIfCantRun = true)
		{
			if (GameManager.Instance.TryFindDayEvent(promptName, out var dayEventName))
			{
				if (queueIfCantRun)
				{
					GameEventService.FireASAP(dayEventName, this);
				}
				else
				{
					GameEventService.Fire(dayEventName, this);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks three candidates in order: the event for the current Day property (default 0),
		/// then "GlobalPrompts@name", then "RemasterDialogue@name". On failure the out value still
		/// holds the day-specific name rather than null.
		/// </summary>
		public bool TryFindDayEvent(string name, out string fullEventName)
		{
			var day = GlobalProperties.Get("Day", 0);
			var dayEventName = this.GetDayEventName(day, name);
			var globalPromptName = $"{GlobalPromptsFilename}@{name}";
			var globalDaySetPromptName = $"{RemasterDialogueFilename}@{name}";
			if (GameEventService.Exists(dayEventName))
			{
				fullEventName = dayEventName;
				return true;
			}
			else if (GameEventService.Exists(globalPromptName))
			{
				fullEventName = globalPromptName;
				return true;
			}
			else if (GameEventService.Exists(globalDaySetPromptName))
			{
				fullEventName = globalDaySetPromptName;
				return true;
			}
			fullEventName = dayEventName;
			return false;
		}
		
		/// <summary>
		/// Enables 2D touch mode when the main camera is orthographic and disables it otherwise.
		/// </summary>
		private void SetupLive2D()
		{
			if (Camera.main.orthographic)
			{
				LAppLive2DManager.Instance.SetTouchMode2D(true);
			}
			else
			{
				Debug.Log("\"Main Camera\" Projection : Perspective");
				LAppLive2DManager.Instance.SetTouchMode2D(false);
			}
		}
	}
}
