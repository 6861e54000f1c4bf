using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The rooms and the books in "Main": the screens that follow "Place" (each room scene is one
	/// screen of the canvas), a room button for each room's activity with its glow for the path
	/// hint, the pad's spots for a room's sub-rooms, the lake's fishing screen, the pad screens of
	/// the forest, the shop and the lake that take the pad as they show, the forest's spots for
	/// the pickups the game spawns there with the pickup it spawns, the way out of a sub-room,
	/// the activity manager that hands the pad to an activity's screen, the page spawner with the
	/// page prefabs, the two books, the pad's controls in the rooms and the end credits. Every
	/// button is named so "!press NAME" presses it. Also the contents of the chapter summary that
	/// MainScene builds.
	/// </summary>
	public partial class GameHost
	{
		/// <summary>Each room button's activity and the room scene it goes to.</summary>
		static readonly (string Activity, string Scene)[] RoomButtons =
		{
			("GoToLivingroom", "LivingRoom"), ("GoToWorkroom", "Workroom"), ("GoToKitchen", "Kitchen"),
			("GoToCounter", "KitchenCounter"), ("GoToTable", "KitchenTable"), ("GoToBathroom", "Bathroom"),
			("GoToSink", "BathroomSink"), ("GoToTub", "BathroomTub"), ("GoToBedroom", "Bedroom"),
			("GoToCloset", "BedroomCloset"), ("GoToBed", "BedroomBed"), ("GoToOutside", "Outside"),
			("GoToShop", "OutsideStore"), ("GoToSchoolRoad", "SchoolRoad"), ("GoToSchoolYard", "SchoolYard"),
			("GoToForest", "Forest"), ("GoToLake", "Lake"), ("GoToTrain", "Train")
		};

		/// <summary>The rooms with sub-rooms and their sub-rooms' buttons, left to right, for the pad.</summary>
		static readonly (string Scene, string[] Activities)[] SubRoomSpots =
		{
			("Kitchen", new[] { "GoToCounter", "GoToTable" }), ("Bathroom", new[] { "GoToSink", "GoToTub" }),
			("Bedroom", new[] { "GoToCloset", "GoToBed" }),
			("Outside", new[] { "GoToShop", "GoToSchoolRoad", "GoToSchoolYard", "GoToForest", "GoToLake", "GoToTrain" })
		};

		/// <summary>Called by BuildMain.</summary>
		public void BuildRooms()
		{
			var canvas = new GameObject("Rooms").AddComponent<CanvasPanel>();
			foreach (string scene in Locations)
			{
				SceneManager.RegisterSceneBuilder("Locations/" + scene, _ =>
				{
					var screen = new GameObject(scene, typeof(RectTransform), typeof(CanvasGroup));
					screen.transform.SetParent(canvas.transform);
					var room = screen.AddComponent<MultiScenePanel>();
					if (scene == "Lake") TakesThePad(room, BuildFishing(room, BuildJoystick(room)));
					if (scene == "Forest") TakesThePadOnceChanged(room, BuildForestItems(room));
					if (scene == "OutsideStore") TakesThePad(room, Object.FindObjectOfType<ShopItems>(true));
					if (scene == "BathroomTub") BuildBath(room);
				});
			}

			var panel = new GameObject("NavigationPanel", typeof(CanvasGroup));
			panel.SetActive(false);
			foreach (var room in RoomButtons)
			{
				var button = Child<Button>(panel, room.Activity);
				button.gameObject.AddComponent<CanvasGroup>();
				var navigationButton = button.gameObject.AddComponent<NavigationButton>();
				Set(navigationButton, "_scene", room.Scene);
				Set(navigationButton, "activityRule", room.Activity);
				Set(navigationButton, "_button", button);
				Set(navigationButton, "_panel", button.gameObject.AddComponent<BasicPanel>());
				navigationButton.OnValidPress = new UnityEvent();
				button.onClick.AddListener(navigationButton.OnClick);

				var hint = button.gameObject.AddComponent<NavigationIndicator>();
				Set(hint, "_activityType", room.Activity);
				Set(hint, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
				hint.navigationButton = navigationButton;
				hint.images = new List<Image>();
				hint.Glow = new GameObject(room.Activity + "Glow");
				hint.Glow.transform.SetParent(button.transform);
			}
			panel.AddComponent<NavigationPanel>();

			foreach (var room in SubRoomSpots)
			{
				var controller = Child<SubRoomController>(panel, room.Scene + "Spots");
				Set(controller, "_roomName", room.Scene);
				var spots = room.Activities.Select(activity =>
				{
					var spot = Child<SubRoomInteractable>(controller.gameObject, activity + "Spot");
					Set(spot, "_navigationIndicator", panel.transform.Find(activity).GetComponent<NavigationIndicator>());
					var selected = new GameObject(activity + "Selected");
					selected.transform.SetParent(spot.transform);
					selected.SetActive(false);
					Set(spot, "_selectedImage", selected);
					return spot;
				}).ToList();
				// Each spot links to every spot on either side, the nearest first.
				for (int i = 0; i < spots.Count; i++)
				{
					var links = spots.Skip(i + 1).Select(node => new SubRoomNodeConection { direction = SubRoomDirection.Right, node = node })
						.Concat(spots.Take(i).Reverse().Select(node => new SubRoomNodeConection { direction = SubRoomDirection.Left, node = node }));
					Set(spots[i], "_subRoomNodeConections", links.ToList());
				}
				Set(controller, "_interactables", spots);
			}
			panel.SetActive(true);

			var leave = new GameObject("LeaveSubRoom").AddComponent<NavigationQuitSubroom>();
			var leaveButton = MenuButton(leave.gameObject, "LeaveSubRoomButton", leave.GoToParentRoom);
			Set(leave, "targetObject", leaveButton.gameObject);

			new GameObject("ActivityManager").AddComponent<ActivityManager>().dialogInputButton = "Enter";
			BuildPadControls(canvas, panel, leaveButton);

			BuildPages();
			BuildPickUp();
			BuildBook<DiaryPageLoader, PhotoDrawingAlbum>("PhotoAlbum", nameof(DiaryChapter));
			BuildBook<HistoricalPageLoader, ReadDiary>("Diary", nameof(HistoricalChapter));
			BuildChapterEnd();
			BuildCredits();
		}

		/// <summary>
		/// What the pad does in the rooms: the shoulder buttons cycle the five home rooms (the
		/// controller is a child of the rooms' canvas, so it wakes when the game has loaded, as the
		/// canvas wakes its children then), with the hint that shows in those rooms only; Escape
		/// goes home from Outside and, from the places outside with an activity of their own, back
		/// Outside; the in-game device button switches between the mouse and the pad; and the
		/// bookshelf whose presses drop books.
		/// </summary>
		static void BuildPadControls(CanvasPanel canvas, GameObject panel, Button leaveButton)
		{
			Button RoomButton(string activity) => panel.transform.Find(activity).GetComponent<Button>();
			var movement = new GameObject("RoomMovement");
			movement.SetActive(false);
			movement.transform.SetParent(canvas.transform);
			Set(movement.AddComponent<RoomMovementController>(), "_navigationButtons", new[] { "GoToWorkroom", "GoToKitchen", "GoToBathroom", "GoToBedroom", "GoToLivingroom" }
				.Select(activity => RoomButton(activity).GetComponent<NavigationButton>()).ToList());
			Set(new GameObject("RoomMovementHint").AddComponent<PlaceEnabler>(), "_activeRoomLocation",
				RoomLocation.WorkRoom | RoomLocation.Kitchen | RoomLocation.Bathroom | RoomLocation.Bedroom | RoomLocation.LivingRoom);

			var home = PadButton("GoHomeFromOutside", ActivityButtonSelection.RightButton, new UnityEvent(), RoomButton("GoToLivingroom"));
			var outside = home.gameObject.AddComponent<GoBackFromOutside>();
			Set(outside, "_onOutside", Event(home.ActivateListener));
			Set(outside, "_notOutside", Event(home.DeactivateListener));

			var back = new GameObject("GoBackSubRoom");
			back.SetActive(false);
			var goBack = back.AddComponent<GoBackSubRoom>();
			var leave = PadButton("GoBackOutside", ActivityButtonSelection.RightButton, Event(goBack.GoBack), null);
			leave.transform.SetParent(back.transform);
			Set(goBack, "_onEnabled", Event(leave.ActivateListener));
			Set(goBack, "_onDisabled", Event(leave.DeactivateListener));
			Set(goBack, "_goBackButton", leaveButton);
			var shop = new GameObject("GoBackFromShop").AddComponent<GoBackFromShop>();
			back.transform.SetParent(shop.transform);
			Set(shop, "_onShop", Event(() => back.SetActive(true)));
			Set(shop, "_notShop", Event(() => back.SetActive(false)));

			var device = new GameObject("ControllerManager");
			device.SetActive(false);
			var manager = device.AddComponent<ControllerManager>();
			Set(manager, "_onControllerActive", new UnityEvent());
			Set(manager, "_onMouseActive", new UnityEvent());
			Set(manager, "_mouseImage", new GameObject("MouseIcon"));
			Set(manager, "_controllerImage", new GameObject("ControllerIcon"));
			device.SetActive(true);
			MenuButton(device, "ControllerButton", manager.CheckController, manager.ChangeController);

			var shelf = new GameObject("Bookshelf", typeof(RectTransform));
			var books = shelf.AddComponent<BookInstantiater>();
			var templates = new GameObject("BookTemplates");
			templates.SetActive(false);
			Set(books, "_spawnables", Enumerable.Range(0, 2).Select(i =>
			{
				var book = Child<BookDestroyer>(templates, "FallingBook" + i);
				book.particleSystem = book.gameObject.AddComponent<ParticleSystem>();
				return book.gameObject;
			}).ToList());
			MenuButton(shelf, "BookshelfButton", books.SpawnNewStuff);
		}

		/// <summary>The tub's "BathButton": the bath runs once its restrictions allow it, and a refusal plays its prompt.</summary>
		static void BuildBath(MultiScenePanel tub)
		{
			var bath = Child<ActivityRestrictionsHandler>(tub.gameObject, "BathButton");
			Set(bath, "activityRule", "WashTub");
			bath.gameObject.AddComponent<Button>().onClick.AddListener(() =>
			{
				if (bath.CanRun()) PRIBEVAN.ActivityService.Instance.RunActivity("WashTub");
			});
		}

		/// <summary>The lake's touch joystick, which the fishing turns on and leaving the lake turns off.</summary>
		static VirtualJoystick BuildJoystick(MultiScenePanel lake)
		{
			lake.gameObject.AddComponent<Canvas>();
			var joystick = new GameObject("Joystick", typeof(RectTransform), typeof(CanvasGroup));
			joystick.SetActive(false);
			joystick.transform.SetParent(lake.transform);
			var stick = joystick.AddComponent<VirtualJoystick>();
			var background = new GameObject("Background", typeof(RectTransform)).GetComponent<RectTransform>();
			background.SetParent(joystick.transform);
			background.sizeDelta = new Vector2(200, 200);
			var handle = new GameObject("Handle", typeof(RectTransform)).GetComponent<RectTransform>();
			handle.SetParent(background);
			Set(stick, "background", background);
			Set(stick, "handle", handle);
			stick.JoystickInputEvent = new JoystickInputEvent();
			joystick.SetActive(true);
			lake.OnDisabled = Event(stick.DeactivateJoystick);
			return stick;
		}

		/// <summary>
		/// The lake's fishing screen: its button "StartFishing" (on the panel of the lake's
		/// activities, which the fishing hides) starts the fishing, "CancelFishing" ends it; the
		/// rod, the floater, the line (a rope image stretched between them) and the fish that swims
		/// in the play area around the floater (starting outside it) and is caught after three
		/// seconds over the floater, the catch's picture and the points it flies by, the splash, and
		/// the loot: a fish, trash and the treasure, as the data's items allow. Returns its pad
		/// driver, which moves the rod on the pad's stick.
		/// </summary>
		static FishingActivity BuildFishing(MultiScenePanel lake, VirtualJoystick stick)
		{
			var go = new GameObject("Fishing", typeof(RectTransform));
			go.SetActive(false);
			go.transform.SetParent(lake.transform);
			var fishing = go.AddComponent<FishingActivityController>();
			fishing.TIME_REQUIRED_CATCH = 3;
			RectTransform Part(string name, bool shown = true)
			{
				var part = new GameObject(name, typeof(RectTransform));
				part.transform.SetParent(go.transform);
				part.SetActive(shown);
				return part.GetComponent<RectTransform>();
			}
			Set(fishing, "_joystick", stick);
			foreach (var name in new[] { "_floater", "_fishingRod", "_fish", "_fishingLine", "_fishCaughtImage" })
				Set(fishing, name, Part(char.ToUpper(name[1]) + name.Substring(2), false).gameObject);
			foreach (var name in new[] { "_tweenTransformMiddle", "_tweenTransformCorner", "_tweenTransformGarbageEnd" })
				Set(fishing, name, Part(name.Substring("_tweenTransform".Length)).transform);
			fishing.PlayArea = Part("PlayArea");
			fishing.PlayArea.sizeDelta = new Vector2(600, 400);
			(fishing.MaxPositionX = Part("MaxX")).localPosition = new Vector3(300, 0, 0);
			(fishing.MaxPositionY = Part("MaxY")).localPosition = new Vector3(0, 200, 0);
			(fishing.MinPositionY = Part("MinY")).localPosition = new Vector3(0, -200, 0);
			var fish = go.transform.Find("Fish");
			fish.localPosition = new Vector3(250, 150, 0);
			var fishAI = fish.gameObject.AddComponent<FishAI>();
			fishAI.moveSpeed = 150;
			fishAI.movementArea = fishing.PlayArea;
			Set(fishing, "_fishAI", fishAI);
			go.transform.Find("FishCaughtImage").gameObject.AddComponent<Image>();
			var line = go.transform.Find("FishingLine").gameObject.AddComponent<FishingLine>();
			line.ropeImage = Child<Image>(line.gameObject, "Rope").rectTransform;
			(line.startPoint, line.endPoint) = (go.transform.Find("FishingRod"), go.transform.Find("Floater"));
			Set(go.transform.Find("Floater").gameObject.AddComponent<FloaterRippleAnimation>(), "_fishingActivityController", fishing);
			Set(fishing, "_floaterAnimator", Part("FloaterAnimator").gameObject.AddComponent<Animator>());
			var activities = Part("AllActivities").gameObject;
			activities.AddComponent<CanvasGroup>();
			Set(fishing, "_allActivitiesPanel", activities.AddComponent<BasicPanel>());
			MenuButton(activities, "StartFishing", fishing.StartActivity);
			var cancel = MenuButton(go, "CancelFishing", fishing.CancelActivity).gameObject;
			cancel.SetActive(false);
			Set(fishing, "_cancelActivityButton", cancel);
			Set(fishing, "_onFinishFishing", new UnityEvent());
			Set(fishing, "_lootList", new List<FishingActivityController.FishingReward>
			{
				new() { ItemName = "Fish", RewardType = FishingActivityController.FishingRewardType.Fish, LootProbability = 1 },
				new() { ItemName = "Newspaper", RewardType = FishingActivityController.FishingRewardType.Trash, LootProbability = 1 },
				new() { ItemName = "Glasses", RewardType = FishingActivityController.FishingRewardType.Treasure, LootProbability = 1 }
			});
			fishing.waterEffect = new GameObject("WaterSplash");
			foreach (var ring in new[] { "Ring", "Splash" }) Child<CanvasGroup>(fishing.waterEffect, ring);
			var pad = go.AddComponent<FishingActivity>();
			Set(pad, "_fishingActivityController", fishing);
			Set(pad, "_onEnabled", new UnityEvent());
			Set(pad, "_onDisabled", new UnityEvent());
			go.SetActive(true);
			return pad;
		}

		/// <summary>
		/// A place's pad screen takes the pad as the place shows: the way back from the places
		/// outside (GoBackSubRoom) ends the current activity before it leaves.
		/// </summary>
		static void TakesThePad(MultiScenePanel place, ActivityController screen)
		{
			place.OnEnabled ??= new UnityEvent();
			place.OnEnabled.AddListener(screen.ActivateActivity);
		}

		/// <summary>
		/// The forest's pad screen takes the pad once the change to the forest is done (the
		/// canvas's "Utility/PostChangeScene", after SpawnService has put the day's pickups on their
		/// spots), for as long as the forest is loaded.
		/// </summary>
		static void TakesThePadOnceChanged(MultiScenePanel place, ActivityController screen)
		{
			System.Action take = () =>
			{
				if (place.TargetState) screen.ActivateActivity();
			};
			PRIBEVAN.GameEventService.AddListener("Utility/PostChangeScene", take);
			Set(screen, "_onDisabled", Event(() => PRIBEVAN.GameEventService.RemoveListener("Utility/PostChangeScene", take)));
		}

		/// <summary>
		/// The forest's pad screen: a spot for each of the forest's activities (the PickUp
		/// activity's are the spots the pickups spawn on, the screen being their SpawnItemContainer),
		/// whose prompt the shoulder buttons move and whose top button clicks the button the spot holds.
		/// </summary>
		static ForestItems BuildForestItems(MultiScenePanel forest)
		{
			var go = new GameObject("ForestItems");
			go.SetActive(false);
			go.transform.SetParent(forest.transform);
			var screen = go.AddComponent<ForestItems>();
			Set(screen, "_onEnabled", new UnityEvent());
			Set(screen, "_onDisabled", new UnityEvent());
			Set(go.AddComponent<SpawnItemContainer>(), "_navigation", "Forest");
			Set(screen, "_forestItems", ShippedRules("Activity").Where(rule => (string)rule.Value["$type"] == "Activity" && (string)rule.Value["Navigation"] == "Forest")
				.SelectMany(rule => rule.Name == "PickUp" ? PickUpSpots : new[] { rule.Name }).Select(name =>
			{
				var item = Child<ForestItem>(go, name + "Spot");
				var prompt = Marker(item.gameObject, name + "Prompt");
				var pick = PadButton(name + "Pick", ActivityButtonSelection.UpButton, Event(item.GetItem), null);
				pick.transform.SetParent(prompt.transform);
				Set(item, "_activityButton", prompt);
				Set(item, "_basicStartActivity", pick);
				if (PickUpSpots.Contains(name))
				{
					var spot = new GameObject(name, typeof(RectTransform));
					spot.transform.SetParent(item.transform);
					var placement = spot.AddComponent<SpawnablePlacement>();
					Set(placement, "_name", name);
					Set(placement, "spawnableTypes", new List<ItemType> { ItemType.PickUpItem });
					Set(placement, "_spawnablePickUpItems", new List<string>());
				}
				return item;
			}).ToList());
			go.SetActive(true);
			return screen;
		}

		/// <summary>The forest's spots for the pickups the stocker spawns there, named as SpawnService knows them.</summary>
		static readonly string[] PickUpSpots = { "PickUpSpawner_01", "PickUpSpawner_02", "PickUpSpawner_03" };

		/// <summary>
		/// The pickup the game spawns on a spot ("Prefabs/SpawnableItems/PickUpContainer"): its
		/// button "PickUp" runs the PickUp activity, flies the pickup by the screen's middle to the
		/// inventory button and then gives its item to the player's inventory. It is printed as it
		/// shows.
		/// </summary>
		static void BuildPickUp()
		{
			var template = new GameObject("PickUpTemplate");
			template.SetActive(false);
			var container = new GameObject("PickUpContainer", typeof(RectTransform));
			container.transform.SetParent(template.transform);
			var go = new GameObject("PickUp", typeof(RectTransform), typeof(Image));
			go.transform.SetParent(container.transform);
			var button = go.AddComponent<Button>();
			var activity = go.AddComponent<ActivityButton>();
			Set(activity, "_button", button);
			Set(activity, "activities", new List<string> { "PickUp" });
			activity.OnInvalidPress = new UnityEvent();
			var pickUp = go.AddComponent<ActivityPickUp>();
			Set(pickUp, "_inventoryName", "PlayerInventory");
			var fly = go.AddComponent<TweenEventHandler>();
			var tween = go.AddComponent<TweenPickUpItem>();
			tween.bakeTarget = go.transform;
			fly.TweensToFire = new List<AbstractTween> { tween };
			fly.PostTweenEvents = Event(pickUp.FinalizePickup);
			activity.OnValidPress = Event(fly.Run);
			button.onClick.AddListener(activity.Run);
			go.AddComponent<PickUpShown>();
			Resources.Register("Prefabs/SpawnableItems/PickUpContainer", container);
		}

		/// <summary>Prints a spawned pickup as it shows, after its spot's name: "[PickUpSpawner_01] Flowers".</summary>
		sealed class PickUpShown : MonoBehaviour
		{
			void Start() => _printer($"[{transform.parent.parent.name}] {GetComponent<Image>().sprite?.name}");
		}

		/// <summary>A pad button's listener that runs the action and clicks the button, set up before it wakes.</summary>
		static BasicStartActivity PadButton(string name, ActivityButtonSelection selection, UnityEvent action, Button button)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			var pad = go.AddComponent<BasicStartActivity>();
			Set(pad, "_activityButtonSelection", selection);
			Set(pad, "_action", action);
			Set(pad, "_activityButton", button);
			go.SetActive(true);
			return pad;
		}

		/// <summary>An event whose invocation runs the actions in turn.</summary>
		static UnityEvent Event(params UnityAction[] actions)
		{
			var e = new UnityEvent();
			foreach (var action in actions) e.AddListener(action);
			return e;
		}

		/// <summary>
		/// The end credits panel that the debug option ShowCredits shows, with its roll: the
		/// pre-credits slide, the scrolling credits text and the point it scrolls to.
		/// </summary>
		static void BuildCredits()
		{
			var panel = new GameObject("EndCredits", typeof(RectTransform), typeof(CanvasGroup));
			panel.GetComponent<CanvasGroup>().alpha = 0;
			panel.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
			panel.AddComponent<BasicPanel>();
			var credits = panel.AddComponent<CreditsTween>();
			credits.PreCreditsCanvasGroup = Child<CanvasGroup>(panel, "PreCredits");
			var scroll = new GameObject("Scroll", typeof(RectTransform), typeof(CanvasGroup));
			scroll.transform.SetParent(panel.transform);
			credits.ScrollCanvasGroup = scroll.GetComponent<CanvasGroup>();
			credits.ScrollContainer = scroll.GetComponent<RectTransform>();
			credits.ScrollTarget = new GameObject("ScrollTarget", typeof(RectTransform)).GetComponent<RectTransform>();
			credits.ScrollTarget.SetParent(panel.transform);
			Set(credits, "TextMeshProComponent", Child<TextMeshProUGUI>(scroll, "CreditsText"));
		}

		/// <summary>
		/// The chapter summary's contents: the statistics (a slider and a text for each of the
		/// chapter's choices, the three shares) with their continue button, the questions of the
		/// feedback form with its send button, and the written feedback with its send button.
		/// </summary>
		static void BuildChapterEnd()
		{
			var stats = Object.FindObjectOfType<StatisticsPanel>(true);
			stats.gameObject.AddComponent<CanvasGroup>();
			foreach (var field in new[] { "_greenStat", "_redStat", "_yellowStat" })
				Set(stats, field, Child<TextMeshProUGUI>(stats.gameObject, field.TrimStart('_')));
			Set(stats, "_button", Child<Button>(stats.gameObject, "StatisticsContinueButton"));
			for (int i = 0; i < 3; i++)
			{
				var choice = Child<UserChoice>(stats.GridObject.gameObject, "Choice" + i);
				Set(choice, "_slider", Child<Slider>(choice.gameObject, "Slider"));
				Set(choice, "_question", Child<TextMeshProUGUI>(choice.gameObject, "Text"));
			}

			var feedback = Object.FindObjectOfType<FeedbackPanel>(true);
			feedback.gameObject.AddComponent<CanvasGroup>();
			Set(feedback, "_button", Child<Button>(feedback.gameObject, "SendAnswersButton"));
			for (int i = 0; i < 3; i++)
			{
				var question = Child<FeedbackQuestion>(feedback.GridObject.gameObject, "Question" + i);
				Set(question, "_slider", Child<Slider>(question.gameObject, "Slider"));
				foreach (var field in new[] { "_question", "_lowerBound", "_upperBound" })
					Set(question, field, Child<TextMeshProUGUI>(question.gameObject, field.TrimStart('_')));
			}

			var written = Object.FindObjectOfType<UserInputFeedbackPanel>(true);
			written.gameObject.AddComponent<CanvasGroup>();
			Set(written, "_inputField", Child<InputField>(written.gameObject, "FeedbackText"));
			Set(written, "_button", Child<Button>(written.gameObject, "SendFeedbackButton"));
		}

		/// <summary>
		/// The page spawner with the buttons that make a drawing a favourite or not, a page prefab
		/// for each page type (its texts and pictures, no art), and the frames on the wall that show
		/// the favourites.
		/// </summary>
		static void BuildPages()
		{
			var spawner = new GameObject("BookPageSpawner", typeof(RectTransform)).AddComponent<BookPageSpawner>();
			var favourites = spawner.gameObject.AddComponent<FavoriteImageHandler>();
			Set(favourites, "_addFavoriteButton", MenuButton(spawner.gameObject, "AddFavoriteButton", favourites.AddImageToFavorites).gameObject);
			Set(favourites, "_removeFavoriteButton", MenuButton(spawner.gameObject, "RemoveFavoriteButton", favourites.RemoveImageFromFavorites).gameObject);
			Set(spawner, "_favoriteImageHandler", favourites);
			foreach (var pair in spawner.PrefabsToSpawn)
			{
				var page = new GameObject(pair.Key, typeof(RectTransform));
				if (!typeof(PageRule).Assembly.GetType("Lantaro.MyChild." + pair.Key).IsAbstract)
				{
					var populater = page.AddComponent<BookPagePopulater>();
					foreach (var field in new[] { "_titleField1", "_titleField2", "_textField1", "_textField2" })
						Set(populater, field, Child<TextMeshProUGUI>(page, field.TrimStart('_')));
					foreach (var field in new[] { "_background", "_imageContainer1", "_imageContainer2", "_imageContainer3", "_imageContainer4" })
						Set(populater, field, Child<Image>(page, field.TrimStart('_')));
				}
				Resources.Register(pair.Value, page);
			}

			var wall = new GameObject("FavoriteFrames");
			for (int i = 0; i < 4; i++)
			{
				var frame = Child<Image>(wall, "FavoriteFrame" + i);
				var favourite = frame.gameObject.AddComponent<FavoriteImageFrame>();
				Set(favourite, "FrameIndex", i);
				Set(favourite, "_frameImage", frame);
				Set(favourite, "_image", Child<Image>(frame.gameObject, "FavoriteImage" + i));
			}
		}

		/// <summary>
		/// A book with its page loader and turner, the page it shows, its properties (the page last
		/// read, unread), its buttons (open, the next and the previous page, close, a bookmark for
		/// each shipped chapter page of the loader's type) and its pad screen, which takes the pad
		/// while the book is open in pad mode.
		/// </summary>
		static void BuildBook<TLoader, TPad>(string name, string chapter) where TLoader : BookPageLoader where TPad : ActivityController
		{
			var bookObject = new GameObject(name, typeof(RectTransform));
			var book = bookObject.AddComponent<Book>();
			var loader = bookObject.AddComponent<TLoader>();
			var turner = bookObject.AddComponent<BookPageTurner>();
			var flip = bookObject.AddComponent<BookAutoFlip>();
			Set(book, "_PageLoader", loader);
			Set(book, "_pageTurner", turner);
			Set(book, "_saveIndexToProperty", "Game/LastPageRead" + name);
			Set(book, "_unreadProperty", "Game/HasUnread" + name);
			Set(loader, "_bookPageSpawner", UnityEngine.Object.FindObjectOfType<BookPageSpawner>());
			Set(loader, "_bookPageTurner", turner);
			Set(turner, "_book", book);
			Set(turner, "_rightNext", Child<Image>(bookObject, name + "Page"));
			Set(flip, "_book", book);
			Set(flip, "_bookPageTurner", turner);
			var previous = MenuButton(bookObject, name + "PreviousButton", flip.FlipBackwardInstantly);
			var next = MenuButton(bookObject, name + "NextButton", flip.FlipForwardInstantly);
			Set(flip, "_previousButton", previous);
			Set(flip, "_nextButtons", next);
			loader.BookmarkButtons = ShippedRules("PageRule").Where(rule => (string)rule.Value["$type"] == chapter).Select((rule, i) =>
			{
				var bookmark = MenuButton(bookObject, name + "Bookmark" + i);
				var jump = bookmark.gameObject.AddComponent<BookAutoFlip>();
				Set(jump, "_book", book);
				Set(jump, "_bookPageTurner", turner);
				bookmark.onClick.AddListener(jump.FlipToPage);
				return bookmark;
			}).ToList();
			var pad = bookObject.AddComponent<TPad>();
			Set(pad, "_onEnabled", new UnityEvent());
			Set(pad, "_onDisabled", new UnityEvent());
			Set(pad, "_leftArrow", previous);
			Set(pad, "_rightArrow", next);
			Set(pad, "_closeAlbum", MenuButton(bookObject, "Close" + name + "Button", pad.DisableActivity));
			MenuButton(bookObject, "Open" + name + "Button", book.Run, flip.SetButtonStatesCorrespondingAvailablePages, () =>
			{
				if (ControllerSelector.instance.useController) pad.ActivateActivity();
			});
		}
	}
}
