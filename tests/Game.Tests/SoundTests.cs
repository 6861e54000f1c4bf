using System;
using System.IO;
using Fabric;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The sounds of a running game: ambience by place and period, the console's audio commands.</summary>
	[Collection("Engine")]
	public class SoundTests : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N"));

		public SoundTests() => Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);

		public void Dispose()
		{
			NewGameTests.CloseSession();
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		[Fact]
		public void ThePlaceGivesItsAmbienceAndAChangeOfPlaceChangesIt()
		{
			var host = NewGameTests.Boot("!press NewGameButton", "!press KlausButton");
			var events = EventManager.Instance;
			Assert.True(events.IsEventActive("Ambience/LivingRoom"));

			host.Enter("goto Kitchen");
			Assert.Equal("Kitchen", GlobalProperties.Get<string>(global::GameProperties.Place));
			Assert.True(events.IsEventActive("Ambience/Kitchen"));
			Assert.False(events.IsEventActive("Ambience/LivingRoom"));
		}

		[Fact]
		public void TheConsolePlaysAndStopsAnAudioEvent()
		{
			var host = NewGameTests.Boot("!press NewGameButton", "!press KlausButton");
			var events = EventManager.Instance;
			host.Enter("play audio SFX/ChairStand");
			Assert.True(events.IsEventActive("SFX/ChairStand"));
			host.Enter("stop audio SFX/ChairStand");
			Assert.False(events.IsEventActive("SFX/ChairStand"));
		}
	}
}
