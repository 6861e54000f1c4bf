/*
 * Types console commands into a game that the constructor boots through the new game and child
 * menus. Enter returns the console's reply to the line. Each assert checks either the reply to a
 * valid line or the command's own error for an argument it cannot use, along with the state the
 * command leaves. The commands covered are day and period changes, inventory and mandatory lists,
 * dialogue logging and cancelling, child and Live2D settings, and the game's macros.
 */
using System;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The console's game commands (GConsoleCustomCommands, GConsoleMacros) typed into the running game's console.</summary>
	[Collection("Engine")]
	public class ConsoleCommandTests : Gameplay
	{
		/// <summary>
		/// New game with Klaus chosen: the tests below find the day 1 intro dialogue running and
		/// its entry in the mandatory list.
		/// </summary>
		public ConsoleCommandTests() => Boot("!press NewGameButton", "!press KlausButton");

		[Fact]
		public void DayAndPeriodCommandsMoveTheGameAndRefuseWhatTheyCantParse()
		{
			// changeday 3 moves to day 3. 50 is refused with the closest day, 8. previousday then
			// goes from 3 to 2, and nextday from 2 to 3.
			Assert.Contains("Changing to day 3", Enter("changeday 3"));
			Assert.Equal(3, GameTimeService.Instance.Day);
			Assert.Contains("Unable to parse x to integer", Enter("changeday x"));
			Assert.Contains("Can't find dayconfig with day value 50, closest day is 8", Enter("changeday 50"));
			Assert.Contains("Changing to day 2", Enter("previousday"));
			Assert.Contains("Changing to day 3", Enter("nextday"));

			// A major period change writes PeriodOfDay, and a name that is not a TimeOfDayPeriod
			// gets the parse error.
			Assert.Contains("Changed to period Evening", Enter("major Evening"));
			Assert.Equal("Evening", GlobalProperties.Get<string>("PeriodOfDay"));
			Assert.Contains("Unable to parse \"Dusk\" to TimeOfDayPeriod", Enter("major Dusk"));
		}

		[Fact]
		public void InventoryAndMandatoryCommandsShowAndClearTheGamesState()
		{
			Assert.Contains("Porridge", Enter("inventory PlayerInventory"));
			Assert.Contains("Found no inventory : Wardrobe", Enter("inventory Wardrobe"));
			Assert.Contains("#Story_Day_001@Intro", Enter("listmandatory"));

			// After clearAllMandatory, listmandatory prints only its header and a newline.
			Enter("clearAllMandatory");

			Assert.Empty(ActivityService.Instance.CurrentMandatoryActivities);
			Assert.Equal("Current mandatory tasks : " + Environment.NewLine, Enter("listmandatory"));
		}

		[Fact]
		public void DialogueCommandsShowAndCancelTheRunningDialogueAndTheDayGoesOn()
		{
			Assert.Contains("[Story_Day_001@Intro:1]", Enter("logDialogue"));

			// Cancelling stops the dialogue and drops the intro from the log and the list. Eat
			// stays queued and is listed after a tab, ending with its own newline.
			Enter("canceldialogue");

			Assert.False(Dialogue.Instance.IsRunning);
			Assert.DoesNotContain("[Story_Day_001@Intro:", Enter("logDialogue"));
			Assert.Equal("Current mandatory tasks : \tEat\n" + Environment.NewLine, Enter("listmandatory"));
		}

		[Fact]
		public void ChildAndLive2DCommandsSetTheChildOrGiveTheirOwnError()
		{
			// Child names are matched by case: "Karin" is accepted and "klaus" is refused.
			Assert.Contains("Changing child to Karin", Enter("child Karin"));
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
			Assert.Contains("\"klaus\" is invalid child name", Enter("child klaus"));

			Enter("motion Happy");
			Assert.Equal("Happy", GlobalProperties.Get<string>("Motion"));
			// param needs a name and a value: a line with one part fails the count check, "big"
			// fails the float parse, and an unknown name fails last.
			Assert.Contains("Invalid length of parameters, wanted 2", Enter("param Smile"));
			Assert.Contains("Can't parse big to float", Enter("param Smile big"));
			Assert.Contains("Invalid param name", Enter("param Smile 0.5"));
			Assert.Contains("Couldn't find evaluator by name Nothing", Enter("eval Nothing"));
		}

		[Fact]
		public void MacroCommandsRunTheGamesMacros()
		{
			Enter("add item Bread");
			Assert.True(GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory").HaveItem("Bread"));
			Enter("remove item Bread");
			Assert.False(GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory").HaveItem("Bread"));

			// "get cash" finds the Cash value set above, while Money is no property, and a bare
			// "get" asks for a name.
			Enter("set Cash 50");
			Assert.Contains("50", Enter("get cash"));
			Assert.Contains("Unable to parse property Money to name", Enter("get Money"));
			Assert.Contains("Need to provide a game property name", Enter("get"));

			// lock and unlock write the room's IsAccessible property.
			Enter("lock Bathroom");
			Assert.False(GlobalProperties.Get<bool>("Navigation/Bathroom/IsAccessible"));
			Enter("unlock Bathroom");
			Assert.True(GlobalProperties.Get<bool>("Navigation/Bathroom/IsAccessible"));

			Assert.Contains("Registerted to Cash", Enter("subscribe Cash"));
			Assert.Contains("Unable to register, found no property or navigation named Money", Enter("subscribe Money"));
			Assert.Contains("Invalid macro", Enter("queue Nothing"));
			Assert.Contains("[Exception] System.IndexOutOfRangeException", Enter("spawn Doll"));
			// A line that matches no command gets a "Command not found" reply.
			Assert.Contains("Command not found: ForceLoad", Enter("ForceLoad"));
		}
	}
}
