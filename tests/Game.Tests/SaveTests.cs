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
	/// <summary>The autosave at the end of a day, continuing it, and setting aside a bad one.</summary>
	[Collection("Engine")]
	public class SaveTests : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));

		public SaveTests() => Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);

		public void Dispose()
		{
			NewGameTests.CloseSession();
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

		[Fact]
		public void ContinuingTheAutosaveRestoresInventoriesPagesAndProperties()
		{
			var host = NewGameTests.Boot("!press NewGameButton", "!press ChildRightButton", "!press KarinButton");
			Player.AddItem("Doll", 2);
			GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>("Lebensborn_Child").Unlock(true);
			GlobalProperties.Set("Authoritative", 3f);
			host.Enter("!press EndDayButton");
			Assert.True(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
			int dolls = Player.NumItem("Doll");
			NewGameTests.CloseSession();

			NewGameTests.Boot("!press ContinueButton");

			Assert.True(ServiceManager.Instance.FinishedPulse);
			Assert.Equal(2, GlobalProperties.Get("Day", 0));
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter", null));
			Assert.Equal(3f, GlobalProperties.Get("Authoritative", 0f));
			Assert.Equal(dolls, Player.NumItem("Doll"));
			Assert.True(GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>("Lebensborn_Child").IsUnlocked);
		}

		[Fact]
		public void AVersionOneSaveIsGivenThePropertiesThatVersionTwoBroughtIn()
		{
			NewGameTests.Boot("!press NewGameButton", "!press KlausButton", "!press EndDayButton");
			NewGameTests.CloseSession();
			string properties = Path.Combine(_dataDir, SaveManifest.GetDataFolder("AutoSave", SaveEntryType.Autosave), "GlobalProperties", "GameProperty.json");
			var saved = JObject.Parse(File.ReadAllText(properties));
			saved.Remove("ShowAuntOutside");
			File.WriteAllText(properties, saved.ToString());
			SaveManifest.LoadSave("AutoSave", SaveEntryType.Autosave, out string text);
			var save = JObject.Parse(text);
			save["DataModelVersion"] = 1;
			SaveManifest.AddSave("AutoSave", SaveEntryType.Autosave, save.ToString(), true);

			NewGameTests.Boot("!press ContinueButton");

			Assert.Equal(2, GlobalProperties.Get("Day", 0));
			Assert.True(GlobalProperties.Contains("ShowAuntOutside"));
			Assert.False(GlobalProperties.Get("ShowAuntOutside", true));
		}

		[Fact]
		public void AnAutosaveWithoutRuleDataIsSetAsideAndCannotBeContinued()
		{
			SaveManifest.AddSave("AutoSave", SaveEntryType.Autosave, "{\"Rules\": {\"FrameworkRules\": {\"Name\": \"FrameworkRules\"}}}", true);

			var output = new StringWriter();
			var host = new Host.GameHost(output);
			host.Boot();
			host.Enter("!press FirstBootCloseButton");
			host.Enter("!press ContinueButton");

			Assert.Contains("no active button called ContinueButton", output.ToString());
			Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
			Assert.True(SaveManifest.HasSave(LebensbornSaveFile.InvalidSaveLocation, SaveEntryType.Autosave));
		}
	}
}
