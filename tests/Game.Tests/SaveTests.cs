using System;
using System.IO;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Newtonsoft.Json.Linq;
using Partner;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The autosave at the end of a day, continuing it with the crafting begun, and setting aside a bad one.</summary>
	[Collection("Engine")]
	public class SaveTests : Gameplay
	{
		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

		[Fact]
		public void ContinuingTheAutosaveRestoresInventoriesCraftingPagesAndProperties()
		{
			// Choosing Karin must survive into the continued game as ChosenCharacter.
			var host = Boot("!press NewGameButton", "!press ChildRightButton", "!press KarinButton");
			Player.AddItem("Doll", 2);
			Player.AddItem("PineconeCraftingItem");
			((CraftingItem)Player.GetItem("PineconeCraftingItem")).IncrementProgress();
			GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>("Lebensborn_Child").Unlock(true);
			GlobalProperties.Set("Authoritative", 3f);
			host.Enter("!press EndDayButton");
			Assert.True(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
			// The count to compare is the one after the day ended, i.e. the one the autosave
			// holds.
			int dolls = Player.NumItem("Doll");
			CloseSession();

			Boot("!press ContinueButton");

			Assert.True(ServiceManager.Instance.FinishedPulse);
			// Ending day 1 saves day 2.
			Assert.Equal(2, GlobalProperties.Get("Day", 0));
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter", null));
			Assert.Equal(3f, GlobalProperties.Get("Authoritative", 0f));
			Assert.Equal(dolls, Player.NumItem("Doll"));
			Assert.Equal(1, ((CraftingItem)Player.GetItem("PineconeCraftingItem")).Progress);
			Assert.True(GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>("Lebensborn_Child").IsUnlocked);
		}

		[Fact]
		public void AVersionOneSaveIsGivenThePropertiesThatVersionTwoBroughtIn()
		{
			Boot("!press NewGameButton", "!press KlausButton", "!press EndDayButton");
			CloseSession();
			// The save is turned into a version 1 save without ShowAuntOutside; continuing must
			// add it with the value false.
			string properties = Path.Combine(_dataDir, SaveManifest.GetDataFolder("AutoSave", SaveEntryType.Autosave), "GlobalProperties", "GameProperty.json");
			var saved = JObject.Parse(File.ReadAllText(properties));
			saved.Remove("ShowAuntOutside");
			File.WriteAllText(properties, saved.ToString());
			SaveManifest.LoadSave("AutoSave", SaveEntryType.Autosave, out string text);
			var save = JObject.Parse(text);
			save["DataModelVersion"] = 1;
			SaveManifest.AddSave("AutoSave", SaveEntryType.Autosave, save.ToString(), true);

			Boot("!press ContinueButton");

			Assert.Equal(2, GlobalProperties.Get("Day", 0));
			Assert.True(GlobalProperties.Contains("ShowAuntOutside"));
			Assert.False(GlobalProperties.Get("ShowAuntOutside", true));
		}

		[Fact]
		public void AnAutosaveWithoutRuleDataIsSetAsideAndCannotBeContinued()
		{
			// An autosave holding only the framework's name has no rule data to load.
			SaveManifest.AddSave("AutoSave", SaveEntryType.Autosave, "{\"Rules\": {\"FrameworkRules\": {\"Name\": \"FrameworkRules\"}}}", true);

			Boot("!press ContinueButton");

			// The bad autosave is moved to the invalid-save location, so no Continue button is
			// offered.
			Assert.Contains("no button called ContinueButton can be pressed", Output.ToString());
			Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
			Assert.True(SaveManifest.HasSave(LebensbornSaveFile.InvalidSaveLocation, SaveEntryType.Autosave));
		}

		/// <summary>
		/// With an unreadable chapter save, Back returns to the menu. Continuing the autosave gives
		/// day 2, and a new game after erasing gives day 1.
		/// </summary>
		[Theory]
		[InlineData(2, "!press ContinueButton")]
		[InlineData(1, "!press NewGameButton", "!press EraseConfirmButton", "!press KlausButton")]
		public void AChapterSaveThatCannotBeReadLeavesTheMenuToLoadAnotherGame(int day, params string[] lines)
		{
			Boot("!press NewGameButton", "!press KlausButton", "!press EndDayButton");
			CloseSession();
			SaveManifest.AddSave("FirstChapter", SaveEntryType.Chapter, "not a save", true);

			var host = Boot("!press ChaptersButton", "!press FirstChapterButton", "!press ChapterBackButton");
			// No game has started while the menu is up.
			Assert.False(ServiceManager.Instance.FinishedPulse);
			foreach (var line in lines) host.Enter(line);

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(day, GlobalProperties.Get("Day", 0));
		}

		[Fact]
		public void TheChaptersShowOnceOneIsSavedAndThePadContinuesTheFirstSavedWhileTheMenusOverlayWaitsForTheMenu()
		{
			var host = NewGame();
			var overlay = Singleton<OverlayMainMenuCanvas>.Instance.gameObject;
			Assert.False(overlay.activeSelf);
			Assert.Null(GameObject.Find("ChaptersButton"));
			host.Enter("!press EndDayButton");
			// Two ended days lead to day 3 and the statistics screen, after which a chapter is
			// saved and the chapters show.
			host.Enter("!press EndDayButton");
			host.Enter("!press StatisticsContinueButton");
			host.Enter("!press BackToMenuButton");
			Assert.True(overlay.activeSelf);

			// In the pad menu, two Downs reach the chapters and two Enters continue the first
			// saved chapter.
			foreach (var line in new[] { "!press MenuControllerButton", "!pad DownButton", "!pad DownButton", "!pad Enter", "!pad Enter" }) host.Enter(line);
			Assert.Equal((3, "SecondChapter"), (GlobalProperties.Get("Day", 0), GlobalProperties.Get<string>("Chapter", null)));
			Assert.False(overlay.activeSelf);
		}
	}
}
