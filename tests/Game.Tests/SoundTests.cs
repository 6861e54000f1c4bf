/*
 * Checks the audio of a booted game through EventManager. Each test boots a host, changes the
 * place, period, sleep state or settings through console lines and button presses, and then
 * asserts which Fabric events are active or were posted. The settings test also closes the session
 * and boots again to check that the music volume was kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fabric;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The sounds of a running game: ambience by place and period, the console's audio commands.</summary>
	[Collection("Engine")]
	public class SoundTests : Gameplay
	{
		[Fact]
		public void ThePlaceGivesItsAmbienceAndAChangeOfPlaceChangesIt()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton");
			var events = EventManager.Instance;
			Assert.True(events.IsEventActive("Ambience/LivingRoom"));

			host.Enter("goto Kitchen");
			Assert.Equal("Kitchen", GlobalProperties.Get<string>(global::GameProperties.Place));
			Assert.True(events.IsEventActive("Ambience/Kitchen"));
			Assert.False(events.IsEventActive("Ambience/LivingRoom"));
		}

		[Fact]
		public void TheEveningGivesThePlacesEveningAmbienceAndBedAndTableGiveTheirEffects()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton");
			var events = EventManager.Instance;
			var kitchen = GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.INavigation>("Kitchen");
			// The Kitchen navigation rule is given an evening event by reflection, so that the
			// evening switch has an ambience to change to.
			kitchen.GetType().GetProperty("AmbientSoundEvening").SetValue(kitchen, "Ambience/KitchenEvening");
			host.Enter("goto Kitchen");
			host.Enter("set PeriodOfDay Evening");
			Assert.Equal(PRIBEVAN.GameTime.TimeOfDayPeriod.Evening, GlobalProperties.Get<PRIBEVAN.GameTime.TimeOfDayPeriod>("PeriodOfDay"));
			Assert.True(events.IsEventActive("Ambience/KitchenEvening"));
			Assert.False(events.IsEventActive("Ambience/Kitchen"));

			host.Enter("goto Table");
			// Leaving the table by going to the bed is expected to post the chair-stand effect,
			// which the test looks for among all posted events.
			host.Enter("goto Bed");
			Assert.Contains(new KeyValuePair<string, EventAction>("SFX/ChairStand", EventAction.PlaySound), events.Posted);
			host.Enter("set IsSleeping true");
			Assert.True(events.IsEventActive("SFX/Sleeping"));
			host.Enter("goto Bedroom");
			// The sleeping effect is expected to stop when the place changes away from the bed.
			Assert.False(events.IsEventActive("SFX/Sleeping"));
		}

		[Fact]
		public void InAGameTheSettingsMenuSetsAndKeepsTheMusicVolumeAndExitPutsBackTheLanguage()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton");
			var settings = UnityEngine.Object.FindObjectOfType<SettingsController>(true);
			var music = GameObject.Find("Fabric_Music").GetComponent<Fabric.Component>();
			ControllerSelector.instance.useController = true;
			NavigationManager.instance.ActivateController(MenuControllerKey.Settings);
			EngineLoop.Step();

			Press("LeftButton");
			Press("LeftButton");
			// The two LeftButton presses on the first settings row lower the music volume to 0.98,
			// compared to three decimal places. Enter then confirms the change.
			Assert.Equal(0.98f, music.Volume, 3);
			Press("Enter");

			var language = LocalisationService.Instance.Language;
			NavigationManager.instance.ActivateController(MenuControllerKey.Settings);
			EngineLoop.Step();
			Press("DownButton");
			Press("DownButton");
			Press("RightButton");
			Assert.NotEqual(language, LocalisationService.Instance.Language);
			// Escape leaves the menu without confirming, so the language changed by the two Down
			// presses and the Right press goes back to its earlier value.
			Press("Escape");
			Assert.Equal(language, LocalisationService.Instance.Language);

			CloseSession();
			EngineLoop.Reset();
			Boot();
			// After the session is closed and the engine is reset, a fresh boot reads the saved
			// settings, so the volume of 0.98 must survive.
			Assert.Equal(0.98f, GameObject.Find("Fabric_Music").GetComponent<Fabric.Component>().Volume, 3);
		}

		[Fact]
		public void BackToTheMenuStopsTheAmbienceAndTheNextGameStartsItAgain()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton", "goto Kitchen", "!press BackToMenuButton");
			var events = EventManager.Instance;
			Assert.False(events.IsEventActive("Ambience/Kitchen"));
			host.Enter("!press NewGameButton");
			// A save from the earlier game exists, so starting a new one asks for confirmation
			// before it is erased.
			host.Enter("!press EraseConfirmButton");
			host.Enter("!press KlausButton");
			Assert.True(events.IsEventActive("Ambience/LivingRoom"));
			// Only events posted after this count are examined, so the check proves that the
			// kitchen ambience is posted exactly once and not twice.
			var posted = events.Posted.Count;
			host.Enter("goto Kitchen");
			Assert.Single(events.Posted.Skip(posted), e => e.Key == "Ambience/Kitchen");
		}

		[Fact]
		public void TheConsoleSuggestsTheAudioEventsAndPlaysAndStopsOne()
		{
			var host = Boot("!press NewGameButton", "!press KlausButton");
			var events = EventManager.Instance;
			Assert.Contains("stop Ambience/LivingRoom", GConsole.GetSuggestions("stop amb"));
			host.Enter("play audio SFX/ChairStand");
			Assert.True(events.IsEventActive("SFX/ChairStand"));
			host.Enter("stop audio SFX/ChairStand");
			Assert.False(events.IsEventActive("SFX/ChairStand"));
		}
	}
}
