/*
 * Drives the main menu with "!press" and "!choose" commands that name buttons and dropdowns, then
 * checks what a started game leaves behind: the service pulse, the Day and Chapter properties, the
 * chosen child and the next mandatory activity. The tests cover starting with either child, going
 * back to the menu and starting again, the debug starters, and the day menu a new game opens in.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>A new game from the main menu, with either child, and the way back to the menu.</summary>
	[Collection("Engine")]
	public class NewGameTests : Gameplay
	{
		[Theory]
		[InlineData("Klaus", "!press KlausButton")]
		[InlineData("Karin", "!press ChildRightButton", "!press KarinButton")]
		public void ANewGameStartsTheFirstDayWithTheChosenChild(string child, params string[] choice)
		{
			// The new-game press always comes first. For Klaus one more press follows; for Karin
			// the menu moves right before her button is pressed.
			Boot(new[] { "!press NewGameButton" }.Concat(choice).ToArray());

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(1, GlobalProperties.Get("Day", 0));
			Assert.Equal(child, GlobalProperties.Get<string>("ChosenCharacter", null));
			Assert.NotEmpty(GameRules<MyChildRules>.Get<Activity>());
		}

		[Fact]
		public void BackToTheMenuClearsTheGameSoANewOneCanStart()
		{
			// Ending the first day moves Day from 1 to 2, which lets the checks after going back
			// show that Day was reset.
			var host = Boot("!press NewGameButton", "!press KlausButton", "!press EndDayButton");
			Assert.Equal(2, GlobalProperties.Get("Day", 0));
			host.Enter("!press BackToMenuButton");

			// After going back, the Main scene is unloaded and the pulse is cleared, yet the rules
			// stay initialised and Day reads 1 again.
			Assert.False(SceneManager.GetSceneByName("Main").isLoaded);
			Assert.False(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(1, GlobalProperties.Get("Day", 0));
			Assert.True(GameRules<MyChildRules>.Instance.Initialised);

			host.Enter("!press NewGameButton");
			// With a game already under way, a second new game needs the erase confirmation before
			// a child can be chosen.
			host.Enter("!press EraseConfirmButton");
			host.Enter("!press ChildRightButton");
			host.Enter("!press KarinButton");
			Assert.Equal(1, GlobalProperties.Get("Day", 0));
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter", null));
		}

		[Theory]
		[InlineData("StartDayButton", 2, "FirstChapter")]
		[InlineData("TestCaseButton", 443, "SpecialDays")]
		public void TheDebugStartersStartANewGameOnTheirDay(string button, int day, string chapter)
		{
			// Each starter goes to its own day and chapter: day 2 in FirstChapter, or day 443 in
			// SpecialDays. Both leave Eat as the next mandatory activity.
			Boot("!press " + button);

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(day, GlobalProperties.Get("Day", 0));
			Assert.Equal(chapter, GlobalProperties.Get<string>("Chapter", null));
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());

			// Over the running game, from the pause menu, the test case closes it and starts its day.
			Host.Enter("!press PauseToMenuButton");
			// Pressed over a running game, the test case again lands on day 443 with the pulse
			// finished.
			Host.Enter("!press TestCaseButton");
			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(443, GlobalProperties.Get("Day", 0));
		}

		[Fact]
		public void TheDayMenuTheGameStartsInStartsTheChosenDay()
		{
			NewGame();
			var menu = UnityEngine.Object.FindObjectOfType<TestStart>();
			Assert.True(menu.gameObject.activeSelf);

			// The dropdown option DayConfig_3 takes effect only when continue is pressed. The
			// result is day 3 in SecondChapter, and the menu object is deactivated.
			Host.Enter("!choose DayDropdown DayConfig_3");
			Host.Enter("!press TestContinueButton");

			Assert.Equal(3, GameTimeService.Instance.Day);
			Assert.Equal("SecondChapter", GlobalProperties.Get<string>("Chapter", null));
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());
			Assert.False(menu.gameObject.activeSelf);
		}
	}
}
