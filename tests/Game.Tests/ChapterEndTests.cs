/*
 * Checks the chapter-end screens. The first test writes remotesettings.json before the game
 * starts, so the shares of other players are read from it. It then ends two days to reach the
 * chapter's last day and reads the UserChoice sliders, their question texts, the share of the
 * parenting style and the recorded analytics event. The second test shows the end credits through
 * an option and runs their tween to its end.
 */
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace Game.Tests
{
	/// <summary>The end of a chapter: the shares of the players who chose as this one did, and the parenting style.</summary>
	[Collection("Engine")]
	public class ChapterEndTests : Gameplay
	{
		[Fact]
		public void TheLastDayOfAChapterShowsTheSharesOfTheRemoteStatisticsForThePlayersChoices()
		{
			// The file has to exist before NewGame, which reads it; it gives the first choice 62
			// and the second 48.25.
			Directory.CreateDirectory(_dataDir);
			File.WriteAllText(Path.Combine(_dataDir, "remotesettings.json"),
				"{ \"FirstChapter_1_GameStat\": 62, \"FirstChapter_2_GameStat\": 48.25 }");
			var host = NewGame();
			GlobalProperties.Set("Ch1BackPackBought", true);
			GlobalProperties.Set("Hopeful", 70f);
			GlobalProperties.Set("Authoritative", 20f);
			GlobalProperties.Set("Open", 10f);

			host.Enter("!press EndDayButton");
			host.Enter("!press EndDayButton");

			var choices = UnityEngine.Object.FindObjectsOfType<UserChoice>(true).OrderBy(c => c.name).ToArray();
			// The choices are sorted by name. The first slider shows the stored 62 as 0.62, and
			// its question follows from Ch1BackPackBought being set.
			Assert.Equal(new[] { 0.62f, 0.52f, 0.29f }, choices.Select(c => c.Slider.value));
			Assert.Equal(new[] { "You bought the backpack.", "You didn't explain about the parents.", "You didn't warn about the words." },
				choices.Select(c => c.Question.text));
			// Hopeful at 70 shows as the green share "70%".
			Assert.StartsWith("70%", GameObject.Find("greenStat").GetComponent<TMPro.TextMeshProUGUI>().text);

			host.Enter("!press StatisticsContinueButton");
			// Pressing continue records a Stats event in which Hopeful is reported as
			// FirstChapter.Supportive and Authoritative as FirstChapter.Protective.
			var stats = Analytics.RecordedEvents.Last(e => e.name.EndsWith("Stats")).data;
			Assert.Equal(70f, stats["FirstChapter.Supportive"]);
			Assert.Equal(20f, stats["FirstChapter.Protective"]);
		}

		[Fact]
		public void TheShowCreditsOptionShowsTheEndCreditsWhoseRollScrollsThemUpAndFadesThemOut()
		{
			NewGame();
			Enter("!option ShowCredits");
			var panel = PRIBEVAN.Game.Find<AbstractNamedPanel>("EndCredits");
			Assert.Equal(1, panel.CanvasGroup.alpha);

			var credits = panel.GetComponent<CreditsTween>();
			// Settle runs the tween to its end: the scroll target rises to y 540 and lines up with
			// its container, and both canvas groups fade to 0.
			credits.StartTween();
			Host.Settle();
			Assert.Equal(540, credits.ScrollTarget.anchoredPosition.y);
			Assert.Equal(credits.ScrollTarget.position, credits.ScrollContainer.position);
			Assert.Equal(0, credits.PreCreditsCanvasGroup.alpha);
			Assert.Equal(0, credits.ScrollCanvasGroup.alpha);
		}
	}
}
