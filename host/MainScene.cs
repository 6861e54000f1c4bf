using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The scenes of a game ("Main" with the game's services and objects, "Loading", and the room
	/// scenes under Locations/, which have no content of their own) and the main menu's buttons,
	/// each a Button object named so "!press NAME" presses it.
	/// </summary>
	public partial class GameHost
	{
		static readonly string[] Locations =
		{
			"Bathroom", "BathroomSink", "BathroomTub", "Bedroom", "BedroomBed", "BedroomCloset", "Forest",
			"Kitchen", "KitchenCounter", "KitchenTable", "Lake", "LivingRoom", "Outside", "OutsideStore",
			"School", "SchoolRoad", "SchoolYard", "Train", "Work", "Workroom"
		};

		static readonly string[] Chapters = { "FirstChapter", "SecondChapter" };

		/// <summary>
		/// The menu side of a game, in the boot scene beside the main menu: the scene loader, the
		/// session closer, the services that live outside a game, and the menus: main (new game,
		/// continue, chapters, quit), the erase prompt shown before a new game replaces the
		/// autosave, the child choice and the chapters. Returns every menu for the manager.
		/// </summary>
		Menu[] BuildGameMenus(MenuManager manager, Menu main)
		{
			SceneManager.RegisterSceneBuilder("Main", _ => BuildMain());
			SceneManager.RegisterSceneBuilder("Loading", _ => BuildLoading());
			foreach (var location in Locations)
			{
				SceneManager.RegisterSceneBuilder("Locations/" + location, _ => new GameObject(location));
			}

			var services = new GameObject("MenuServices");
			services.AddComponent<LocalisationService>();
			services.AddComponent<GameEventService>();
			services.AddComponent<DialogueService>();
			services.AddComponent<SimpleResourceHandler>();

			var canvas = new GameObject("MenuCanvas").AddComponent<CanvasGroup>();
			manager.transform.SetParent(canvas.transform);
			Set(PRIBEVAN.Game.Instance, "_menuCanvasGroup", canvas);

			var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
			var startedLoading = Panel<LoadingPanel>("StartedLoadingPanel");
			startedLoading.CanvasGroup.alpha = 0;
			Set(loader, "_menuCanvasGroup", canvas);
			Set(loader, "_startedLoadingPanel", startedLoading);
			var session = new GameObject("GameSession").AddComponent<StopGameSession>();
			session.OnPostGameResetEvent.AddListener(() => PRIBEVAN.Game.Instance.GoBackToMenu());

			var child = MenuWith<SelectKidController>(manager, "ChildMenu");
			var chose = child.gameObject.AddComponent<ChoseChild>();
			var newGame = child.gameObject.AddComponent<NewGame>();
			Set(newGame, "_loader", loader);
			var klaus = MenuButton(child.gameObject, "KlausButton", chose.AdoptKlaus, newGame.Run);
			var karin = MenuButton(child.gameObject, "KarinButton", chose.AdoptKarin, newGame.Run);
			karin.gameObject.SetActive(false);
			UnityAction swap = () =>
			{
				klaus.gameObject.SetActive(!klaus.gameObject.activeSelf);
				karin.gameObject.SetActive(!karin.gameObject.activeSelf);
			};
			var left = MenuButton(child.gameObject, "ChildLeftButton", swap);
			var right = MenuButton(child.gameObject, "ChildRightButton", swap);
			MenuButton(child.gameObject, "ChildBackButton", () => manager.OpenMenu(main.Name));
			Set(child, "_klausButton", klaus);
			Set(child, "_karinButton", karin);
			Set(child, "_leftButton", left);
			Set(child, "_rightButton", right);

			var erase = MenuWith<EraseGameController>(manager, "EraseMenu");
			Set(erase, "_buttons", new[]
			{
				MenuButton(erase.gameObject, "EraseConfirmButton", () => manager.OpenMenu(child.name)),
				MenuButton(erase.gameObject, "EraseCancelButton", () => manager.OpenMenu(main.Name))
			}.Select(b => b.GetComponent<MainMenuButtonController>()).ToList());

			var chapters = MenuWith<SelectChapterController>(manager, "ChapterMenu");
			Set(chapters, "_buttons", Chapters.Select(name =>
			{
				var fromChapter = Child<ContinueGameFromChapter>(chapters.gameObject, name);
				Set(fromChapter, "ChapterName", name);
				var info = fromChapter.gameObject.AddComponent<ChapterMenuInfo>();
				Set(info, "_chapterName", name);
				Set(info, "_buttonText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Title"));
				Set(info, "_calendarMonthText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Month"));
				Set(info, "_calendarDateText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Date"));
				return MenuButton(fromChapter.gameObject, name + "Button", fromChapter.Run).GetComponent<MainMenuButtonController>();
			}).ToList());
			MenuButton(chapters.gameObject, "ChapterBackButton", () => manager.OpenMenu(main.Name));

			main.gameObject.AddComponent<CanvasGroup>();
			var autosave = main.gameObject.AddComponent<HasAutoSaveEvent>();
			autosave.AutoExecute = false;
			autosave.OnHasAutosave = new UnityEvent();
			autosave.OnHasAutosave.AddListener(() => manager.OpenMenu(erase.name));
			autosave.OnDontHaveAutosave = new UnityEvent();
			autosave.OnDontHaveAutosave.AddListener(() => manager.OpenMenu(child.name));
			MenuButton(main.gameObject, "NewGameButton", autosave.Run);
			var continueButton = MenuButton(main.gameObject, "ContinueButton", main.gameObject.AddComponent<ContinueGame>().Run);
			continueButton.gameObject.AddComponent<HideIfNoGames>();
			MenuButton(main.gameObject, "ChaptersButton", () => manager.OpenMenu(chapters.name));
			MenuButton(main.gameObject, "QuitButton", main.gameObject.AddComponent<QuitApplication>().QuitGame);

			return new[] { main, child.GetComponent<Menu>(), erase.GetComponent<Menu>(), chapters.GetComponent<Menu>() };
		}

		/// <summary>
		/// The game itself: its services, the child with one state per mood, the panels and the
		/// art root the rooms load under, the end of the day (the day transition that the bed's
		/// lamp fires runs the end-of-day logic with its autosave, then rolls the calendar), and
		/// the in-game menu's end of the day and ways back to the menu and out.
		/// </summary>
		void BuildMain()
		{
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.orthographic = true;

			var services = new GameObject("GameServices");
			services.AddComponent<GameManager>();
			services.AddComponent<GameTimeService>();
			services.AddComponent<ActivityService>();
			services.AddComponent<NavigationService>();
			services.AddComponent<GameSeasonService>();
			services.AddComponent<HopeService>();
			services.AddComponent<GlobalEventsService>();
			services.AddComponent<GameItemStockerService>();
			services.AddComponent<PickUpStockerService>();
			services.AddComponent<SpawnService>();
			services.AddComponent<DecorationService>();
			services.AddComponent<AnimalService>();
			new GameObject("SubRoomManager").AddComponent<SubRoomManager>();

			var live2D = new GameObject("Live2D");
			live2D.AddComponent<LAppModelProxy>();
			live2D.AddComponent<Live2DManager>();
			live2D.AddComponent<Live2DController>();

			var character = new GameObject("Character");
			character.AddComponent<CharacterMoodMatrix>();
			character.AddComponent<Character>();
			State<HappyState>(character);
			State<SadState>(character);
			State<ShameState>(character);
			State<AnxiousState>(character);
			State<AngryState>(character);
			State<TraumaState>(character);

			new GameObject("Art").AddComponent<UISceneRoot>();
			Panel<UpperPanel>("UpperPanel");
			Panel<NotePanel>("NotePanel");
			Panel<LoadingPanel>("LoadingPanel");

			var savescreen = Panel<DayToDayPanel>("Savescreen");
			var preDay = Child<PreDayLogic>(savescreen.gameObject, "PreDayLogic");
			var summary = Panel<ChapterSummaryPanel>("ChapterSummaryPanel");
			Set(summary, "_chapterTitle", Child<TMPro.TextMeshProUGUI>(summary.gameObject, "Title"));
			var feedback = Child<FeedbackPanel>(summary.gameObject, "FeedbackPanel");
			Set(feedback, "_gridObject", Child<Transform>(feedback.gameObject, "Questions"));
			Set(summary, "_feedbackPanel", feedback);
			var stats = Child<StatisticsPanel>(summary.gameObject, "StatisticsPanel");
			Set(stats, "_gridObject", Child<Transform>(stats.gameObject, "Choices"));
			Set(summary, "_stats", stats);
			Set(summary, "_userInputFeedbackPanel", Child<UserInputFeedbackPanel>(summary.gameObject, "UserInputFeedbackPanel"));
			Set(summary, "_choices", new UserChoice[0]);
			Set(preDay, "_chapterSummaryPanel", summary);
			new GameObject("Achievements").AddComponent<TAStatsHairStylistAchievement>();
			Set(preDay, "_completedGamePanel", Panel<BasicPanel>("CompletedGamePanel"));
			var tween = Child<TweenDay2Day>(savescreen.gameObject, "TweenDay2Day");
			foreach (var field in typeof(TweenDay2Day).GetFields().Where(f => f.FieldType == typeof(TMPro.TextMeshProUGUI) || f.FieldType == typeof(RectTransform)))
			{
				var part = new GameObject(field.Name);
				part.transform.SetParent(tween.transform);
				field.SetValue(tween, part.AddComponent(field.FieldType));
			}
			GameEventService.AddListener("Utility/Day2DayTransition", () => preDay.StartCoroutine(preDay.Run(() =>
			{
				tween.PrepareTween();
				tween.RunTween(() => { });
			})));

			var menu = new GameObject("InGameMenu");
			MenuButton(menu, "EndDayButton", () => GameEventService.Fire("Utility/Day2DayTransition", menu));
			var back = menu.AddComponent<BackToMenu>();
			MenuButton(menu, "BackToMenuButton", back.GoBackToMenuAndCloseGameSession);
			MenuButton(menu, "PauseToMenuButton", menu.AddComponent<GoBackToMenuCommand>().Run);
			MenuButton(menu, "EndSessionButton", Object.FindObjectOfType<StopGameSession>().StopGameSessionIfRunning);
			MenuButton(menu, "ExitGameButton", menu.AddComponent<ExitGame>().Run);
			var quit = Child<QuitApp>(menu, "QuitApp");
			Set(quit, "_runCommand", "ApplicationQuit");
			MenuButton(menu, "QuitGameButton", quit.Run);
			BuildRooms();
			BuildChild();
		}

		/// <summary>One of the child's mood states, with the evaluator of its strength.</summary>
		static void State<T>(GameObject character) where T : CharacterState
		{
			var state = Child<T>(character, typeof(T).Name);
			var evaluator = state.gameObject.AddComponent<CharacterEvaluator>();
			Set(evaluator, "_state", state);
			Set(state, "_evaluator", evaluator);
		}

		void BuildLoading()
		{
			Panel<LoadingPanel>("LoadingPanel");
		}

		static T Panel<T>(string name) where T : AbstractPanel
		{
			var go = new GameObject(name);
			go.AddComponent<CanvasGroup>();
			return go.AddComponent<T>();
		}

		/// <summary>A menu of the manager's with its gamepad controller.</summary>
		static T MenuWith<T>(MenuManager manager, string name) where T : Component
		{
			var menu = Child<Menu>(manager.gameObject, name);
			var group = menu.gameObject.AddComponent<CanvasGroup>();
			group.alpha = 0;
			group.interactable = false;
			return menu.gameObject.AddComponent<T>();
		}

		/// <summary>A button whose clicks run the actions in turn, with its highlight for the pad.</summary>
		static Button MenuButton(GameObject parent, string name, params UnityAction[] actions)
		{
			var button = Child<Button>(parent, name);
			foreach (var action in actions) button.onClick.AddListener(action);
			var controller = button.gameObject.AddComponent<MainMenuButtonController>();
			Set(controller, "_menuButton", button);
			Set(controller, "_glowEffect", new GameObject(name + "Glow"));
			return button;
		}
	}
}
