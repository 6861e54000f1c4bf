/*
 * Tests macro lines run through ActivityService, through the console's Enter, and through the
 * macro and day-config validators, on a new game for each test. Each test checks what a macro
 * changed, such as global properties, inventories, navigation locks, the time of day, spawn
 * reservations or promises, or what the console printed.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Lantaro.MyChild.Utils;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The macro lines of day configs, dialogue and console, and their validators.</summary>
	public class MacroTests : Gameplay
	{
		public MacroTests() => NewGame();

		static ActivityService Activities => ActivityService.Instance;

		/// <summary>The hide-and-seek events pick the hiding place and play the child's lines, fired from the console.</summary>
		[Fact]
		public void HideAndSeekStartsAndStopsWithTheChildsLines()
		{
			// Enter returns the console output, which includes the child's line. The hiding place
			// chosen is one of the scene names of the HideAndSeek group navigation.
			Assert.Contains("> Count to ten, mother! No peeking!", Enter("fire HideAndSeekStart"));
			var hidingPlaces = GameRules<MyChildRules>.GetAs<INavigation, GroupedNavigation>("HideAndSeek").Navigations.Select(t => t.SceneName);
			Assert.Contains(GlobalProperties.Get<string>("HideAndSeekNavigation"), hidingPlaces);
			Enter("!press Continue");

			Assert.Contains("> You found me!", Enter("fire HideAndSeekStop"));
			// Stopping clears the hiding place to an empty string.
			Assert.Equal("", GlobalProperties.Get<string>("HideAndSeekNavigation"));
		}

		[Fact]
		public void AMacroOfEachFamilyChangesWhatItNames()
		{
			var player = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
			foreach (var line in new[] { "set Cash 5", "add item Doll", "remove item Porridge", "lock Kitchen", "major Noon", "spawn Doll DisplayLivingRoom", "add promise ReadStory" })
			{
				// The line itself is the failure message, so a failing assert names the macro that
				// was refused.
				Assert.True(Activities.FoundAndRunMacro(line), line);
			}
			Host.Settle();

			Assert.Equal(5, GlobalProperties.Get("Cash", 0));
			// A new game has no Doll, so one add gives 1. Porridge reads 1 after one removal, so
			// the game started with 2.
			Assert.Equal((1, 1), (player.NumItem("Doll"), player.NumItem("Porridge")));
			Assert.False(GameRules<MyChildRules>.Get<INavigation>("Kitchen").IsUnlocked());
			Assert.Equal(TimeOfDayPeriod.Noon, GameTimeService.Instance.PeriodOfDay);
			Assert.Equal("Doll", SpawnService.Instance.GetReservedItemForSpawnablePlacement("DisplayLivingRoom"));
			Assert.Equal("ReadStory", Assert.Single(Activities.CurrentPromisActivities).Name);

			Activities.FoundAndRunMacro("despawn DisplayLivingRoom");
			Host.Settle();
			// Despawning the placement clears its reservation.
			Assert.Null(SpawnService.Instance.GetReservedItemForSpawnablePlacement("DisplayLivingRoom"));
		}

		/// <summary>Dirt on the one body part left clean enough dirties it to the floor, never cleaner.</summary>
		[Fact]
		public void DirtOnAPartBelowTheStepLeavesItDirty()
		{
			// Trace: body 0.02 less 0.005 would leave 0.015, but the body ends at exactly 0.
			foreach (var line in new[] { "set CleanlinessBody 0.02", "set CleanlinessFace 0", "set CleanlinessClothes 0", "add dirt 0.005" }) Enter(line);
			Assert.Equal(0f, GlobalProperties.Get<float>("CleanlinessBody"));
		}

		/// <summary>An item kept for a group navigation and despawned, by its name or by the navigation, is not spawned again on the next scene change.</summary>
		[Fact]
		public void AGroupSpawnDespawnedByNameOrNavigationIsNotTriedAgain()
		{
			// Each pass reserves Pinecone for all navigations, despawns it by item name or by
			// "All", and then changes scene. The output does not mention Pinecone.
			foreach (var (despawn, room) in new[] { ("despawn Pinecone", "goto Forest"), ("despawn All", "goto Lake") })
			{
				Enter("spawn Pinecone All");
				Enter(despawn);
				Assert.DoesNotContain("Pinecone", Enter(room));
			}
		}

		[Fact]
		public void AnUnknownMacroIsRefusedAndReported()
		{
			Assert.False(Activities.FoundAndRunMacro("bogus Kitchen"));
			string message = "";
			Assert.False(MacroValidator.IsValidMacro("bogus Kitchen", ref message));
			Assert.Contains("bogus Kitchen", message);
			// A spawn line without its placement is invalid, while remove item with an inventory
			// named is valid.
			Assert.False(MacroValidator.IsValidMacro("spawn Doll", ref message));
			Assert.Contains("spawn Doll", message);
			Assert.True(MacroValidator.IsValidMacro("remove item Doll PlayerInventory", ref message), message);

			var day = GameRules<MyChildRules>.Get<IDayConfig>("DayConfig_2") as DayConfig;
			// The misspelt activity is added to day 2's noon mandatory list. The log hook stays
			// attached only while ValidateDay runs, so only its messages are caught.
			day.MandatoryActivites[TimeOfDayPeriod.Noon].Add(new KeyValuePair<string, int>("Wrok", 1));
			var logged = new List<string>();
			Application.LogCallback log = (text, trace, type) => logged.Add(text);
			Application.logMessageReceived += log;
			DayConfigValidator.ValidateDay(day);
			Application.logMessageReceived -= log;
			Assert.Contains(logged, text => text.Contains("Mandatory Wrok is not a valid activity or label. Closest match is Work"));
		}
	}
}
