/*
 * Drives the program's startup through GameHost, from the splash through the boot scene and the
 * school and first-boot panels to the main menu. Start boots a separate host with its own output
 * writer, enters the given lines and returns everything written. A PlayerPrefs entry marks that
 * the first boot has been completed, which is why the second boot goes straight to the main menu.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: splash, boot sequence and main menu, as a user runs it.</summary>
	[Collection("Engine")]
	public class StartTests : Gameplay
	{
		static string Start(params string[] lines)
		{
			var output = new StringWriter();
			var host = new GameHost(output);
			host.Boot();
			foreach (var line in lines) host.Enter(line);
			return output.ToString();
		}

		[Fact]
		public void AFirstBootWaitsForItsPanelAndASecondBootGoesStraightToTheMainMenuUnderTheSchoolMenus()
		{
			string first = Start();
			Assert.Contains("scene loaded: Bootup", first);
			Assert.DoesNotContain("main menu", first);
			// With no input, the first boot stops on the Bootup scene and does not record the
			// first-boot entry.
			Assert.False(PlayerPrefs.HasKey(GameHost.FirstBootEntry));

			first = Start("!press SchoolSkipLoginButton", "!press FirstBootCloseButton");
			Assert.Contains("main menu", first);
			Assert.Equal(1, PlayerPrefs.GetInt(GameHost.FirstBootEntry));

			string second = Start("!press NewGameButton");
			Assert.Contains("main menu", second);
			// On the second boot the school login menu lies over the main menu, so the new-game
			// button cannot yet be pressed. Line endings are normalised so the expected two-line
			// reply matches on any platform.
			Assert.Contains("school: SchoolLoginMenu\nno button called NewGameButton can be pressed", second.ReplaceLineEndings("\n"));
			Assert.Equal("v1.0.0 ", GameObject.Find("BuildVersion").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal(Application.version, GameObject.Find("Version").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Contains("\"Windowed\": true", File.ReadAllText(Path.Combine(_dataDir, "GameSettings.json")));
			Assert.Equal(0f, GameObject.Find("SplashPanel").GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void TheLanguagePickedAtTheFirstBootIsLoadedAtTheNextForTheMenuAndTheGame()
		{
			Assert.Contains("main menu", Start("!press SchoolSkipLoginButton", "!press FirstBootLanguageRightButton", "!press FirstBootCloseButton"));
			NewGame();

			string boot = Output.ToString();
			// The log is cut to the span from the Splash scene to the main menu. Substring throws
			// if either marker is missing, which makes the test fail.
			boot = boot.Substring(boot.IndexOf("scene loaded: Splash"));
			boot = boot.Substring(0, boot.IndexOf("main menu"));
			Assert.DoesNotContain("[Error]", boot);
			Assert.DoesNotContain("[Exception]", boot);
			var titles = UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshProUGUI>(true).Where(t => t.name == "Title").Select(t => t.text).ToList();
			// The titles and the opening line must be in the language picked with one step right
			// at the first boot.
			Assert.Contains("Sommer", titles);
			Assert.Contains("Spesielle dager", titles);
			Assert.Contains("> God morgen, mor.", Output.ToString());
		}

		[Fact]
		public void TheInGameMenusQuitEndsTheProgram()
		{
			NewGame();
			Assert.False(Host.HasQuit);
			Enter("!press QuitGameButton");
			Assert.True(Host.HasQuit);
		}

		[Fact]
		public void ATypedLineIsAnsweredByTheGamesConsole()
		{
			Assert.Contains("quit \tQuits the application.", Start("help"));
		}
	}
}
