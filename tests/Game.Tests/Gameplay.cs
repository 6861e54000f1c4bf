using System;
using System.IO;
using System.Reflection;
using Host;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A game started for a child from the main menu, as a user starts one, in a data folder of its own.</summary>
	[Collection("Engine")]
	public abstract class Gameplay : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "gameplay-" + Guid.NewGuid().ToString("N"));
		protected readonly StringWriter Output = new StringWriter();
		protected readonly GameHost Host;

		protected Gameplay()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
			Host = new GameHost(Output);
			Host.Boot();
			Host.Enter("!press FirstBootCloseButton");
			Host.Enter("!press NewGameButton");
			Host.Enter("!press KlausButton");
			// The first day's opening dialogue, played through as the player does.
			foreach (var press in new[] { "Continue", "Continue", "Option1", "Continue", "Continue" }) Host.Enter("!press " + press);
		}

		public void Dispose()
		{
			// Back to the menu clears the game, so the tests after this one start clean.
			Host.Enter("!press BackToMenuButton");
			EngineLoop.Reset();
			// The resource cache is static, as in the engine, so it outlives this test's game.
			((System.Collections.IList)typeof(SimpleResourceHandler).GetField("_resourceReferences", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}
	}
}
