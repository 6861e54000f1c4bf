/*
 * Checks the services that react to a day change, in a fresh game for each test. NextDay advances
 * the date and starts the morning directly on GameTimeService and then settles. Other tests use
 * the "nextday" console command or the end-day buttons. The tests cover the season and the shop's
 * stock, a crisis that loses the game, broken promises, the day-change macros, and the forest's
 * reserved items, read from a private dictionary of SpawnService. The placed snowman and the daily
 * animal visit are checked as well.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The services that act on a day change.</summary>
	public class DayServicesTests : Gameplay
	{
		public DayServicesTests() => NewGame();

		/// <summary>
		/// A day change as the services see it: the date, then the day's first period. (The
		/// shipped days end a chapter every day or two, and a chapter's end waits on its panels.)
		/// </summary>
		void NextDay()
		{
			GameTimeService.Instance.UpdateDate(GameTimeService.Instance.Day + 1, false, false);
			GameTimeService.Instance.UpdatePeriod(TimeOfDayPeriod.Morning, 1, false);
			// Settle lets the reactions that run over frames finish before anything is asserted.
			Host.Settle();
		}

		[Fact]
		public void ASeasonChangesOnItsStartDayAndTheShopsStockEndsOnItsEndDay()
		{
			// The shop's bread count is taken on day 1. Day 2 is summer and day 3 autumn, with the
			// garden sprites switched and bread unchanged; on day 4 one bread is gone.
			var bread = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread");
			NextDay();
			Assert.Equal("Summer", GlobalProperties.Get<string>("Season", null));
			NextDay();
			Assert.Equal("Autumn", GlobalProperties.Get<string>("Season", null));
			Assert.Equal(("AutumnGarden", "Autumn"), (GameObject.Find("GardenView").GetComponent<Image>().sprite.name, GameObject.Find("GardenBackdrop").GetComponent<Image>().sprite.name));
			Assert.Equal(bread, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));

			NextDay();
			Assert.Equal(bread - 1, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));
		}

		[Fact]
		public void ACrisisHeldDayAfterDayLosesTheGame()
		{
			// The loop stops once IsHopeLoseGame is set or after 15 days. StomachFull is reset to
			// 0 each day so the starving crisis holds throughout.
			for (int day = 0; day < 15 && !GlobalProperties.Get("IsHopeLoseGame", false); day++)
			{
				GlobalProperties.Set("StomachFull", 0f);
				NextDay();
			}
			Assert.True(GlobalProperties.Get("IsHopeLoseGame", false));
			Assert.True(GlobalProperties.Get("IsCrisisStarving", false));
		}

		/// <summary>The items kept for a room until it is there to spawn them in.</summary>
		static List<string> KeptFor(string room)
		{
			// Reads the private _reservedNavigationItems by reflection and returns an empty list
			// for a room with no entry, so the asserts compare rather than throw.
			var kept = (Dictionary<string, List<string>>)typeof(SpawnService).GetField("_reservedNavigationItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SpawnService.Instance);
			return kept.TryGetValue(room, out var items) ? items : new List<string>();
		}

		[Fact]
		public void APromiseLeftUnkeptIsBrokenWhenItsPeriodsOrDaysHavePassed()
		{
			var activities = ActivityService.Instance;
			// The evening breaks ReadStory but not PlayWithBall, and the next day breaks
			// PlayWithBall, so BrokenPromise is invoked twice.
			activities.AddPromise("ReadStory");
			activities.AddPromise("PlayWithBall");

			Enter("major Evening");
			Assert.Equal(new[] { "PlayWithBall" }, activities.CurrentPromisActivities.Select(promise => promise.Name));
			Enter("nextday");
			Assert.Empty(activities.CurrentPromisActivities);
			Assert.Equal(2, GameEventService.Get<IPromiseEvent>(typeof(BrokenPromise)).InvocationCount);
		}

		[Fact]
		public void TheDayChangesEventRunsItsMacros()
		{
			GlobalProperties.Set("Today/HasPlayedBall", true);
			Enter("nextday");
			// The default true makes a missing property fail the assert, so only the day-change
			// macro setting it false passes.
			Assert.False(GlobalProperties.Get("Today/HasPlayedBall", true));
		}

		[Fact]
		public void TheForestIsStockedForTheSeasonAndRestockedAfterItsRefreshDaysInTheNext()
		{
			// Day 1 reserves two Flowers for the forest, days 2 and 3 still hold two items, and on
			// day 4 they are two Pinecones.
			Assert.Equal(new[] { "Flowers", "Flowers" }, KeptFor("Forest"));
			Enter("nextday");
			Enter("nextday");
			Assert.Equal(2, KeptFor("Forest").Count);
			Enter("nextday");
			Assert.Equal(new[] { "Pinecone", "Pinecone" }, KeptFor("Forest"));
		}

		[Fact]
		public void APlacedSnowmanGoesTheNextDayAndANewOneComesOnItsDay()
		{
			// Placing the snowman records day 1; the next day removes it from the inventory, and
			// on day 146 a new snowman is reserved for its placement.
			Enter("add item SnowManForest");
			Assert.Equal(1, GlobalProperties.Get("SnowmanDayPlaced", 0));
			Enter("nextday");
			Assert.False(GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").HaveItem("SnowManForest"));

			GameTimeService.Instance.UpdateDate(146, false, false);
			Assert.Equal("SnowManCraftingItem", SpawnService.Instance.GetReservedItemForSpawnablePlacement("SpawnablePlacementSnowman"));
		}

		[Fact]
		public void EachDayTheAnimalThatWaitedLongestVisitsAndOnlyTheDeerInWinter()
		{
			string[] animals = { "Fox", "Squirrel", "Ducks", "Heron" };
			// Four end-day rounds take day 1 to day 5, which is winter. Sorted, the animals' spawn
			// days are 0, 2, 3 and 4: one animal has not come yet and one came on each of days 2
			// to 4. On day 5 the deer comes.
			for (int day = 0; day < 4; day++)
			{
				Host.Enter("!press EndDayButton");
				Host.Enter("!press StatisticsContinueButton");
			}
			Assert.Equal((5, "Winter"), (GameTimeService.Instance.Day, GlobalProperties.Get<string>("Season", null)));
			Assert.Equal(new[] { 0, 2, 3, 4 }, animals.Select(animal => GlobalProperties.Get("DaySpawned" + animal, 0)).OrderBy(day => day));
			Assert.Equal(5, GlobalProperties.Get("DaySpawnedDeer", 0));
		}
	}
}
