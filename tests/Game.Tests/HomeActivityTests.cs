/*
 * Drives the home mini-games the way a room does. Each test builds the controllers it needs, wires
 * their fields and events, and then feeds input through Rewired's player 0 or Unity's mouse,
 * stepping the engine loop frame by frame. Results are read back from the game clock,
 * GlobalProperties, inventories and the state of the wired objects. RoomButton builds an activity
 * button whose valid press runs a given action. PadDriver adds an ActivityManager when none
 * exists, switches ControllerSelector to the pad and enters the sub-room before it creates the
 * driver. Bedtime and ScratchCard build the larger sleep and scratch-card setups that several
 * tests share.
 */
using System;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The mini-games at home: ball, play, sink and tub, bedtime, drawing and the workday, driven with the pad as the rooms wire them.</summary>
	[Collection("Engine")]
	public class HomeActivityTests : MiniGameFixture
	{
		/// <summary>Holds the stick on an axis for one frame.</summary>
		internal static void Stick(string axis, float value)
		{
			// Sets the axis, steps one frame so the drivers read it, then zeroes it, so the stick
			// is held for exactly that frame.
			var pad = ReInput.players.GetPlayer(0);
			pad.SetAxis(axis, value);
			EngineLoop.Step();
			pad.SetAxis(axis, 0f);
		}

		/// <summary>A room's button for the activity, whose valid press runs the scene's command.</summary>
		static ActivityButton RoomButton(string activity, UnityAction onValidPress)
		{
			var button = Add<ActivityButton>(activity + "Button");
			Set(button, "activities", new List<string> { activity });
			Set(button, "_button", button.gameObject.AddComponent<Button>());
			// A fresh event is assigned so that only the given action listens to the valid press.
			button.OnValidPress = new UnityEvent();
			button.OnValidPress.AddListener(onValidPress);
			return button;
		}

		/// <summary>A pad driver of the room, set up by setup, with the sub-room entered and the pad in use.</summary>
		internal static T PadDriver<T>(string room, Action<T> setup) where T : ActivityController
		{
			// Added only when missing, so several drivers in one test share one manager.
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom(room);
			return Create<T>(typeof(T).Name, driver =>
			{
				Set(driver, "_onEnabled", new UnityEvent());
				Set(driver, "_onDisabled", new UnityEvent());
				setup(driver);
			});
		}

		[Fact]
		public void EnterThrowsTheBallThroughTheLivingRoomsBallButtonForAnHourAndTwoCatchesEndThePlay()
		{
			var minor = GameTimeService.Instance.MinorPeriod;
			var ball = Add<Button>("Ball");
			var throwing = new GameObject("BallThrowing");
			throwing.SetActive(false);
			var animator = throwing.AddComponent<Animator>();
			var sounds = throwing.AddComponent<BallAudio>();
			Set(sounds, "_audioBallThrow", "SFX/BallThrow");
			var counter = new GameObject("BallCounter").AddComponent<ActionBallCounter>();
			counter.transform.SetParent(throwing.transform);
			counter.animator = animator;
			counter.ballInactive = ball.gameObject;
			// The valid press hides the idle ball and shows the throwing object with its animator
			// and counter.
			var play = RoomButton("PlayWithBall", () => { ball.gameObject.SetActive(false); throwing.SetActive(true); });
			ball.onClick.AddListener(play.Run);
			var controller = PadDriver<PlayWithBallController>("Livingroom", c => Set(c, "_ballButton", ball));

			// Enter before ActivateActivity changes nothing; once the driver is active, Enter
			// clicks the ball button, which runs PlayWithBall and advances the minor period by
			// one.
			Press("Enter");
			Assert.Equal(minor, GameTimeService.Instance.MinorPeriod);
			controller.ActivateActivity();
			Press("Enter");
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.Equal("PlayWithBall", GlobalProperties.Get<string>("LastActivity"));

			// Two throw-and-return cycles of ten frames per animation state are played; after the
			// second catch the counter shows the idle ball again, hides the throw and ends the
			// ball play.
			for (var i = 0; i < 2; i++)
			{
				animator.Play("BallForward");
				sounds.AudioBallThrow();
				EngineLoop.RunFrames(10);
				animator.Play("BallBackward");
				EngineLoop.RunFrames(10);
			}
			Assert.True(ball.gameObject.activeSelf && !throwing.activeSelf);
			Assert.False(GameManager.IsBallBeingPlayedWith());
			// The throw's sound was posted to the Fabric event manager as a PlaySound event.
			Assert.Contains(new KeyValuePair<string, Fabric.EventAction>("SFX/BallThrow", Fabric.EventAction.PlaySound), Fabric.EventManager.Instance.Posted);
		}

		[Fact]
		public void PlayingWithTheChildStartsItsPlayOnlyWhileTimeIsLeft()
		{
			var started = 0;
			// Counts each start through the day's event, so the second Run can be shown to start
			// nothing.
			GameEventService.AddListener("Generic_Day_001@PlayerStartedPlayGeneric", () => started++);
			var play = Add<PlayWithChildActivity>("PlayWithChild");
			play.Run();
			Assert.Equal(1, started);
			// Settle lets the started dialogue print its first line to Output.
			Host.Settle();
			Assert.Contains("> Can we play hide and seek, mother?", Output.ToString());

			// Moves the clock one past the morning's number of minor periods, leaving no time for
			// play.
			GameTimeService.Instance.UpdateMinorPeriod(GameRules<MyChildRules>.Get<IMajorTimePeriod>("MorningTimePeriod").NumMinorPeriods + 1);
			play.Run();
			Assert.Equal(1, started);
		}

		[Fact]
		public void AtTheSinkWashingCleansTheFaceForAnHourAndTheCombDraggedWithTheStickCombsTheHair()
		{
			GlobalProperties.Set("CleanlinessFace", 0.5f);
			var minor = GameTimeService.Instance.MinorPeriod;
			var wash = Add<CleanSinkActivity>("CleanSink");
			// The sink wash raises face cleanliness from 0.5 to 0.53 and spends one minor period.
			RoomButton("WashSink", wash.Run).Run();
			Assert.Equal(0.53f, GlobalProperties.Get<float>("CleanlinessFace"), 3);
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);

			var comb = Add<RectTransform>("Comb");
			var combing = RoomButton("CombHair", Add<ActivityComb>("ActivityComb").CombHair);
			var sink = PadDriver<SinkActivities>("Sink", s =>
			{
				Set(s, "_combObject", comb);
				Set(s, "_scarfObject", Add<RectTransform>("Scarf"));
				Set(s, "_speed", 300f);
				foreach (var name in new[] { "_onCombStartDrag", "_onScarfStartDrag", "_onScarfEndDrag" }) Set(s, name, new UnityEvent());
				var end = new UnityEvent();
				end.AddListener(combing.Run);
				Set(s, "_onCombEndDrag", end);
			});
			GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false).AddItem("Glasses");
			sink.SelectComb();
			// At _speed 300, one frame of full stick moves the comb 10 units and one frame of half
			// stick moves it 5, so each frame's movement scales with the axis value.
			Stick("UIHorizontal", 1f);
			Stick("UIVertical", -0.5f);
			Assert.Equal(10f, comb.anchoredPosition.x, 3);
			Assert.Equal(-5f, comb.anchoredPosition.y, 3);
			// The top button ends the drag: the end event runs CombHair, which leaves HairVariety4
			// equipped, and the driver goes inactive, so later stick input no longer moves the
			// comb.
			Press("ActionTopButton");
			Assert.False(sink.active);
			Assert.Equal("HairVariety4", GlobalProperties.Get<string>("LastHairStyleEquipped", null));
			Stick("UIHorizontal", 1f);
			Assert.Equal(10f, comb.anchoredPosition.x, 3);
		}

		[Fact]
		public void InTheTubTheSpongeDraggedWithTheStickWashesFaceAndBodyWhenTheBathEnds()
		{
			GlobalProperties.Set("CleanlinessFace", 0.5f);
			GlobalProperties.Set("CleanlinessBody", 0.2f);
			var minor = GameTimeService.Instance.MinorPeriod;
			var wash = Add<CleanTubActivity>("CleanTub");
			var sponge = Add<RectTransform>("Sponge");
			var bath = PadDriver<BathKid>("Tub", b =>
			{
				Set(b, "_spongeObject", sponge);
				Set(b, "_bandageObject", Add<RectTransform>("Bandage"));
				Set(b, "_speed", 150f);
				foreach (var name in new[] { "_onSpongeStartDrag", "_onBandageStartDrag", "_onBandageEndDrag" }) Set(b, name, new UnityEvent());
				var end = new UnityEvent();
				end.AddListener(wash.Run);
				// Stopping WashTub in the same end event, after the wash, is what leaves
				// IsOnGoingActivity false at the end.
				end.AddListener(() => ActivityService.Instance.StopActivity("WashTub"));
				Set(b, "_onSpongeEndDrag", end);
			});
			ActivityService.Instance.StartActivity("WashTub");
			bath.ActivateActivity();
			bath.SelectSponge();
			// At _speed 150, one frame of full vertical stick lifts the sponge 5 units.
			Stick("UIVertical", 1f);
			Assert.Equal(5f, sponge.anchoredPosition.y, 3);
			// Ending the drag runs the tub wash: face goes from 0.5 to 0.56 and body from 0.2 to
			// 0.26, each up 0.06, for one minor period.
			Press("ActionTopButton");

			Assert.Equal(0.56f, GlobalProperties.Get<float>("CleanlinessFace"), 3);
			Assert.Equal(0.26f, GlobalProperties.Get<float>("CleanlinessBody"), 3);
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.False(GlobalProperties.Get<bool>("IsOnGoingActivity"));
		}

		/// <summary>Bedtime's pad driver with its bed and lamp buttons, each lit by the restriction of its activity.</summary>
		static Sleep Bedtime(string bedActivity, string lampActivity, out GameObject bed, out GameObject lamp)
		{
			// Both buttons start inactive, so the tests see only what the driver lights.
			var bedButton = bed = new GameObject("BedButton");
			var lampButton = lamp = new GameObject("LampButton");
			bed.SetActive(false);
			lamp.SetActive(false);
			// Each restriction handler carries the name of the activity whose rule decides whether
			// its button lights.
			ActivityRestrictionsHandler Restriction(string name, string activity)
			{
				var handler = Add<ActivityRestrictionsHandler>(name);
				Set(handler, "activityRule", activity);
				return handler;
			}
			// Both bedtime tests start in the evening at minor period 1; the lamp test then moves
			// on to period 2.
			GameTimeService.Instance.UpdatePeriod(PRIBEVAN.GameTime.TimeOfDayPeriod.Evening, 1);
			return PadDriver<Sleep>("Bed", s =>
			{
				Set(s, "_bedActivityRestriction", Restriction("BedRestriction", bedActivity));
				Set(s, "_lampActivityRestriction", Restriction("LampRestriction", lampActivity));
				Set(s, "_bedButton", bedButton);
				Set(s, "_lampButton", lampButton);
			});
		}

		[Fact]
		public void AtBedtimeTheBedThenTheLampLightUpWhileGettingIntoBedIsAllowed()
		{
			// With both buttons bound to GetInBed, activation lights the bed, CheckLamp swaps it
			// for the lamp and CheckSleep puts the lamp out.
			var sleep = Bedtime("GetInBed", "GetInBed", out var bed, out var lamp);
			sleep.ActivateActivity();
			Assert.True(bed.activeSelf);
			sleep.CheckLamp();
			Assert.False(bed.activeSelf);
			Assert.True(lamp.activeSelf);
			sleep.CheckSleep();
			Assert.False(lamp.activeSelf);
		}

		[Fact]
		public void TheLampStaysDarkWhileItsOwnActivityIsNotAllowedEvenIfTheBedsIs()
		{
			var sleep = Bedtime("GetInBed", "ReadStory", out var bed, out var lamp);
			// At minor period 2 the bed's GetInBed is still allowed but the lamp's ReadStory is
			// not, so CheckLamp leaves the bed lit and the lamp dark.
			GameTimeService.Instance.UpdateMinorPeriod(2);
			sleep.ActivateActivity();
			sleep.CheckLamp();
			Assert.True(bed.activeSelf);
			Assert.False(lamp.activeSelf);
		}

		/// <summary>The drawing's scratch card: its camera renders the erased mask, which its progress reads.</summary>
		internal static PaintCard ScratchCard(UnityAction onFinished)
		{
			var target = Add<RectTransform>("ScratchArea");
			// The mouse test places this 200 by 200 area at (100, 100) and measures erasing across
			// it.
			target.sizeDelta = new Vector2(200f, 200f);
			return Create<PaintCard>("ScratchCard", card =>
			{
				card.gameObject.AddComponent<Camera>();
				card.EraseProgress = card.gameObject.AddComponent<EraseProgress>();
				// The mouse test replaces this eraser texture with a smaller one before it
				// measures.
				card.Eraser = new Material(Shader.Find("Eraser")) { mainTexture = new Texture2D(64, 64) };
				card.Progress = new Material(Shader.Find("Progress"));
				card.ScratchSurface = new Material(Shader.Find("ScratchSurface"));
				card.ScratchSurfaceImageSource = Add<Image>("ScratchSurface");
				card.BasicPanel = Add<CanvasGroup>("DrawingPanel").gameObject.AddComponent<BasicPanel>();
				card.targetTransform = target;
				card.OnFinishedErasing = new UnityEvent();
				// The drawing test uses this hook to reveal its finish button.
				card.OnFinishedErasing.AddListener(onFinished);
			});
		}

		[Fact]
		public void DrawingColoursADrawingAtTheBedForAnHourAndTheStarScratchesItUntilItCanBeFinished()
		{
			var picture = new Texture2D(256, 256);
			// Registered under the path the drawing loads from, so the card's surface can be
			// checked to be the same texture instance.
			Resources.Register("Art/Drawings/Drawing1", picture);
			var minor = GameTimeService.Instance.MinorPeriod;
			var finish = Add<Button>("FinishDrawing");
			finish.gameObject.SetActive(false);
			var finished = 0;
			finish.onClick.AddListener(() => finished++);
			var card = ScratchCard(() => finish.gameObject.SetActive(true));
			var drawing = Add<ActivityDrawing>("ActivityDrawing");
			drawing.gameObjectComand = Add<GameObjectCommand>("ShowDrawing");
			drawing.uiCommandColor = Add<UICommand>("ShowColour");
			drawing.navigationCommand = Add<NavigationCommand>("LockNavigation");
			drawing.colorImage = Add<Image>("Colour");
			drawing.paintCard = card;
			// Running Draw colours Drawing1 in the inventory, spends one minor period and puts the
			// picture on the scratch surface.
			RoomButton("Draw", drawing.Run).Run();
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.True(((DrawingItem)GameRules<MyChildRules>.Get<GameInventory>("DrawingsInventory").GetItem("Drawing1")).isColored);
			Assert.Same(picture, card.ScratchSurface.mainTexture);

			var star = Add<RectTransform>("Star");
			var draw = PadDriver<DrawActivity>("Bed", d =>
			{
				Set(d, "_starObject", star);
				Set(d, "_scratchCard", card);
				Set(d, "_finishDrawButton", finish);
			});
			draw.ActivateActivity();
			// Two frames let the first erase and its progress readback happen; progress starts at
			// 0.25.
			EngineLoop.RunFrames(2);
			Assert.Equal(0.25f, card.EraseProgress.GetProgress(), 2);
			// The star is steered left for 6 frames, down for 6, then right for 12; this erases
			// past 0.6 but stays within the card's EraseThreshold.
			foreach (var (axis, value, frames) in new[] { ("UIHorizontal", -1f, 6), ("UIVertical", -1f, 6), ("UIHorizontal", 1f, 12) })
			{
				for (var frame = 0; frame < frames; frame++) Stick(axis, value);
			}
			Assert.InRange(card.EraseProgress.GetProgress(), 0.6f, card.EraseThreshold);
			// Below the threshold the finish button is still hidden, so Enter presses nothing.
			Press("Enter");
			Assert.Equal(0, finished);
			// Twelve more frames upward push progress past the threshold, which fires
			// OnFinishedErasing and shows the button; Enter then presses it and the place becomes
			// BedroomBed.
			for (var frame = 0; frame < 12; frame++) Stick("UIVertical", 1f);
			Assert.True(finish.gameObject.activeSelf);
			Press("Enter");
			Assert.Equal(1, finished);
			Assert.Equal("BedroomBed", GameTimeService.Instance.Place);
		}

		[Fact]
		public void TheMouseHeldAndDraggedAcrossTheCardErasesTheWholeLineBetweenItsPositions()
		{
			var card = ScratchCard(() => { });
			card.Eraser.mainTexture = new Texture2D(16, 16);
			card.targetTransform.position = new Vector3(100f, 100f, 0f);
			card.SetScratchSurfaceTexture(new Texture2D(256, 256));
			// Progress is reset after the new surface is set, so the measurement starts with
			// nothing erased.
			card.ResetProgress();

			Input.mousePosition = new Vector3(50f, 100f, 0f);
			Input.SetMouseButton(0, true);
			// After two frames held at one point, the erased area is one square 0.125 of the card
			// on each side, so 0.125 × 0.125 of its area.
			EngineLoop.Step();
			EngineLoop.Step();
			var hole = card.EraseProgress.GetProgress();
			// Moving to x 150 within one frame erases the whole line between the two points: 100
			// units is half of the 200-unit card, plus one square's width at the ends, so 0.5 +
			// 0.125 = 0.625 of the width by 0.125 of the height.
			Input.mousePosition = new Vector3(150f, 100f, 0f);
			EngineLoop.Step();
			Input.SetMouseButton(0, false);
			EngineLoop.Step();
			Assert.Equal(0.125f * 0.125f, hole, 3);
			Assert.Equal(0.625f * 0.125f, card.EraseProgress.GetProgress(), 2);
			Assert.False(card.IsScratching);
		}

		[Fact]
		public void TheWorkdaySpendsTheDayUntilTheAfternoonAndGoingHomeLocksTheWorkroom()
		{
			EnterSubRoom("Workroom");
			var clock = Create<Clock>("Clock", c =>
			{
				c.TimeUnitImages_Glows = new[] { Add<Image>("Glow0"), Add<Image>("Glow1") };
				c.TimeUnitImages_Unused = new[] { Add<Image>("Unit0"), Add<Image>("Unit1") };
			});
			// The clock object starts hidden at (8, 4, 0); the workday moves it to the origin, and
			// going home restores this position.
			var clockObject = new GameObject("WorkClock");
			clockObject.transform.position = new Vector3(8f, 4f, 0f);
			clockObject.SetActive(false);
			var choices = Add<CanvasGroup>("WorkChoices").gameObject.AddComponent<BasicPanel>();
			Add<CanvasGroup>("ClockContainer").gameObject.AddComponent<BasicPanel>();
			var lockWork = Add<NavigationCommand>("LockWork");
			Set(lockWork, "navigation", "Workroom");
			Set(lockWork, "_runCommand", "Lock");
			var canvas = Add<CanvasGroup>("WorkCanvas");
			// Counts hide and show events: the workday hides the bottom panel once (-1), and going
			// home shows it again (0).
			var bottomPanel = 0;
			GameEventService.AddListener("UIPanel/HideBottomPanel", () => bottomPanel--);
			GameEventService.AddListener("UIPanel/ShowBottomPanel", () => bottomPanel++);
			var work = Create<WorkActivityHandler>("WorkActivityHandler", w =>
			{
				w.clock = clock;
				Set(w, "_lockWork", lockWork);
				Set(w, "_clockObject", clockObject);
				Set(w, "middleTargetTransform", Add<Transform>("Middle"));
				Set(w, "choicesPanel", choices);
				// Each command fires the UI panel event matching its field, which the counter
				// above hears.
				foreach (var (field, name) in new[] { ("_hideBottomPanel", "UIPanel/HideBottomPanel"), ("_showBottomPanel", "UIPanel/ShowBottomPanel") })
				{
					var command = Add<EventCommand>(field);
					Set(command, "_eventName", name);
					Set(w, field, command);
				}
				Set(w, "_leftRightNavButtons", new GameObject("LeftRight"));
				Set(w, "_activityCanvasGroup", canvas);
			});

			work.StartActivity();
			// 180 frames let the workday play out: the period reaches the afternoon at minor 1,
			// the choices panel opens and the clock sits at the middle transform, which is at the
			// origin.
			EngineLoop.RunFrames(180);
			Assert.Equal(PRIBEVAN.GameTime.TimeOfDayPeriod.Afternoon, GameTimeService.Instance.PeriodOfDay);
			Assert.Equal(1, GameTimeService.Instance.MinorPeriod);
			Assert.Equal("Work", GlobalProperties.Get<string>("LastActivity"));
			Assert.True(choices.TargetState);
			Assert.Equal(Vector3.zero, clockObject.transform.position);
			Assert.Equal(-1, bottomPanel);

			// Forty frames let going home hide the clock, restore its place, fade the canvas to 0
			// and lock Workroom through the LockWork command.
			work.GoHome();
			EngineLoop.RunFrames(40);
			Assert.False(clockObject.activeSelf);
			Assert.Equal(new Vector3(8f, 4f, 0f), clockObject.transform.position);
			Assert.Equal(0, bottomPanel);
			Assert.Equal(0f, canvas.alpha);
			Assert.False(((ILockable)GameRules<MyChildRules>.Get<INavigation>("Workroom")).IsUnlocked());
		}

		/// <summary>
		/// A colorMultiplier of 1 leaves overtime unlit and the choice costs no extra time; 2
		/// lights it, and RightButton then Enter run OvertimeWork for one more minor period.
		/// </summary>
		[Theory]
		[InlineData(1f, 0)]
		[InlineData(2f, 1)]
		public void OvertimeCanBeChosenOnlyWhenItsButtonIsLitAndCostsAnHourMore(float overtimeLight, int hours)
		{
			// The workroom is entered with Work started and stopped and the afternoon fired, as
			// after a workday, before the choices prompt opens.
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom("Workroom");
			ActivityService.Instance.StartActivity("Work");
			ActivityService.Instance.StopActivity("Work");
			GameEventService.Fire("Time/Afternoon", null);
			var minor = GameTimeService.Instance.MinorPeriod;

			var work = Add<WorkActivity>("WorkChoices");
			var home = Add<Button>("GoHome");
			var overtime = Add<Button>("WorkOvertime");
			// Button colours are a struct, so the copy is changed and then assigned back.
			var colors = overtime.colors;
			colors.colorMultiplier = overtimeLight;
			overtime.colors = colors;
			overtime.onClick.AddListener(() => ActivityService.Instance.RunActivity("OvertimeWork"));
			Set(work, "_goToHome", home);
			var homeGlow = new GameObject("GoHomeGlow");
			var overtimeGlow = new GameObject("OvertimeGlow");
			Set(work, "_goToHomeGlow", homeGlow);
			Set(work, "_workOvertime", overtime);
			Set(work, "_workOvertimeGlow", overtimeGlow);
			work.ActivateActivity();
			EngineLoop.Step();

			// Either way Enter closes the prompt; only the lit case adds the hour.
			Press("RightButton");
			Press("Enter");
			Assert.False(work.active);
			Assert.Equal(minor + hours, GameTimeService.Instance.MinorPeriod);

			// Opened again, the prompt glows on go home alone.
			work.ActivateActivity();
			Assert.Equal((true, false), (homeGlow.activeSelf, overtimeGlow.activeSelf));
		}
	}
}
