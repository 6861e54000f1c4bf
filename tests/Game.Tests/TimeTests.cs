/*
 * Tests the game clock through whole play sequences: each test starts a new game, drives it with
 * activities, typed commands and button presses, then checks the day, period, minor unit, saves,
 * timers, season jumps and the clock, calendar and lighting views.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Partner;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The day's time, from the day config's start to the next day's autosave.</summary>
	public class TimeTests : Gameplay
	{
		/// <summary>
		/// xUnit builds a fresh instance for each fact, so every test starts from a new game.
		/// </summary>
		public TimeTests() => NewGame();

		[Fact]
		public void ADayStartsFromItsConfigSpendsItsUnitsAndEndsIntoTheNextDayWithAnAutosave()
		{
			var time = GameTimeService.Instance;
			// A new game begins on day 1, Morning, minor unit 1, named Thursday, with two Porridge
			// and no autosave yet.
			Assert.Equal((1, TimeOfDayPeriod.Morning, 1, "Thursday"), (time.Day, time.PeriodOfDay, time.MinorPeriod, GlobalProperties.Get<string>("NamedDay", null)));
			Assert.Equal(2, GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").NumItem("Porridge"));
			Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE));

			// One Craft spends a single unit, moving the minor unit from 1 to 2.
			ActivityService.Instance.RunActivity("Craft");
			Assert.Equal(2, time.MinorPeriod);

			// Ending the day resets the minor unit to 1, moves Thursday to Friday, queues Eat as
			// mandatory and writes the autosave.
			Host.Enter("!press EndDayButton");
			Assert.Equal((2, TimeOfDayPeriod.Morning, 1, "Friday"), (time.Day, time.PeriodOfDay, time.MinorPeriod, GlobalProperties.Get<string>("NamedDay", null)));
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());
			Assert.True(SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE));
		}

		[Fact]
		public void ATimerRestartedFromItsOwnCallbackFiresAgainAndTheOtherTimersKeepTheirTurn()
		{
			var time = GameTimeService.Instance;
			var fired = new System.Collections.Generic.List<string>();
			void Later() => fired.Add("Later");
			void Again()
			{
				fired.Add("Again");
				// The count check restarts the timer only on the first call, so Again fires at
				// about 1s and 2s, ahead of Later at 3s.
				if (fired.Count == 1) time.StartTimer(1f, Again);
			}
			time.StartTimer(3f, Later);
			time.StartTimer(1f, Again);
			// The assertion needs these 120 frames to run past the 3-second timer.
			EngineLoop.RunFrames(120);
			Assert.Equal(new[] { "Again", "Again", "Later" }, fired);
		}

		[Fact]
		public void TheDayAfterAChaptersLastDayBeginsTheNextChapterOnceItsSummaryIsClosed()
		{
			var time = GameTimeService.Instance;
			// The first press moves to day 2; the second stops on the chapter summary, so the day
			// is still 2.
			Host.Enter("!press EndDayButton");
			Host.Enter("!press EndDayButton");
			Assert.Equal(2, time.Day);

			// Continuing from the summary opens day 3 in SecondChapter and writes a chapter save.
			Host.Enter("!press StatisticsContinueButton");
			Assert.Equal((3, TimeOfDayPeriod.Morning, "SecondChapter"), (time.Day, time.PeriodOfDay, GlobalProperties.Get<string>("Chapter", null)));
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());
			Assert.True(SaveManifest.HasSave("SecondChapter", SaveEntryType.Chapter));
		}

		[Fact]
		public void EndingASpecialDaySkipsToTheNextOneInTheSeasonOfItsDate()
		{
			// Selects the DayConfig_159 option by its text, so that run starts in Winter.
			var days = Object.FindObjectOfType<TestStart>().GetComponentInChildren<Dropdown>();
			days.value = days.options.FindIndex(option => option.text == "DayConfig_159");
			Host.Enter("!press TestContinueButton");
			Assert.Equal("Winter", GlobalProperties.Get<string>("Season", null));

			// Each press jumps to the listed day rather than day+1, e.g. 297 to 304, and the
			// season follows the new date.
			foreach (var (day, season) in new[] { (297, "Spring"), (304, "Spring"), (317, "Spring"), (443, "Autumn") })
			{
				Host.Enter("!press EndDayButton");
				Assert.Equal((day, season), (GameTimeService.Instance.Day, GlobalProperties.Get<string>("Season", null)));
				Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());
			}
		}

		[Fact]
		public void TheClocksTheCalendarAndTheLightingFollowAPeriodAndADayChange()
		{
			var clock = Object.FindObjectOfType<Clock>();
			var dial = GameObject.Find("TempClock").GetComponent<TempClock>();
			var wired = Object.FindObjectOfType<TempWiredClock>();
			var calendar = Object.FindObjectOfType<Calendar>();
			var lighting = GameObject.Find("RoomLighting").GetComponent<Animator>();

			ActivityService.Instance.RunActivity("Craft");
			Host.Settle();
			// After one Craft the first unit image is opaque and the second transparent.
			Assert.Equal((1f, 0f), (clock.TimeUnitImages_Unused[0].color.a, clock.TimeUnitImages_Unused[1].color.a));
			ActivityService.Instance.RunActivity("Eat");
			ActivityService.Instance.RunActivity("Craft");
			Host.Settle();
			// After Eat and Craft the minor unit is 3 and both unit images are transparent.
			Assert.Equal((3, 0f, 0f), (GameTimeService.Instance.MinorPeriod, clock.TimeUnitImages_Unused[0].color.a, clock.TimeUnitImages_Unused[1].color.a));

			// The test's own Enter sets the period; Evening fills the dial and wired overlays to
			// 0.75.
			Enter("major Evening");
			Assert.Equal("EveningIcon", clock.PeriodIconImage.sprite.name);
			Assert.Equal(("EveningDialIcon", 0.75f), (dial.Icon.sprite.name, dial.overlay.fillAmount));
			Assert.Equal(("EveningTimePeriod", 0.75f), (wired.TimePeriodImage.sprite.name, wired.secundaryOverly.fillAmount));
			Assert.Equal((int)DaytimeLighting.Night, lighting.GetInteger("DayLighting"));

			// The next day puts overlays back to 0 and Morning lighting, and the calendar reads 20
			// JUL.
			Assert.Contains("Changing to day 2", Enter("nextday"));
			Assert.Equal("MorningIcon", clock.PeriodIconImage.sprite.name);
			Assert.Equal(("MorningTimePeriod", 0f), (wired.TimePeriodImage.sprite.name, wired.secundaryOverly.fillAmount));
			Assert.Equal((int)DaytimeLighting.Morning, lighting.GetInteger("DayLighting"));
			Assert.Equal(("20", "JUL"), (calendar.dayTextMeshPro.text, calendar.monthTextMeshPro.text));

			Host.Enter("!press CalendarButton");
			// Cells with a day of 0 or less are dropped; the rest are sorted so index 19 is day
			// 20.
			var days = Object.FindObjectsOfType<CalendarCell>().Where(cell => cell.day > 0).OrderBy(cell => cell.day).ToArray();
			Assert.Equal(31, days.Length);
			Assert.Equal(19, days.Count(cell => cell.crossedImage.enabled));
			Assert.False(days[19].crossedImage.enabled);
			// Found while open, because GameObject.Find does not return inactive objects.
			var month = GameObject.Find("MonthView");
			Host.Enter("!press CloseCalendarButton");
			Assert.False(month.activeSelf);
		}
	}
}
