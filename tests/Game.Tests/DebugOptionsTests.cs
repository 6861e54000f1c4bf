/*
 * Drives the game's debug options through the Enter console helper on a new game, then checks the
 * effect in global properties, game time, the inventory, the child's mood traits or scene objects.
 * Several options are two-step: one command names an argument such as a season, item or day, and a
 * second command applies it, so those pairs must keep their order. The last test writes visual log
 * entries on Log itself, so it clears them again at its end.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The debug options, information pages, bug report and visual debugger over a game started from the menu.</summary>
	[Collection("Engine")]
	public class DebugOptionsTests : Gameplay
	{
		/// <summary>
		/// xUnit builds a new instance for each fact, so every test begins from its own new game.
		/// </summary>
		public DebugOptionsTests() => NewGame();

		[Fact]
		public void OptionsChangeTheRunningGame()
		{
			// The season is named by one command and applied by the next.
			Enter("!option NewSeason Winter");
			Enter("!option SetSeason");
			Assert.Equal("Winter", GlobalProperties.Get<string>("Season"));

			Enter("!option StartChapter2");
			// The expected day is the start day the rules give the second chapter, not a fixed
			// number.
			Assert.Equal(GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.Model.Chapter>("SecondChapter").StartDay, GameTimeService.Instance.Day);

			// The cash is read first because the option adds exactly 1000 to whatever the new game
			// holds.
			int cash = GlobalProperties.Get<int>("Cash");
			Enter("!option AddCash");
			Assert.Equal(cash + 1000, GlobalProperties.Get<int>("Cash"));

			Enter("!option ChangeChild Karin");
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
			Enter("!option CancelDialogue");
			Assert.False(Dialogue.Instance.IsRunning);
			Enter("!option ClearAllMandatoryActivities");
			Assert.Empty(ActivityService.Instance.CurrentMandatoryActivities);
		}

		[Fact]
		public void TheOptionsOnTimeDaysTraitsItemsAndLosingRunOnTheShippedData()
		{
			Enter("!option ClearAllMandatoryActivities");
			var periods = new List<TimeOfDayPeriod>();
			// Time advances one step at a time until night, capped at 20 steps so a clock that
			// never reaches night fails the assertion below rather than looping.
			while (GameTimeService.Instance.PeriodOfDay != TimeOfDayPeriod.Night && periods.Count < 20)
			{
				Assert.DoesNotContain("Exception", Enter("!option ProgressTime"));
				periods.Add(GameTimeService.Instance.PeriodOfDay);
			}
			// Distinct keeps first-seen order, so this checks that every period from morning to
			// night is visited in this order; repeats of a period, such as two noon steps, still
			// pass.
			Assert.Equal(new[] { TimeOfDayPeriod.Morning, TimeOfDayPeriod.Noon, TimeOfDayPeriod.Afternoon, TimeOfDayPeriod.Evening, TimeOfDayPeriod.Night }, periods.Distinct());

			// The mood matrix is read once, and the later checks read that same object after the
			// options change it.
			var mood = PRIBEVAN.Game.Find<Character>().MoodMatrix;
			Enter("!option AddSadBuff");
			Enter("!option AddAnxietyBuff");
			Assert.True(mood.HasTraitOrTraitWithLabel("BackpackRuined") && mood.HasTraitOrTraitWithLabel("CrisisHunger"));
			Enter("!option RemoveSadBuff");
			Assert.False(mood.HasTraitOrTraitWithLabel("BackpackRuined"));

			// The inventory is checked for a different name than the one chosen, so this asserts
			// the item that giving the pickup adds, not the name passed in.
			Enter("!option PickupItem FlowerBouquet2");
			Enter("!option GivePickupItem");
			Assert.True(GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").HaveItem("PressedFlower2"));

			Enter("!option SpecialDay May17th");
			Enter("!option ChangeToSpecialDay");
			// Switching to the chosen special day sets the day counter to 304 and makes eating the
			// next mandatory activity.
			Assert.Equal(304, GameTimeService.Instance.Day);
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());

			Assert.Contains("Mother, who are these people?", Enter("!option LoseGame"));
		}

		[Fact]
		public void HopeLostToACrisisPlaysTheLostGameDialogueAndEndsTheGame()
		{
			// An empty stomach and eight entries into the starving crisis must leave the hunger
			// crisis trait on the child; the next time step is then expected to end the game by
			// lost hope.
			GlobalProperties.Set("StomachFull", 0f);
			var starving = GameRules<MyChildRules>.Get<CrisisCondition>("CrisisStarving");
			for (int day = 0; day < 8; day++) starving.Enter();
			Assert.True(PRIBEVAN.Game.Find<Character>().MoodMatrix.HasTraitOrTraitWithLabel("CrisisHunger"));

			string said = Enter("!option ProgressTime");
			Assert.True(GlobalProperties.Get<bool>("IsHopeLoseGame"));
			Assert.Contains("Mother, who are these people?", said);
			// Two continues step through the lost-game dialogue before the completed-game panel is
			// checked.
			Enter("!press Continue");
			Enter("!press Continue");

			Assert.True(GameObject.Find("CompletedGamePanel").GetComponent<BasicPanel>().TargetState);
		}

		[Fact]
		public void TheInformationPagesFillFromTheGamesState()
		{
			// A known day and one bread give the info pages values that can be matched exactly;
			// each expected line is a page, a slash and an entry.
			Enter("changeday 2");
			Enter("add item Bread");

			string info = Enter("!info");

			Assert.Contains("Game State/Day: 2", info);
			Assert.Contains("PlayerInventory/Bread: 1", info);
			Assert.Contains("Live2D/Chosen child: Klaus", info);
			Assert.Contains("Navigation/Kitchen: Unlocked: True", info);
		}

		[Fact]
		public void TheBugReportButtonOpensTheSheetBetweenItsEvents()
		{
			var events = new List<string>();
			// The listeners record the order of calls, so the assertion proves the pre event fires
			// before the post event and each fires once around the sheet.
			var reporter = Object.FindObjectOfType<ActivateBugReporter>();
			reporter.preBugReportEvent.AddListener(() => events.Add("pre"));
			reporter.postBugReportEvent.AddListener(() => events.Add("post"));

			string shown = Enter("!press BugReportButton");

			Assert.Contains("SRDebugger: no bug report service, nothing was sent.", shown);
			Assert.Equal(new[] { "pre", "post" }, events);
		}

		[Fact]
		public void TheVisualDebuggerShowsTheVisualLogLinesOnceToggled()
		{
			// Passing true includes inactive objects, which is needed because the overlay starts
			// hidden; Single also requires exactly one overlay.
			var overlay = Object.FindObjectsOfType<VisualDebugger>(true).Single();
			Assert.False(overlay.gameObject.activeSelf);
			Log.VisualLogs["Day"] = "Day 1";
			Log.VisualLogs["Place"] = "LivingRoom";

			Enter("!press VisualDebuggerButton");

			Assert.True(overlay.gameObject.activeSelf);
			// The two entries are expected in the order they were added, joined by a newline.
			Assert.Equal("Day 1\nLivingRoom", overlay.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
			Log.ResetLog();
		}
	}
}
