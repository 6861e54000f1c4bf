/*
 * Tests of scene command behaviours run inside a mini game. Each fact builds components with
 * Create or Add and fills their private fields by name through Set, as a scene would. It then runs
 * them and checks the effect. Counter commands append their name to a shared list, so the order in
 * which commands ran is compared as a list. Goal activities are driven by moving the pointer
 * through Input and running EngineLoop frames. Other facts cover item, property, navigation,
 * canvas, menu, sprite, panel, restriction, logic, event and repeat handlers, with results read
 * back from global properties and the player inventory.
 */
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The command handlers, handlers and goal commands a scene's objects hold, run in a game.</summary>
	[Collection("Engine")]
	public class CommandTests : MiniGameFixture
	{
		/// <summary>
		/// The player inventory is looked up by name on every use rather than stored.
		/// </summary>
		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);

		/// <summary>A command that counts its runs, as a scene's EventRunCommand calls a listener.</summary>
		static EventRunCommand Counter(string name, List<string> runs)
		{
			// A fresh UnityEvent with a single listener appends this command's name, so the list
			// shows which commands ran and in what order.
			var command = Add<EventRunCommand>(name);
			command.EventsOnRun = new UnityEvent();
			command.EventsOnRun.AddListener(() => runs.Add(name));
			return command;
		}

		/// <summary>
		/// An item missing from the count dictionary reads as 0, so removing the last one gives 0
		/// rather than a failed lookup.
		/// </summary>
		static int Count(string item) => Player.GetInventoryItemCount().TryGetValue(item, out var count) ? count : 0;

		static GamePropertyConditionalValue Is(string value) => new GamePropertyConditionalValue { Value = value };

		/// <summary>
		/// Spots are placed in the same units as Input.mousePosition, so pointer coordinates below
		/// compare directly with spot positions.
		/// </summary>
		static RectTransform Spot(string name, float x, float y)
		{
			var spot = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
			spot.position = new Vector3(x, y, 0f);
			return spot;
		}

		/// <summary>An activity screen's goal of the given kind, with the lists and events a scene sets.</summary>
		static GoalActivityCommand Goal(string mode, Component drag, Component target, List<CommandBehaviour> proc, System.Action<GoalActivityCommand> setup = null) =>
			Create<GoalActivityCommand>(mode + "Screen", g =>
			{
				// _runCommand chooses the goal kind by name. Every list and event is set empty
				// rather than left null. setup runs last so it can replace any of them.
				Set(g, "_runCommand", mode);
				Set(g, "_dragObject", drag.gameObject);
				Set(g, "_hitTestAgainstObject", target?.gameObject);
				Set(g, "ProcCommand", proc);
				Set(g, "FailedProcCommand", new List<CommandBehaviour>());
				foreach (var list in new[] { "ProcEvent", "SuccessRestriction", "FailureRestriction" }) Set(g, list, new List<string>());
				foreach (var e in new[] { "OnActivityStarted", "OnActivityEnded", "OnActivityCanceled" }) Set(g, e, new UnityEvent());
				setup?.Invoke(g);
			});

		/// <summary>The pointer at x, y, pressed or released if asked, for some frames.</summary>
		static void Pointer(float x, float y, bool? press = null, int frames = 1)
		{
			// The position is set before the button, so a press or release happens at the new
			// point. A null press leaves the button as it is, which is how drags and hovers are
			// made.
			Input.mousePosition = new Vector3(x, y, 0f);
			if (press != null) Input.SetMouseButton(0, press.Value);
			EngineLoop.RunFrames(frames);
		}

		[Fact]
		public void DroppedOrTappedOnItsTargetTheGoalRunsItsCommandsAndDroppedElsewhereItsFailedHandler()
		{
			var runs = new List<string>();
			var spoon = Spot("Spoon", 0f, 0f);
			var eat = Goal("DragAndDrop", spoon, Spot("Mouth", 100f, 100f), new List<CommandBehaviour> { Counter("Bite", runs) });
			((UnityEvent)typeof(GoalActivityCommand).GetField("OnActivityCanceled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(eat)).AddListener(() => runs.Add("Canceled"));
			// The failed handler sits on the goal's own object and is matched to it by the name
			// DragAndDropGoalCommand.
			Create<GoalFailedHandler>("Spilled", h =>
			{
				Set(h, "_goalName", "DragAndDropGoalCommand");
				Set(h, "Command", new List<CommandBehaviour> { Counter("Spilled", runs) });
			}, eat.gameObject);

			eat.Run();
			// The spoon is dropped at (120,110), near the mouth at (100,100): it stays where
			// dropped and Bite runs. The second drop, at (400,400), cancels the goal and runs
			// Spilled.
			Pointer(120f, 110f, true);
			Pointer(120f, 110f, false, 2);
			Assert.Equal(new Vector3(120f, 110f, 0f), spoon.position);
			eat.Run();
			Pointer(400f, 400f, true);
			Pointer(400f, 400f, false, 2);
			Assert.Equal(new[] { "Bite", "Canceled", "Spilled" }, runs);

			// A tap on the target runs the commands, one beside it not, until the goal is toggled off.
			runs.Clear();
			// Run toggles this goal. The first Run turns it on: a tap at the bell's x counts and a
			// tap 200 units away does not. The second Run turns it off, so the last tap is
			// ignored.
			var tap = Goal("TapOnObject", spoon, Spot("Bell", 700f, 100f), new List<CommandBehaviour> { Counter("Ring", runs) });
			void Tap(float x) { Pointer(x, 100f, true); Pointer(x, 100f, false); }
			tap.Run();
			Tap(700f);
			Tap(900f);
			tap.Run();
			Tap(700f);
			Assert.Equal(new[] { "Ring" }, runs);

			// Several targets fill over separate drops, each running its own command once.
			runs.Clear();
			// This goal has no single target, only a Bowl at x 300 and a Plate at x 500. A drop at
			// 310 fills the Bowl and runs Bowl then Served. A drop at 290 hits the already filled
			// Bowl and adds nothing. A drop at 510 fills the Plate.
			var serve = Goal("MultiDragAndDrop", spoon, null, new List<CommandBehaviour> { Counter("Served", runs) }, g =>
				Set(g, "MultiTargetsAndCommands", new List<GoalActivityCommand.TargetAndCommand>
				{
					new() { gameobject = Spot("Bowl", 300f, 100f).gameObject, commandBehaviour = Counter("Bowl", runs) },
					new() { gameobject = Spot("Plate", 500f, 100f).gameObject, commandBehaviour = Counter("Plate", runs) },
				}));
			foreach (var x in new[] { 310f, 290f, 510f })
			{
				serve.Run();
				Pointer(x, 100f, true);
				Pointer(x, 100f, false, 2);
			}
			Assert.Equal(new[] { "Bowl", "Served", "Plate", "Served" }, runs);

			// With a pad the spoon is carried over the targets; the last one ends the round, so the next run starts afresh.
			runs.Clear();
			// With useController on, the spoon is moved directly instead of by the pointer, and
			// two frames follow each move. Bowl and then Plate finish the round, so the next Run
			// starts a new round in which the Bowl counts again.
			ControllerSelector.instance.useController = true;
			void Carry(float x) { spoon.position = new Vector3(x, 100f, 0f); EngineLoop.RunFrames(2); }
			serve.Run();
			Carry(300f);
			Carry(500f);
			serve.Run();
			Carry(300f);
			Assert.Equal(new[] { "Bowl", "Served", "Plate", "Served", "Bowl", "Served" }, runs);

			// With a pad, the spoon carried onto the mouth is one drop: its commands run once and the run ends.
			runs.Clear();
			// The spoon rests on the mouth for five frames, and staying there must not repeat
			// Bite.
			eat.Run();
			spoon.position = new Vector3(100f, 100f, 0f);
			EngineLoop.RunFrames(5);
			Assert.Equal(new[] { "Bite" }, runs);
		}

		[Fact]
		public void HeldOverItsTargetTheGoalRunsItsCommandsUntilItsSuccessEventCanFireAndDraggedOverItCountsEachPass()
		{
			var runs = new List<string>();
			var comb = Spot("Comb", 0f, 0f);
			var hair = Spot("Hair", 100f, 100f);
			// Setup replaces the empty failed list and success restrictions that Goal made.
			var hold = Goal("DragAndHold", comb, hair, new List<CommandBehaviour> { Counter("Comb", runs) }, g =>
			{
				Set(g, "FailedProcCommand", new List<CommandBehaviour> { Counter("Miss", runs) });
				Set(g, "SuccessRestriction", new List<string> { "GlobalPrompts@Tickled" });
			});
			// The added restriction passes only once three Comb runs are recorded. The press off
			// the hair at (400,400) first runs Miss. The pointer then moves onto the hair with the
			// button held for 30 frames, and Comb must stop at exactly three. The comb ends on the
			// hair's position.
			System.Func<bool> combed = () => runs.FindAll(r => r == "Comb").Count >= 3;
			DialogueService.Instance.restrictions.Add(combed);
			hold.Run();
			Pointer(400f, 400f, true, 4);
			Pointer(100f, 100f, null, 30);
			// The check is removed before asserting so it does not stay in the shared dialogue
			// service for later facts.
			DialogueService.Instance.restrictions.Remove(combed);
			Assert.Equal("Miss", runs[0]);
			Assert.Equal(3, runs.FindAll(r => r == "Comb").Count);
			Assert.Equal(new Vector3(100f, 100f, 0f), comb.position);

			runs.Clear();
			var wipe = Goal("DragOver", comb, hair, new List<CommandBehaviour> { Counter("Wipe", runs) });
			wipe.Run();
			// Four frames at each x move the comb on and off the hair with no button change.
			// Across both Run calls, the whole sequence must give exactly two Wipe runs.
			foreach (var x in new[] { 100f, 300f, 100f, 300f }) Pointer(x, 100f, null, 4);
			wipe.Run();
			foreach (var x in new[] { 100f, 300f }) Pointer(x, 100f, null, 4);
			Assert.Equal(new[] { "Wipe", "Wipe" }, runs);
		}

		[Fact]
		public void ASlidHandleStaysOnItsTrackUntilReleased()
		{
			// The track runs from (0,0) to (200,0). Pressing at (150,80) puts the handle at
			// (170,0): the y is dropped and x lands at 170, not the pointer's 150. Dragging to x
			// 400 clamps it to the track end at 200. After release, moving the pointer back to 100
			// leaves it there.
			var handle = Spot("Handle", 0f, 0f);
			var slide = Goal("SlideAndDrop", handle, Spot("TrackEnd", 200f, 0f), new List<CommandBehaviour>(),
				g => Set(g, "_slideStartObject", Spot("TrackStart", 0f, 0f).gameObject));
			// The pointer starts at the origin before Run.
			Input.mousePosition = Vector3.zero;
			slide.Run();
			Pointer(150f, 80f, true);
			Assert.Equal(new Vector3(170f, 0f, 0f), handle.position);
			Pointer(400f, 0f);
			Assert.Equal(new Vector3(200f, 0f, 0f), handle.position);
			Pointer(400f, 0f, false, 2);
			Pointer(100f, 0f);
			Assert.Equal(new Vector3(200f, 0f, 0f), handle.position);
		}

		[Fact]
		public void CommandHandlersRunTheCommandTheirNameChoosesAndTheToggleableOnesBranchOnAProperty()
		{
			// GameItem/Remove takes one Porridge. After UpdateGameItem switches the command to
			// Oats, a second run leaves the Oats count at 0.
			var item = Create<GameItemCommand>("OatsItem", c =>
			{
				Set(c, "_inventory", "PlayerInventory");
				Set(c, "_gameItem", "Porridge");
				Set(c, "_runCommand", "GameItem/Remove");
			});
			var porridge = Count("Porridge");
			item.Run();
			Assert.Equal(porridge - 1, Count("Porridge"));
			item.UpdateGameItem(GameRules<MyChildRules>.Get<GameItem>("Oats"));
			item.Run();
			Assert.Equal(0, Count("Oats"));

			Create<GamePropertyCommand>("Sleep", c =>
			{
				Set(c, "_propertyName", "IsSleeping");
				Set(c, "_boolValue", true);
				Set(c, "_runCommand", "SetBoolProperty");
			}).Run();
			Assert.True(GlobalProperties.Get<bool>("IsSleeping"));

			// While the child sleeps the navigation is off and the toy hidden; awake, both come back.
			var toy = new GameObject("Toy");
			// Both toggleable handlers run _runCommand while IsSleeping equals true and
			// _falseRunCommand otherwise. Each must be run again after the property changes before
			// the navigation and the toy follow.
			var navigation = Create<UIToggleableCommandHandler>("Navigation", c =>
			{
				Set(c, "_name", "IsSleeping");
				Set(c, "_condition", ConditionalOperator.Equal);
				Set(c, "_is", Is("true"));
				Set(c, "_runCommand", "UI/DisableNavigationCommand");
				Set(c, "_falseRunCommand", "UI/EnableNavigationButtons");
			});
			var hide = Create<GameObjectExtendedCommand>("HideToy", c =>
			{
				Set(c, "_gameObject", toy);
				Set(c, "_name", "IsSleeping");
				Set(c, "_condition", ConditionalOperator.Equal);
				Set(c, "_is", Is("true"));
				Set(c, "_runCommand", "GameObject/Disable");
				Set(c, "_falseRunCommand", "GameObject/Enable");
			});
			var button = Object.FindObjectOfType<NavigationButton>();
			navigation.Run();
			hide.Run();
			Assert.False(button.CurrentState());
			Assert.False(toy.activeSelf);
			GlobalProperties.Set("IsSleeping", false);
			navigation.Run();
			hide.Run();
			Assert.True(button.CurrentState());
			Assert.True(toy.activeSelf);

			toy.transform.position = new Vector3(5f, 5f, 0f);
			var reset = Create<GameObjectPositionCommand>("ResetToy", c =>
			{
				Set(c, "_gameObject", toy);
				Set(c, "_runCommand", "GameObject/ResetToStartPosition");
			});
			// The Step lets the position command take its start point while the toy is at (5,5).
			// The toy is moved only afterwards, and the reset puts it back at (5,5).
			EngineLoop.Step();
			toy.transform.position = new Vector3(9f, 1f, 0f);
			reset.Run();
			Assert.Equal(new Vector3(5f, 5f, 0f), toy.transform.position);

			// The Tickled day event is looked up and listened to. After the prompt command runs
			// and Host.Settle lets the game finish, the event must have fired exactly once.
			GameManager.Instance.TryFindDayEvent("Tickled", out var prompt);
			var prompted = 0;
			GameEventService.AddListener(prompt, () => prompted++);
			Create<PromptCommand>("TickledPrompt", c =>
			{
				Set(c, "_promptToRun", "Tickled");
				Set(c, "_runCommand", "Run prompt");
			}).Run();
			Host.Settle();
			Assert.Equal(1, prompted);
		}

		[Fact]
		public void CanvasInteractionAndMenuCommandsDoTheirWorkWhenRun()
		{
			var group = Add<CanvasGroup>("Overlay");
			var canvas = Create<CanvasCommand>("FadeOut", c =>
			{
				Set(c, "_group", group);
				Set(c, "_alpha", 0f);
				Set(c, "_fade", true);
				Set(c, "_fadeTime", 1f);
			});
			// A fade to alpha 0 over one second turns interaction and raycasts off at once, and 45
			// frames are enough for alpha to reach 0.
			canvas.Run();
			Assert.False(group.interactable);
			Assert.False(group.blocksRaycasts);
			EngineLoop.RunFrames(45);
			Assert.Equal(0f, group.alpha);

			// The child coming back stops a fade-out half way.
			group.alpha = 1f;
			// The fade restarts from alpha 1 and runs for 10 frames. ChildAwayState then goes to
			// School and back to Available. After 45 more frames alpha is still between 0.1 and
			// 0.9, so the fade stopped part way.
			canvas.Run();
			EngineLoop.RunFrames(10);
			GlobalProperties.Set("ChildAwayState", AwayState.School);
			GlobalProperties.Set("ChildAwayState", AwayState.Available);
			EngineLoop.RunFrames(45);
			Assert.InRange(group.alpha, 0.1f, 0.9f);

			Create<InteractionStateCommand>("Asleep", c => Set(c, "_state", InteractionState.Sleeping)).Run();
			Assert.Equal(InteractionState.Sleeping, GlobalProperties.Get<InteractionState>("ChildInteractionState"));

			// The root and the first menu are built inactive, and the manager's fields are set
			// before the root is activated. This way the manager wakes with them already in place.
			// After one Step, the back command runs and the manager's current menu must be the
			// first one.
			var root = new GameObject("PadMenus");
			root.SetActive(false);
			var first = new GameObject("First");
			first.transform.SetParent(root.transform);
			first.SetActive(false);
			var menus = root.AddComponent<MenuManager>();
			Set(menus, "_firstMenu", first.AddComponent<Menu>());
			Set(menus, "_menus", new[] { first.GetComponent<Menu>() });
			root.SetActive(true);
			EngineLoop.Step();
			Create<MenuCommand>("Back", c => Set(c, "_manager", menus)).Run();
			EngineLoop.RunUntilIdle();
			Assert.Same(first.GetComponent<Menu>(), typeof(MenuManager).GetField("_current", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menus));
		}

		[Fact]
		public void ConditionalSpritesFollowTheChosenChildAndLoadTheirArtByPathSpriteOrSheet()
		{
			// Two 1x1 sprites, Klaus and Karin, are registered together in a sheet under
			// UI/ChildSheet, so sheet entries 0 and 1 pick them in that order.
			var klaus = Sprite.Create(new Texture2D(1, 1) { name = "Klaus" }, default, default);
			var karin = Sprite.Create(new Texture2D(1, 1) { name = "Karin" }, default, default);
			var sheet = ScriptableObject.CreateInstance<ImageSpritesheetReference>();
			sheet.Sprites = new List<Sprite> { klaus, karin };
			Resources.Register("UI/ChildSheet", sheet);
			var active = new List<string>();
			// The loader maps a full asset path to a sprite named after the file. It also fires
			// the event for the child now chosen.
			var loader = Create<ConditionalSpriteLoader>("Portrait", c =>
			{
				c.image = c.gameObject.AddComponent<Image>();
				Set(c, "_propertyName", "ChosenCharacter");
				Set(c, "_condition", ConditionalOperator.Equal);
				Set(c, "_conditionalSprites", new List<ConditionalSpriteLoader.ConditionsStuff>
				{
					new() { value = Is("Klaus"), resource = "Assets/Art/Resources/UI/KlausPortrait.png" },
					new() { value = Is("Karin"), resource = "Assets/Art/Resources/UI/KarinPortrait.png" },
				});
				var onKlaus = new UnityEvent();
				onKlaus.AddListener(() => active.Add("Klaus"));
				var onKarin = new UnityEvent();
				onKarin.AddListener(() => active.Add("Karin"));
				Set(c, "_onKlausActive", onKlaus);
				Set(c, "_onKarinActive", onKarin);
			});
			var swapper = Create<ConditionalSpriteSwapper>("Bed", c =>
			{
				c.image = c.gameObject.AddComponent<Image>();
				Set(c, "_propertyName", "ChosenCharacter");
				Set(c, "_condition", ConditionalOperator.Equal);
				Set(c, "_conditionalSprites", new List<ConditionalSpriteSwapper.ConditionsSpriteStuff>
				{
					new() { value = Is("Klaus"), sprite = klaus },
					new() { value = Is("Karin"), sprite = karin },
				});
			});
			var sheetSwapper = Create<ConditionalSpriteReferenceSwapper>("Toothbrush", c =>
			{
				c.image = c.gameObject.AddComponent<Image>();
				Set(c, "_propertyName", "ChosenCharacter");
				Set(c, "_condition", ConditionalOperator.Equal);
				Set(c, "_conditionalSprites", new List<ConditionalSpriteReferenceSwapper.ConditionsSpriteStuff>
				{
					new() { value = Is("Klaus"), resource = "UI/ChildSheet", imageIndex = 0 },
					new() { value = Is("Karin"), resource = "UI/ChildSheet", imageIndex = 1 },
				});
			});
			// After one Step, all three images show Klaus's art. Setting ChosenCharacter to Karin
			// swaps all three at once, without a frame, and fires the Karin event after the Klaus
			// one.
			EngineLoop.Step();
			Assert.Equal(new[] { "KlausPortrait", "Klaus", "Klaus" }, new[] { loader.image.sprite.name, swapper.image.sprite.name, sheetSwapper.image.sprite.name });

			GlobalProperties.Set("ChosenCharacter", "Karin");
			Assert.Equal(new[] { "KarinPortrait", "Karin", "Karin" }, new[] { loader.image.sprite.name, swapper.image.sprite.name, sheetSwapper.image.sprite.name });
			Assert.Equal(new[] { "Klaus", "Karin" }, active);

			// Destroyed, they no longer follow the property.
			var images = new[] { loader.image, swapper.image, sheetSwapper.image };
			foreach (var gone in new Component[] { loader, swapper, sheetSwapper }) Object.DestroyImmediate(gone.gameObject);
			GlobalProperties.Set("ChosenCharacter", "Klaus");
			Assert.Equal(new[] { "KarinPortrait", "Karin", "Karin" }, new[] { images[0].sprite.name, images[1].sprite.name, images[2].sprite.name });
			Assert.Equal(new[] { "Klaus", "Karin" }, active);
		}

		[Fact]
		public void ConditionalPanelsShowWhileTheirPropertyAndItemHoldAndDestroyedStopFollowing()
		{
			// The plain panel follows IsSleeping alone, compared with True. The item panel also
			// needs a Doll in the player inventory, so with IsSleeping true it stays off until the
			// Doll is added. Once destroyed, both keep their last target state when IsSleeping
			// turns false.
			var panel = Create<ConditionalPanel>("SleepPanel", p =>
			{
				Set(p, "_propertyName", "IsSleeping");
				Set(p, "_condition", ConditionalOperator.Equal);
				Set(p, "_is", Is("True"));
			});
			var itemPanel = Create<ConditionalItemPanel>("DollPanel", p =>
			{
				Set(p, "_inventoryName", "PlayerInventory");
				Set(p, "_item", "Doll");
				Set(p, "_conditionBools", new List<string> { "IsSleeping" });
			});
			EngineLoop.RunFrames(2);
			GlobalProperties.Set("IsSleeping", true);
			Assert.Equal((true, false), (panel.TargetState, itemPanel.TargetState));
			Player.AddItem("Doll");
			Assert.True(itemPanel.TargetState);

			Object.DestroyImmediate(panel.gameObject);
			Object.DestroyImmediate(itemPanel.gameObject);
			GlobalProperties.Set("IsSleeping", false);
			Assert.Equal((true, true), (panel.TargetState, itemPanel.TargetState));
		}

		[Fact]
		public void RestrictionAndLogicHandlersRunTheirCommandsOrTheirFalseCommands()
		{
			var runs = new List<string>();
			// Every handler shares these lists: Command runs Ok and FalseCommand runs No, so the
			// names show which branch each handler took.
			var ok = Counter("Ok", runs);
			var no = Counter("No", runs);
			var commands = new List<CommandBehaviour> { ok };
			var falseCommands = new List<CommandBehaviour> { no };

			var food = Create<InventoryRestrictionsHandler>("Eat", h =>
			{
				Set(h, "Command", commands);
				Set(h, "FalseCommand", falseCommands);
				Set(h, "InventoryRule", "PlayerInventory");
				Set(h, "specificType", ItemType.Food);
			});
			var book = Create<HistoricalBookRestrictionsHandler>("OpenHistory", h =>
			{
				Set(h, "Command", commands);
				Set(h, "FalseCommand", falseCommands);
			});
			var day = Create<LogicHandler>("DayOne", h =>
			{
				Set(h, "Command", commands);
				Set(h, "FalseCommand", falseCommands);
				Set(h, "_propertyName", "Day");
				Set(h, "_condition", ConditionalOperator.Equal);
				Set(h, "_is", Is("1"));
			});
			var oats = Create<InventoryLogicHandler>("Oats", h =>
			{
				Set(h, "Command", commands);
				Set(h, "FalseCommand", falseCommands);
				Set(h, "_inventory", "PlayerInventory");
				Set(h, "_inventoryLogic", InventoryLogicHandler.InventoryLogic.HaveSpecificItem);
				Set(h, "_item", "Oats");
			});
			// On the first frame, a single Ok runs before any handler is run by hand.
			EngineLoop.Step();
			Assert.Equal(new[] { "Ok" }, runs);

			runs.Clear();
			// Food in the inventory gives Ok. The historical book gives No before any historical
			// entry is added. Day equal to 1 gives Ok.
			food.Run();
			book.Run();
			day.Run();
			Assert.Equal(new[] { "Ok", "No", "Ok" }, runs);

			// Emptied of oats, the inventory tells its logic handler at once.
			runs.Clear();
			// Every food item and then the Oats are removed. The inventory logic handler reacts to
			// the removal by itself, so its No appears without a call to Run.
			foreach (var meal in Player.ItemsByType(ItemType.Food)) Player.RemoveItem(meal.Name, false, true);
			Player.RemoveItem("Oats", false, true);
			Assert.Equal("No", runs[^1]);
			runs.Clear();
			// Adding a historical entry through the macro turns the book check to Ok. The emptied
			// inventory now makes the food check No.
			ActivityService.Instance.FoundAndRunMacro("add historical Lebensborn_Child");
			food.Run();
			book.Run();
			Assert.Equal(new[] { "No", "Ok" }, runs);

			// A restriction that can fire is fired instead of the commands.
			runs.Clear();
			var restricted = Create<RestrictionsHandler>("Tickle", h =>
			{
				Set(h, "Command", commands);
				Set(h, "RestrictedCommand", falseCommands);
				// The Tickled prompt can fire, so the handler fires it once and runs
				// RestrictedCommand instead of Command.
				h.RestrictionList = new List<string> { "GlobalPrompts@Tickled" };
			});
			var fired = 0;
			GameEventService.AddListener("GlobalPrompts@Tickled", () => fired++);
			restricted.Run();
			Assert.Equal(new[] { "No" }, runs);
			Assert.Equal(1, fired);
		}

		[Fact]
		public void EventStartAndRepeatHandlersRunTheirCommandsWhenTheirMomentComes()
		{
			var runs = new List<string>();
			// The observer runs its command when Time/Noon fires. The start handler runs on the
			// first frame, which is why the Step gives only Start.
			var observed = Create<ObserableEventFiredHandler>("OnNoon", h =>
			{
				Set(h, "_eventName", "Time/Noon");
				Set(h, "Command", new List<CommandBehaviour> { Counter("Noon", runs) });
			});
			Create<StartHandler>("OnStart", h => Set(h, "Command", new List<CommandBehaviour> { Counter("Start", runs) }));
			var third = Create<RepeatActivationDelayHandler>("EveryThird", h =>
			{
				// With a count of 3 and a reset after each execution, six runs give Third twice,
				// on the third and the sixth.
				Set(h, "_numTimesActivatedBeforeExecuting", 3);
				Set(h, "_resetCounterAfterExecution", true);
				Set(h, "Command", new List<CommandBehaviour> { Counter("Third", runs) });
			});
			var once = Create<RepeatActivationDelayHandler>("OncePerSecond", h =>
			{
				// With the time delay, two runs back to back give a single Second. After 31
				// frames, the next run gives another.
				Set(h, "UseTimeRepeatDelay", true);
				Set(h, "Command", new List<CommandBehaviour> { Counter("Second", runs) });
			});
			EngineLoop.Step();
			Assert.Equal(new[] { "Start" }, runs);

			runs.Clear();
			GameEventService.Fire("Time/Noon", null);
			for (var press = 0; press < 6; press++) third.Run();
			once.Run();
			once.Run();
			EngineLoop.RunFrames(31);
			once.Run();
			Assert.Equal(new[] { "Noon", "Third", "Third", "Second", "Second" }, runs);
		}
	}
}
