/*
 * Exercises the activity service in a fresh game, which the constructor starts for each test.
 * Running an activity costs one minor period unless one of its restrictions refuses it. The day's
 * mandatory queue comes from a day config and empties as its activities run. An activity button's
 * press depends on its room's lock, and activity panels fade their canvas group in or out as an
 * activity starts or stops. Host.Settle follows the commands whose effects land over later frames.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Activities that cost time, their restrictions, and the mandatory queue.</summary>
	public class ActivityTests : Gameplay
	{
		/// <summary>
		/// Each test starts from a new game, so the minor period is 1 before the first activity
		/// runs, as the refused Eat below shows.
		/// </summary>
		public ActivityTests() => NewGame();

		static GameTimeService Time => GameTimeService.Instance;
		static ActivityService Activities => ActivityService.Instance;

		[Fact]
		public void AnActivityRefusedOnItsRestrictionPlaysItsPromptAndCostsNoTime()
		{
			// The TraumatizedForBath flag makes the bath button play its refusal line instead of
			// running; Continue dismisses that prompt before the next step.
			Enter("goto Tub");
			GlobalProperties.Set("TraumatizedForBath", true);
			Assert.Contains("> I don't want to take a bath!", Enter("!press BathButton"));
			Enter("!press Continue");

			// While the child is away at school, Eat is refused and the minor period stays at 1;
			// once the child is Available, the same call moves it to 2.
			GlobalProperties.Set("ChildAwayState", AwayState.School);
			Activities.RunActivity("Eat");
			Assert.Equal(1, Time.MinorPeriod);
			GlobalProperties.Set("ChildAwayState", AwayState.Available);
			Activities.RunActivity("Eat");
			Assert.Equal(2, Time.MinorPeriod);
		}

		[Fact]
		public void TheMandatoryQueueLoadsFromTheDayConfigAndEmptiesAsItsActivitiesRun()
		{
			// The cast gives a writable DayConfig, and the edit changes the loaded rules in place.
			// The entry inserted here does not show up in the queue asserted below, which holds
			// only Eat.
			var day = (DayConfig)GameRules<MyChildRules>.Get<IDayConfig>("DayConfig_2");
			day.MandatoryActivites[PRIBEVAN.GameTime.TimeOfDayPeriod.Morning].Insert(0, new KeyValuePair<string, int>("Wrok", 1));
			// Ending the day loads the queue whose contents are asserted next.
			Host.Enter("!press EndDayButton");
			Assert.Equal(new[] { "Eat" }, Activities.CurrentMandatoryActivities.Select(m => m.fullName));

			// Running the one queued activity removes it, leaving the queue empty, and moves the
			// minor period from 1 to 2.
			Activities.RunActivity("Eat");
			Assert.Empty(Activities.CurrentMandatoryActivities);
			Assert.Equal(2, Time.MinorPeriod);
		}

		[Fact]
		public void AnActivityButtonRunsItsActivityOnlyWhileItsRoomIsUnlocked()
		{
			// Builds an ActivityButton by hand: Set fills its _button and activities fields by
			// name, onClick is routed to Run, and each OnInvalidPress raises the refused count.
			var go = new GameObject("CraftButton", typeof(Button));
			var button = go.AddComponent<ActivityButton>();
			ControllerInputTests.Set(button, "_button", go.GetComponent<Button>());
			ControllerInputTests.Set(button, "activities", new List<string> { "Craft" });
			button.OnInvalidPress = new UnityEvent();
			int refused = 0;
			button.OnInvalidPress.AddListener(() => refused++);
			go.GetComponent<Button>().onClick.AddListener(button.Run);

			// With Workroom unlocked, Craft runs: the period goes from 1 to 2 and nothing is
			// refused.
			Host.Enter("!press CraftButton");
			Assert.Equal((2, 0), (Time.MinorPeriod, refused));

			// Once Workroom is locked, the same press fires OnInvalidPress instead, so refused
			// becomes 1 and the period stays at 2.
			Activities.FoundAndRunMacro("lock Workroom");
			Host.Enter("!press CraftButton");
			Assert.Equal((2, 1), (Time.MinorPeriod, refused));
		}

		/// <summary>
		/// A panel counts as shown at alpha 1 and hidden at 0; GameObject.Find only sees active
		/// objects, so a missing or inactive panel throws here.
		/// </summary>
		static float Shown(string panel) => GameObject.Find(panel).GetComponent<CanvasGroup>().alpha;

		[Fact]
		public void AStartedActivityShowsItsPanelAndHidesTheShopUntilItStops()
		{
			Host.Enter("goto Shop");
			Assert.Equal((0f, 1f), (Shown("HideAndSeekPanel"), Shown("ShopPanel")));

			// While HideAndSeek runs, its panel shows and the shop and fish panels hide because
			// another activity has started.
			new StartActivityCommand(Activities.gameObject, "HideAndSeek").Run();
			Host.Settle();
			Assert.Equal((1f, 0f, 0f), (Shown("HideAndSeekPanel"), Shown("ShopPanel"), Shown("FishPanel")));

			// Stopping the activity puts the shop back to its state before the start.
			new StopActivityCommand(Activities.gameObject, "HideAndSeek").Run();
			Host.Settle();
			Assert.Equal((0f, 1f), (Shown("HideAndSeekPanel"), Shown("ShopPanel")));
		}

		[Fact]
		public void APanelMadeAfterTheGameLoadedFollowsItsActivityAsTheOthersDo()
		{
			// Made after the game has loaded and configured like the scene's panels: shown only
			// while HideAndSeek runs. The first Settle must leave it hidden at alpha 0.
			var late = Create<ActivityPanel>("LatePanel", panel =>
			{
				panel.gameObject.AddComponent<CanvasGroup>();
				panel.Activity = "HideAndSeek";
				panel.HideOnOtherStartedActivity = true;
				panel.ShowOnlyIfStarted = true;
			});
			Host.Settle();
			Assert.Equal(0f, late.CanvasGroup.alpha);

			new StartActivityCommand(Activities.gameObject, "HideAndSeek").Run();
			Host.Settle();
			Assert.Equal(1f, late.CanvasGroup.alpha);
		}
	}
}
