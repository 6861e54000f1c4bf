using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: splash, boot sequence and main menu, as a user runs it.</summary>
	[Collection("Engine")]
	public class StartTests : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

		public StartTests() => Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);

		public void Dispose()
		{
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		static string Boot(params string[] lines)
		{
			var output = new StringWriter();
			var host = new GameHost(output);
			host.Boot();
			foreach (var line in lines) host.Enter(line);
			return output.ToString();
		}

		[Fact]
		public void AFirstBootWaitsForItsPanelAndASecondBootGoesStraightToTheMainMenu()
		{
			string first = Boot();
			Assert.Contains("scene loaded: Bootup", first);
			Assert.DoesNotContain("main menu", first);
			Assert.False(PlayerPrefs.HasKey(GameHost.FirstBootEntry));

			first = Boot("!press FirstBootCloseButton");
			Assert.Contains("main menu", first);
			Assert.Equal(1, PlayerPrefs.GetInt(GameHost.FirstBootEntry));

			string second = Boot();
			Assert.Contains("main menu", second);
			Assert.Equal("v1.0.0 ", GameObject.Find("BuildVersion").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal(Application.version, GameObject.Find("Version").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Contains("\"Windowed\": true", File.ReadAllText(Path.Combine(_dataDir, "GameSettings.json")));
		}

		[Fact]
		public void ATypedLineIsAnsweredByTheGamesConsole()
		{
			Assert.Contains("quit \tQuits the application.", Boot("help"));
		}
	}
}
