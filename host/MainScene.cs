using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Newtonsoft.Json.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The scenes of a game ("Main" with the game's services and objects, which builds the child's
	/// and the rooms' parts too, and "Loading") and the main menu's buttons, each a Button object
	/// named so "!press NAME" presses it.
	/// </summary>
	public partial class GameHost
	{
		/// <summary>The rules of a type in the shipped dataset, by name.</summary>
		static IEnumerable<JProperty> ShippedRules(string type)
		{
			return JObject.Parse(Resources.Load<TextAsset>("Rules/MyChildRules/" + type).text).Properties();
		}

		/// <summary>The room scenes, by the scene names of the shipped navigation rules.</summary>
		static IEnumerable<string> Locations => ShippedRules("INavigation").Select(rule => (string)rule.Value["SceneName"]).Where(name => !string.IsNullOrEmpty(name)).Distinct();

		/// <summary>
		/// The menu side of a game, in the boot scene beside the main menu: the scene loader, the
		/// session closer, the services that live outside a game, and the menus: main (new game,
		/// continue, chapters once one is saved, settings, quit, and the debug starters on a set
		/// day), the erase prompt shown before a new game replaces the autosave, the child choice,
		/// the chapters (each shown once saved) and the settings. Returns every menu for the
		/// manager.
		/// </summary>
		Menu[] BuildGameMenus(MenuManager manager, Menu main)
		{
			SceneManager.RegisterSceneBuilder("Main", _ => BuildMain());
			SceneManager.RegisterSceneBuilder("Loading", _ => BuildLoading());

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
			new GameObject("MainMenuOverlay").AddComponent<OverlayMainMenuCanvas>();
			var overlayHandler = services.AddComponent<MainMenuOverlayHandler>();
			var startedOrStopped = services.AddComponent<OnGameStartedOrStopped>();
			Set(startedOrStopped, "OnGameStarted", Event(overlayHandler.HideMainMenuOverlay));
			Set(startedOrStopped, "OnGameStopped", Event(overlayHandler.ShowMainMenuOverlay));
			var session = new GameObject("GameSession").AddComponent<StopGameSession>();
			session.OnPostGameResetEvent.AddListener(() => PRIBEVAN.Game.Instance.GoBackToMenu());

			var child = MenuWith<SelectKidController>(manager, "ChildMenu");
			var chose = child.gameObject.AddComponent<ChoseChild>();
			var newGame = child.gameObject.AddComponent<NewGame>();
			Set(newGame, "_loader", loader);
			UnityAction backToMain = () => manager.OpenMenu(main.Name);
			var klaus = MenuButton(child.gameObject, "KlausButton", chose.AdoptKlaus, newGame.Run, backToMain);
			var karin = MenuButton(child.gameObject, "KarinButton", chose.AdoptKarin, newGame.Run, backToMain);
			karin.gameObject.SetActive(false);
			UnityAction swap = () =>
			{
				klaus.gameObject.SetActive(!klaus.gameObject.activeSelf);
				karin.gameObject.SetActive(!karin.gameObject.activeSelf);
			};
			var left = MenuButton(child.gameObject, "ChildLeftButton", swap);
			var right = MenuButton(child.gameObject, "ChildRightButton", swap);
			MenuButton(child.gameObject, "ChildBackButton", backToMain);
			Set(child, "_klausButton", klaus);
			Set(child, "_karinButton", karin);
			Set(child, "_leftButton", left);
			Set(child, "_rightButton", right);

			var erase = MenuWith<EraseGameController>(manager, "EraseMenu");
			Set(erase, "_buttons", new[]
			{
				MenuButton(erase.gameObject, "EraseConfirmButton", () => manager.OpenMenu(child.name)),
				MenuButton(erase.gameObject, "EraseCancelButton", backToMain)
			}.Select(b => b.GetComponent<MainMenuButtonController>()).ToList());

			var chapters = MenuWith<SelectChapterController>(manager, "ChapterMenu");
			Set(chapters, "_buttons", ShippedRules("Chapter").Select(rule => rule.Name).Select(name =>
			{
				var fromChapter = Child<ContinueGameFromChapter>(chapters.gameObject, name);
				Set(fromChapter, "ChapterName", name);
				var info = fromChapter.gameObject.AddComponent<ChapterMenuInfo>();
				Set(info, "_chapterName", name);
				Set(info, "_buttonText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Title"));
				Set(info, "_calendarMonthText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Month"));
				Set(info, "_calendarDateText", Child<TMPro.TextMeshProUGUI>(info.gameObject, "Date"));
				var saved = fromChapter.gameObject.AddComponent<CanvasGroup>();
				Set(info, "_canvasGroup", saved);
				var button = MenuButton(fromChapter.gameObject, name + "Button", fromChapter.Run, backToMain).gameObject;
				var hasSave = fromChapter.gameObject.AddComponent<HasChapterSaveEvent>();
				Set(hasSave, "ChapterName", name);
				hasSave.OnHasChapter = Event(() => saved.interactable = true, () => button.SetActive(true), () => main.transform.Find("ChaptersButton").gameObject.SetActive(true));
				hasSave.OnDontHaveChapter = Event(() => saved.interactable = false, () => button.SetActive(false));
				return button.GetComponent<MainMenuButtonController>();
			}).ToList());
			MenuButton(chapters.gameObject, "ChapterBackButton", backToMain);

			Hide(main.gameObject.AddComponent<CanvasGroup>());
			var autosave = main.gameObject.AddComponent<HasAutoSaveEvent>();
			autosave.AutoExecute = false;
			autosave.OnHasAutosave = Event(() => manager.OpenMenu(erase.name));
			autosave.OnDontHaveAutosave = Event(() => manager.OpenMenu(child.name));
			MenuButton(main.gameObject, "NewGameButton", autosave.Run);
			var continueButton = MenuButton(main.gameObject, "ContinueButton", main.gameObject.AddComponent<ContinueGame>().Run);
			continueButton.gameObject.AddComponent<HideIfNoGames>();
			MenuButton(main.gameObject, "ChaptersButton", () => manager.OpenMenu(chapters.name)).gameObject.SetActive(false);
			var settings = BuildSettings(manager, main);
			MenuButton(main.gameObject, "QuitButton", main.gameObject.AddComponent<QuitApplication>().QuitGame);

			var startDay = main.gameObject.AddComponent<OverrideStartDay>();
			Set(startDay, "_loader", loader);
			startDay.OverrideValue = 2;
			MenuButton(main.gameObject, "StartDayButton", startDay.SetOverrideDayValueAndStartGame);
			var testCase = Child<StartTestCase>(main.gameObject, "StartTestCase");
			Set(testCase, "_loader", loader);
			MenuButton(main.gameObject, "TestCaseButton", testCase.Run);

			return new[] { main, child.GetComponent<Menu>(), erase.GetComponent<Menu>(), chapters.GetComponent<Menu>(), settings };
		}

		/// <summary>
		/// The game itself: its services, the child with one state per mood, the panels and the
		/// art root the rooms load under, the end of the day (the day transition that the bed's
		/// lamp fires runs the end-of-day logic with its autosave, then rolls the calendar), the
		/// debug day menu the game starts in (its dropdown lists the shipped day configs by day),
		/// and the in-game menu's end of the day and ways back to the menu and out.
		/// </summary>
		void BuildMain()
		{
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.orthographic = true;

			var services = new GameObject("GameServices");
			Set(services.AddComponent<GameManager>(), "_startInMenu", true);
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
			BuildConsoleScene();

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
			FillParts(Panel<UpperPanel>("UpperPanel"));
			FillParts(Panel<NotePanel>("NotePanel"));
			Panel<LoadingPanel>("LoadingPanel");

			var savescreen = Panel<DayToDayPanel>("Savescreen");
			savescreen.DisableInstant();
			var preDay = Child<PreDayLogic>(savescreen.gameObject, "PreDayLogic");
			var summary = Panel<ChapterSummaryPanel>("ChapterSummaryPanel");
			summary.DisableInstant();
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
			var achievements = new GameObject("Achievements");
			achievements.AddComponent<TAStatsHairStylistAchievement>();
			achievements.AddComponent<TAStatsActivitiesAchievementManager>();
			achievements.AddComponent<TAStatsRecipeBookAchievement>();
			achievements.AddComponent<TAStatsTopOfTheClassAchievement>();
			achievements.AddComponent<AchievementHandler>();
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

			var testStart = new GameObject("TestStart").AddComponent<TestStart>();
			testStart.CanvasGroup = testStart.gameObject.AddComponent<CanvasGroup>();
			var days = Child<Dropdown>(testStart.gameObject, "DayDropdown");
			days.AddOptions(ShippedRules("IDayConfig").OrderBy(rule => (int)rule.Value["Day"]).Select(rule => rule.Name).ToList());
			days.onValueChanged.AddListener(testStart.OnDropdownUpdates);
			Set(testStart, "_dropdown", days);
			testStart.StartButton = MenuButton(testStart.gameObject, "TestStartButton", testStart.StartPress);
			testStart.ContinueButton = MenuButton(testStart.gameObject, "TestContinueButton", testStart.ContinuePress);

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
			BuildTime();
			BuildChild();
			BuildDialogue();
			BuildActivityUI();
			BuildDisplays();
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
			Child<LoadingPercentage>(Panel<LoadingPanel>("LoadingPanel").gameObject, "LoadingPercentage").gameObject.AddComponent<TMPro.TextMeshProUGUI>();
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
			Hide(menu.gameObject.AddComponent<CanvasGroup>());
			return menu.gameObject.AddComponent<T>();
		}

		/// <summary>A menu starts hidden until the manager opens it.</summary>
		static void Hide(CanvasGroup group)
		{
			group.alpha = 0;
			group.interactable = false;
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
