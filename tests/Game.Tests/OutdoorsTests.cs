/*
 * Tests the forest and lake activities in a new game from MiniGameFixture. Some tests go through
 * console commands and pad input into the scene's own rooms. The others build a controller on an
 * inactive object, fill its private fields by name with Set and then activate it, so it starts
 * with every reference in place, and drive it with button clicks, macros and frames. Results are
 * read from the player inventory, global properties such as Comfort, Motion and Season, the
 * clock's minor period and each panel's TargetState. Player, Loaded and Pressable are helpers the
 * tests share: the inventory lookup, the load message and a button wired to one action.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The forest and the lake: foraging, the swing, pinecones, feeding animals, findable drawings, leaves, the boat and skipping stones.</summary>
	[Collection("Engine")]
	public class OutdoorsTests : MiniGameFixture
	{
		/// <summary>
		/// Holds the button at x=100 for one frame, then releases it at x=300 on the next, so the
		/// swipe manager sees a 200-pixel drag to the right.
		/// </summary>
		static void SwipeRight()
		{
			Input.mousePosition = new Vector3(100, 0, 0);
			Input.SetMouseButton(0, true);
			EngineLoop.Step();
			Input.mousePosition = new Vector3(300, 0, 0);
			Input.SetMouseButton(0, false);
			EngineLoop.Step();
		}

		[Fact]
		public void ANewGamesForestShowsTheDaysPickupsAndAPressedOneGoesToTheInventory()
		{
			// Entering the forest logs its pickup spawner, and the first day's pickups are two
			// flowers.
			Assert.Contains("[PickUpSpawner_0", Enter("goto Forest"));
			var pickUps = Object.FindObjectsOfType<ActivityPickUp>();
			Assert.Equal(new[] { "Flowers", "Flowers" }, pickUps.Select(p => p.GetComponent<Image>().sprite.name));
			Assert.False(Player.HaveItem("PressedFlower1"));

			// One press adds a pressed flower, records Flowers as the last ingredient and leaves
			// one pickup in the scene.
			Enter("!press PickUp");
			Assert.True(Player.HaveItem("PressedFlower1"));
			Assert.Equal("Flowers", GlobalProperties.Get<string>("LastPickUpIngredient", null));
			Assert.Single(Object.FindObjectsOfType<ActivityPickUp>());
		}

		[Fact]
		public void ThePadsTopButtonPicksNothingOnceTheForestsPickupsAreGone()
		{
			// With the pad active, the top action button picks up. Three presses over two pickups
			// yield two flowers, and the third press finds nothing.
			Enter("!press ControllerButton");
			Enter("goto Forest");
			for (int i = 0; i < 3; i++) Enter("!pad ActionTopButton");
			Assert.Equal(2, Player.NumItem("PressedFlower1"));
		}

		[Fact]
		public void TheLakesLineStretchesFromTheRodToTheFloaterThePadsStickMoves()
		{
			Enter("!press ControllerButton");
			Enter("goto Lake");
			// A long catch time, set before fishing starts, so the line is measured while fishing
			// is still under way.
			Object.FindObjectOfType<FishingActivityController>().TIME_REQUIRED_CATCH = 100;
			Enter("!press StartFishing");
			// Pushing the stick halfway left and back leaves the floater more than one unit from
			// the rod.
			Enter("!pad UIHorizontal -0.5");
			Enter("!pad UIHorizontal 0");
			var line = Object.FindObjectOfType<FishingLine>();
			Vector3 rod = line.startPoint.position, floater = line.endPoint.position;
			Assert.True(Vector3.Distance(rod, floater) > 1);
			// The rope image sits at the midpoint and its width is the distance, to three places.
			// For example, a rod at x=0 and a floater at x=4 give a centre at 2 and a width of 4.
			Assert.Equal((rod + floater) / 2, line.ropeImage.position);
			Assert.Equal(Vector3.Distance(rod, floater), line.ropeImage.sizeDelta.x, 3);
		}

		[Fact]
		public void TheSwingShowsItsTutorialTakesAPushOnlyInItsWindowAndAddsComfortForTheFirstPushes()
		{
			var go = new GameObject("Swing");
			// Kept inactive until every field is set, so the controller starts with its references
			// filled.
			go.SetActive(false);
			var swing = go.AddComponent<SwingActivityController>();
			var rb = Add<Rigidbody2D>("SwingBody");
			Set(swing, "_swingRb", rb);
			Set(swing, "_swingArtContainer", Add<Transform>("SwingArt"));
			Set(swing, "_swingStartButton", new GameObject("SwingStart"));
			Set(swing, "_stopActivityButton", new GameObject("StopSwing"));
			Set(swing, "_swingCanvas", Add<CanvasGroup>("SwingCanvas"));
			foreach (var name in new[] { "_goodSwingLive2DCommand", "_badSwingLive2DCommand" })
				Set(swing, name, Add<Live2DCommand>(name));
			foreach (var name in new[] { "_goodSwingAudioCommand", "_badSwingAudioCommand" })
				Set(swing, name, Add<AudioCommand>(name));
			var swipes = Add<SwipeManager>("SwipeManager");
			swipes.OnSwipeLeft = new UnityEvent();
			swipes.OnSwipeDown = new UnityEvent();
			swipes.OnSwipeRight = new UnityEvent();
			// Only the right swipe is wired to the swing; the other two events are created so the
			// swipe manager has non-null events to raise.
			swipes.OnSwipeRight.AddListener(swing.OnSwipeRight);
			Set(swing, "_swipeManager", swipes);
			go.SetActive(true);
			EngineLoop.Step();
			// The Comfort value before any push; each check below compares against it.
			var comfort = GlobalProperties.Get<float>("Comfort");

			swing.StartActivity();
			EngineLoop.Step();
			// Starting prints the swing tutorial and marks HasTutorialRemasterSwingRan.
			Assert.Contains("[UpperPanel] Push the child on the swing. | Swing", Output.ToString());
			Assert.True(GlobalProperties.Get<bool>("HasTutorialRemasterSwingRan"));
			SwipeRight();
			// The first push adds 0.05. A second push at once adds nothing, and comfort stays at
			// baseline plus 0.05.
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);
			SwipeRight();
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);

			// After 600 ms, with the swing stopped but tilted 40 degrees, a push still adds
			// nothing.
			System.Threading.Thread.Sleep(600);
			rb.velocity = Vector2.zero;
			rb.transform.localRotation = Quaternion.Euler(0, 0, 40);
			SwipeRight();
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);

			System.Threading.Thread.Sleep(600);
			// Back at rest and after another 600 ms, the push counts, bringing comfort to 0.1
			// above the baseline.
			rb.transform.localRotation = Quaternion.identity;
			SwipeRight();
			Assert.Equal(comfort + 0.1f, GlobalProperties.Get<float>("Comfort"), 3);
		}

		/// <summary>
		/// Looks up the PlayerInventory from the rules each time it is read.
		/// </summary>
		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);

		/// <summary>The load pulse a room's panels get when the game has loaded.</summary>
		static void Loaded(Component panel) => MessageManager.GetDispatcherStatic<GameLoaded>().Dispatch(panel.gameObject);

		/// <summary>
		/// A button on its own object whose click calls the given action, so tests can click it
		/// with Invoke.
		/// </summary>
		static Button Pressable(string name, UnityEngine.Events.UnityAction onClick)
		{
			var button = Add<Button>(name);
			button.onClick.AddListener(onClick);
			return button;
		}

		[Fact]
		public void ShakingTheTreeDropsAPineconeAndCollectingItAddsItOncePerSeason()
		{
			var go = new GameObject("PineconePanel", typeof(CanvasGroup));
			go.SetActive(false);
			var panel = go.AddComponent<PineconeActivityPanel>();
			var pinecone = Pressable("Pinecone", panel.CollectPinecone);
			pinecone.transform.SetParent(go.transform);
			Set(panel, "_pineconeObject", pinecone.gameObject);
			var tree = Pressable("Tree", panel.ShakeTree);
			Set(panel, "_treeObject", tree.gameObject);
			Set(panel, "backgroundTransform", Add<Transform>("Background"));
			var spots = new List<Transform>();
			// Four spots at x = 100, 200, 300 and 400; the fallen pinecone is expected on the
			// second one, at x=200.
			for (var i = 0; i < 4; i++)
			{
				spots.Add(Add<Transform>("Spot" + i));
				spots[i].position = new Vector3(100 * (i + 1), 0, 0);
			}
			Set(panel, "_tweenTransforms", spots);
			go.SetActive(true);
			EngineLoop.Step();
			// On the load message the panel shows, since no pinecone has been collected this
			// season yet.
			Loaded(panel);
			EngineLoop.RunUntilIdle(1f);
			Assert.True(panel.TargetState);

			// The pinecone cannot be clicked while it falls. Once the tweens settle it can, and it
			// rests on spots[1].
			tree.onClick.Invoke();
			Assert.False(pinecone.interactable);
			EngineLoop.RunUntilIdle(5f);
			Assert.True(pinecone.interactable);
			Assert.Equal(spots[1].position, pinecone.transform.position);

			// Collecting adds the crafting item, stores Summer as the season collected and hides
			// the panel.
			pinecone.onClick.Invoke();
			EngineLoop.RunUntilIdle(5f);
			Assert.True(Player.HaveItem("PineconeCraftingItem"));
			Assert.Equal("Summer", GlobalProperties.Get<string>("LastPineconeCollectedSeason"));
			Assert.False(panel.TargetState);
			// Another load in the same season keeps the panel hidden; once Season is Autumn, the
			// next load shows it again.
			Loaded(panel);
			Assert.False(panel.TargetState);
			GlobalProperties.Set("Season", Season.Autumn);
			Loaded(panel);
			Assert.True(panel.TargetState);
		}

		[Fact]
		public void TheSwingsPartShowsOnceAllowedAndPickingItUpKeepsItAndHidesIt()
		{
			var go = new GameObject("SwingPartPanel", typeof(CanvasGroup));
			go.SetActive(false);
			var panel = go.AddComponent<ConditionalPanel>();
			// With operator None the panel follows the property CanPickupSwingCraftingItem. It
			// stays hidden while the property is unset and shows once the console sets it true.
			Set(panel, "_propertyName", "CanPickupSwingCraftingItem");
			Set(panel, "_condition", ConditionalOperator.None);
			var part = Pressable("SwingPart", go.AddComponent<PickUpSwing>().PickUp);
			go.SetActive(true);
			EngineLoop.RunFrames(2);
			Assert.False(panel.TargetState);

			Enter("set CanPickupSwingCraftingItem true");
			Assert.True(panel.TargetState);
			// Picking up the part puts SwingCraftingItem in the inventory, and the panel is hidden
			// again.
			part.onClick.Invoke();
			Assert.True(Player.HaveItem("SwingCraftingItem"));
			Assert.False(panel.TargetState);
		}

		/// <summary>A feeding panel with its button, as the forest holds one for each animal.</summary>
		static (T, Button) Feeding<T>(string name, Animal animal, string item) where T : AnimalActivityController
		{
			var go = new GameObject(name, typeof(CanvasGroup));
			go.SetActive(false);
			var feeding = go.AddComponent<T>();
			// The property name is built from the animal; Fox, for example, gives DaySpawnedFox.
			Set(feeding, "_animalSpawnDayProperty", "DaySpawned" + animal);
			Set(feeding, "_animal", animal);
			Set(feeding, "_itemName", item);
			Set(feeding, "motionValue", "Happy");
			var button = Pressable(name + "Button", feeding.RunActivity);
			Set(feeding, "_activityButton", button);
			go.SetActive(true);
			EngineLoop.Step();
			// The load message comes after activation and a frame, so the controller judges
			// visibility from its spawn day.
			Loaded(feeding);
			return (feeding, button);
		}

		[Fact]
		public void AnAnimalShowsOnItsSpawnDayAndFeedingItTakesTimeAndGivesItsDrawing()
		{
			var (fox, button) = Feeding<AnimalActivityController>("Fox", Animal.Fox, "FoxImage");
			Set(fox, "_delay", 1f);
			Set(fox, "_animalIdle", Add<CanvasGroup>("FoxIdle"));
			var eating = Add<CanvasGroup>("FoxEating");
			eating.alpha = 0;
			Set(fox, "_animalEating", eating);
			Assert.False(fox.TargetState);
			// With the squirrel, duck and heron drawings already held, TrySpawnAnimal brings out
			// the fox.
			foreach (var fed in new[] { "SquirrelImage", "DucksImage", "HeronImage" }) Player.AddItem(fed);
			AnimalService.Instance.TrySpawnAnimal();
			Assert.True(fox.TargetState);
			var minor = GameTimeService.Instance.MinorPeriod;

			// Feeding spends one minor period at once and disables the button. After the
			// one-second delay the fox drawing is given, Motion is Happy and the panel hides.
			button.onClick.Invoke();
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.False(button.enabled);
			EngineLoop.RunUntilIdle(10f);
			Assert.True(Player.HaveItem("FoxImage"));
			Assert.Equal("Happy", GlobalProperties.Get<string>("Motion"));
			Assert.False(fox.TargetState);
		}

		[Fact]
		public void FeedingTheDucksHidesTheActivitiesUntilTheyHaveEatenAndGivesTheirDrawing()
		{
			// Setting today as the ducks' spawn day before the panel is built makes it show on its
			// first load.
			GlobalProperties.Set("DaySpawnedDucks", GameTimeService.Instance.Day);
			var (ducks, button) = Feeding<DucksActivityController>("Ducks", Animal.Ducks, "DucksImage");
			Assert.True(ducks.TargetState);
			var all = Add<BasicPanel>("AllActivities");
			Set(ducks, "_allActivitiesPanel", all);
			foreach (var list in new[] { "_duck1Images", "_duck2Images" })
			{
				var frames = new List<CanvasGroup> { Add<CanvasGroup>("Frame0"), Add<CanvasGroup>("Frame1"), Add<CanvasGroup>("Frame2") };
				// Each duck gets three frames, with only the first visible at the start.
				frames[1].alpha = frames[2].alpha = 0;
				Set(ducks, list, frames);
			}

			// While the ducks eat, the all-activities panel is hidden. Within 15 seconds it is
			// back and the drawing has been given.
			button.onClick.Invoke();
			EngineLoop.Step();
			Assert.False(all.TargetState);
			EngineLoop.RunUntilIdle(15f);
			Assert.True(all.TargetState);
			Assert.True(Player.HaveItem("DucksImage"));
			Assert.Equal("Happy", GlobalProperties.Get<string>("Motion"));
			Assert.False(ducks.TargetState);
		}

		[Fact]
		public void ThrowingLeavesShakesThePileAndTheButtonComesBackAfterTheChildReacts()
		{
			var go = new GameObject("Leaves");
			go.SetActive(false);
			var leaves = go.AddComponent<LeavesActivity>();
			Set(leaves, "_particlesCommand", Add<ParticlesCommand>("LeavesParticles"));
			Set(leaves, "_happyLive2DCommand", Add<Live2DCommand>("Happy"));
			var button = Pressable("ThrowLeaves", leaves.StartActivity);
			Set(leaves, "_startActivityButton", button);
			var shake = Add<Animator>("LeavesButton");
			Set(leaves, "leavesButtonAnim", shake);
			go.SetActive(true);

			// The click disables the button, sets the ShakeLeaves bool and logs ThrowLeaves in the
			// current period. The button is enabled again within five seconds.
			button.onClick.Invoke();
			Assert.False(button.enabled);
			Assert.True(shake.GetBool("ShakeLeaves"));
			Assert.Contains("ThrowLeaves", ActivityService.Instance.GetActivityLogInCurrentPeriod());
			EngineLoop.RunUntilIdle(5f);
			Assert.True(button.enabled);
		}

		[Fact]
		public void TheBoatSailsWhenItsActivityRunsAndComesBackToTheShore()
		{
			var boat = Add<Transform>("WoodBoat");
			var go = new GameObject("BoatTween");
			go.SetActive(false);
			var sail = go.AddComponent<TweenBoat>();
			Set(sail, "target", boat);
			var far = Add<Transform>("FarShore");
			far.position = new Vector3(300, 0, 0);
			Set(sail, "animationTarget", far);
			Set(sail, "duration", 2f);
			go.SetActive(true);
			var tweens = Add<TweenCommand>("SailBoat");
			tweens.TweensToFire = new List<AbstractTween> { sail };
			// The handler fires the tween command whenever PlayWithWoodBoat runs; the
			// ActivityButton below runs that activity.
			var onRun = Create<ActivityRunHandler>("OnPlayWithBoat", h =>
			{
				Set(h, "_activityName", "PlayWithWoodBoat");
				Set(h, "Command", new List<CommandBehaviour> { tweens });
			});
			EngineLoop.Step();
			var minor = GameTimeService.Instance.MinorPeriod;

			var button = Add<ActivityButton>("PlayWithBoat");
			Set(button, "activities", new List<string> { "PlayWithWoodBoat" });
			// Running the activity spends one minor period. Thirty frames into the two-second
			// tween the boat is between x=1 and x=299, and once everything settles it is back at
			// the origin.
			button.Run();
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			EngineLoop.RunFrames(30);
			Assert.InRange(boat.position.x, 1, 299);
			EngineLoop.RunUntilIdle(5f);
			Assert.Equal(Vector3.zero, boat.position);
		}

		[Fact]
		public void TheBoatLeftInTheForestSailsAwayAndStaysGone()
		{
			// The boat starts in the forest. After the tween the boat sits on the stream and
			// IsBoatInForest is false.
			GlobalProperties.Set("IsBoatInForest", true);
			var boat = Add<Transform>("ForestBoat");
			var go = new GameObject("ForestBoatTween");
			go.SetActive(false);
			var sail = go.AddComponent<TweenBoatInForest>();
			Set(sail, "target", boat);
			var stream = Add<Transform>("Stream");
			stream.position = new Vector3(0, -200, 0);
			Set(sail, "animationTarget", stream);
			Set(sail, "duration", 1f);
			go.SetActive(true);
			var tweens = Add<TweenCommand>("SailAway");
			tweens.TweensToFire = new List<AbstractTween> { sail };

			tweens.Run();
			EngineLoop.RunUntilIdle(5f);
			Assert.Equal(stream.position, boat.position);
			Assert.False(GlobalProperties.Get<bool>("IsBoatInForest"));
		}

		[Fact]
		public void AThrowCountsAsStoneSkippingWhenItsAnimationEnds()
		{
			var stones = Add<SkippingStonesActivityController>("SkippingStones");
			var ripples = new List<Animator> { Add<Animator>("Ripple0"), Add<Animator>("Ripple1") };
			var rock = Add<RockAnimationEventHandler>("Rock");
			Set(rock, "_waterRipples", ripples);
			Set(rock, "_activityController", stones);
			var minor = GameTimeService.Instance.MinorPeriod;

			// Only the animator at the given index, here 1, gets its Ripple bool set.
			rock.PlayRipple(1);
			Assert.True(ripples[1].GetBool("Ripple"));
			Assert.False(ripples[0].GetBool("Ripple"));
			// The end of the throw counts the activity and moves the clock on one minor period.
			rock.OnThrowEnded();
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
		}

		[Fact]
		public void ASpawnedDrawingFoundInTheForestIsShownUpCloseKeptAndTalkedAbout()
		{
			// The prefab sits under an inactive parent so it never runs as a scene object. It is
			// registered under the Resources path from which the spawn builds the drawing.
			var unbuilt = new GameObject("Unbuilt");
			unbuilt.SetActive(false);
			var prefab = new GameObject("FindableDrawingContainer", typeof(RectTransform), typeof(Image), typeof(Button));
			prefab.transform.SetParent(unbuilt.transform);
			var upClose = new GameObject("UpClose", typeof(RectTransform), typeof(Image), typeof(Button));
			upClose.transform.SetParent(prefab.transform);
			var hookup = upClose.AddComponent<FindableDrawingHookup>();
			var container = prefab.AddComponent<FindableDrawingContainer>();
			container.UpCloseContainer = (RectTransform)upClose.transform;
			var display = prefab.AddComponent<ItemDisplay>();
			display.OnItemUpdated = new GameItemEvent();
			display.OnItemRemoved = new UnityEngine.Events.UnityEvent();
			// Clicking the drawing disables navigation and adds the item to the inventory.
			// Clicking the close-up re-enables navigation, runs the dialogue and destroys the
			// container.
			display.OnItemUpdated.AddListener(hookup.OnGameItemUpdated);
			prefab.GetComponent<Button>().onClick.AddListener(hookup.DisableNavigationWhileShowing);
			prefab.GetComponent<Button>().onClick.AddListener(hookup.AddToInventory);
			foreach (UnityEngine.Events.UnityAction close in new UnityEngine.Events.UnityAction[] { hookup.ReenableNavigation, hookup.RunDrawingDialogue, container.DestroySelf })
				upClose.GetComponent<Button>().onClick.AddListener(close);
			Resources.Register("Prefabs/SpawnableItems/FindableDrawingContainer", prefab);

			var forest = new GameObject("Forest", typeof(RectTransform));
			var spawns = new GameObject("ForestSpawns", typeof(RectTransform));
			spawns.transform.SetParent(forest.transform);
			var spot = new GameObject("DrawingSpot", typeof(RectTransform));
			spot.transform.SetParent(spawns.transform);
			forest.SetActive(false);
			// The spawn container's navigation is Forest, and the one placement,
			// ForestDrawingSpot, accepts only findable drawings.
			Set(spawns.AddComponent<SpawnItemContainer>(), "_navigation", "Forest");
			var placement = spot.AddComponent<SpawnablePlacement>();
			Set(placement, "_name", "ForestDrawingSpot");
			Set(placement, "spawnableTypes", new List<ItemType> { ItemType.FindableDrawing });
			forest.SetActive(true);
			EngineLoop.Step();
			// The macro spawns FindableDrawing1 at that spot. A frame later, its close-up image
			// has moved under the forest root and carries the sprite Findable1Color.
			Assert.True(ActivityService.Instance.FoundAndRunMacro("spawn FindableDrawing1 ForestDrawingSpot"));
			EngineLoop.Step();
			var drawing = Object.FindObjectOfType<FindableDrawingContainer>();
			var shown = drawing.UpCloseContainer.GetComponent<Image>();
			Assert.Same(forest.transform, shown.transform.parent);
			Assert.Equal("Findable1Color", shown.sprite.name);

			drawing.GetComponent<Button>().onClick.Invoke();
			Assert.True(Player.HaveItem("FindableDrawing1"));
			// While the close-up is shown, Eat cannot run. After the dialogue ends with Continue,
			// it can again.
			Assert.False(ActivityService.Instance.CanRunActivity("Eat", false));
			shown.GetComponent<Button>().onClick.Invoke();
			Host.Settle();
			Assert.Contains("> Look, mother! Somebody drew this and left it here.", Output.ToString());
			Host.Enter("!press Continue");
			Assert.True(ActivityService.Instance.CanRunActivity("Eat", false));
			// Unity's overloaded == treats destroyed objects as null, so this shows the container
			// and its close-up were both destroyed.
			Assert.True(drawing == null && shown == null);
		}
	}
}
