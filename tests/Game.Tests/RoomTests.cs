using System;
using System.IO;
using Host;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A new game in a data folder of its own, with the rooms and books in Main; the game's
	/// property listeners are dropped afterwards.
	/// </summary>
	public abstract class NewGameTest : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		protected readonly string _dataDir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

		protected NewGameTest() => Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);

		public void Dispose()
		{
			EngineLoop.Reset();
			GlobalProperties.Instance.DeregisterAll();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		/// <summary>
		/// Boots past the first-boot panel and starts a new game with the first child, with the
		/// rooms and books in Main.
		/// </summary>
		protected static GameHost NewGame(TextWriter output)
		{
			var host = new GameHost(output);
			host.Boot();
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "Main" && UnityEngine.Object.FindObjectOfType<NavigationPanel>(true) == null) host.BuildRooms();
			};
			foreach (var line in new[] { "!press FirstBootCloseButton", "!press NewGameButton", "!press KlausButton" }) host.Enter(line);
			return host;
		}
	}

	/// <summary>A new game's rooms: room buttons, locks, sub-rooms and the path hint.</summary>
	[Collection("Engine")]
	public class RoomTests : NewGameTest
	{
	}
}
