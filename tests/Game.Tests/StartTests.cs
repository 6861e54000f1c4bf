using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: splash, boot sequence and main menu, as a user runs it.</summary>
	[Collection("Engine")]
	public class StartTests : SceneTest
	{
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
