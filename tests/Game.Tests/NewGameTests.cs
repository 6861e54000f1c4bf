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
	public class NewGameTests : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "newgame-" + Guid.NewGuid().ToString("N"));

		public NewGameTests() => Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);

		public void Dispose()
		{
			CloseSession();
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		/// <summary>
		/// Closes a running game as the way back to the menu does, so that its rules, properties
		/// and listeners do not outlive the test, and empties the resource cache.
		/// </summary>
		internal static void CloseSession()
		{
			UnityEngine.Object.FindObjectOfType<SimpleResourceHandler>()?.UnloadAllReferences();
			if (ServiceManager.Instance != null && ServiceManager.Instance.FinishedPulse)
			{
				PRIBEVAN.Game.Instance.CloseGameSession();
				EngineLoop.RunUntilIdle(10f);
			}
		}

		/// <summary>
		/// Boots to the main menu past the first-boot panel, as a new run of the program would after
		/// the game before it closed, and enters the lines.
		/// </summary>
		internal static GameHost Boot(params string[] lines)
		{
			CloseSession();
			var host = new GameHost(TextWriter.Null);
			host.Boot();
			host.Enter("!press FirstBootCloseButton");
			foreach (var line in lines) host.Enter(line);
			return host;
		}

		[Theory]
		[InlineData("Klaus", "!press KlausButton")]
		[InlineData("Karin", "!press ChildRightButton", "!press KarinButton")]
		public void ANewGameStartsTheFirstDayWithTheChosenChild(string child, params string[] choice)
		{
			Boot(new[] { "!press NewGameButton" }.Concat(choice).ToArray());

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(1, GlobalProperties.Get("Day", 0));
			Assert.Equal(child, GlobalProperties.Get<string>("ChosenCharacter", null));
			Assert.NotEmpty(GameRules<MyChildRules>.Get<Activity>());
		}

		[Fact]
		public void BackToTheMenuClearsTheGameSoANewOneCanStart()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton", "!press EndDayButton", "!press BackToMenuButton");

			Assert.False(SceneManager.GetSceneByName("Main").isLoaded);
			Assert.False(ServiceManager.Instance.FinishedPulse);
			Assert.False(GlobalProperties.Contains("Day"));
			Assert.False(GameRules<MyChildRules>.Instance.Initialised);

			host.Enter("!press NewGameButton");
			host.Enter("!press EraseConfirmButton");
			host.Enter("!press ChildRightButton");
			host.Enter("!press KarinButton");
			Assert.Equal(1, GlobalProperties.Get("Day", 0));
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter", null));
		}

		[Fact]
		public void TheStartDayButtonStartsANewGameOnItsDay()
		{
			Boot("!press StartDayButton");

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(2, GlobalProperties.Get("Day", 0));
		}
	}
}
