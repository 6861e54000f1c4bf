using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The program's start in a test: booted to the main menu past the first-boot panel as a new
	/// run of the program would, a game started from it as a user starts one, and closed after.
	/// </summary>
	[Collection("Engine")]
	public abstract class Gameplay : SceneTest
	{
		/// <summary>The first day's opening dialogue, played through as the player does.</summary>
		protected static readonly string[] Intro = { "!press Continue", "!press Continue", "!press Option1", "!press Continue", "!press Continue" };

		protected readonly StringWriter Output = new StringWriter();
		protected GameHost Host { get; private set; }

		protected Gameplay() => Application.logMessageReceived += OnLog;

		void OnLog(string text, string trace, LogType type)
		{
			if (type != LogType.Log) Output.WriteLine($"[{type}] {text}");
		}

		/// <summary>The way past the school menus to the game: skipping the login.</summary>
		protected string WayIn = "!press SchoolSkipLoginButton";

		/// <summary>Boots after any game before it closed, goes in past the school menus and the first-boot panel, and enters the lines.</summary>
		protected GameHost Boot(params string[] lines)
		{
			CloseSession();
			Host = new GameHost(Output);
			Host.Boot();
			Host.Enter(WayIn);
			Host.Enter("!press FirstBootCloseButton");
			foreach (var line in lines) Host.Enter(line);
			return Host;
		}

		/// <summary>A new game with Klaus, past the first day's opening dialogue.</summary>
		protected GameHost NewGame() => Boot(new[] { "!press NewGameButton", "!press KlausButton" }.Concat(Intro).ToArray());

		/// <summary>Presses a pad action's button on Rewired's player 0 for one frame.</summary>
		internal static void Press(string action)
		{
			var pad = Rewired.ReInput.players.GetPlayer(0);
			pad.SetButton(action, true);
			EngineLoop.Step();
			pad.SetButton(action, false);
		}

		/// <summary>What the game printed and logged (above plain messages) for the line.</summary>
		protected string Enter(string line)
		{
			Output.GetStringBuilder().Clear();
			Host.Enter(line);
			return Output.ToString();
		}

		/// <summary>
		/// Closes a running game as the way back to the menu does, so that its rules, properties
		/// and listeners do not outlive the test, and empties the resource cache.
		/// </summary>
		internal static void CloseSession()
		{
			Object.FindObjectOfType<SimpleResourceHandler>()?.UnloadAllReferences();
			if (ServiceManager.Instance != null && ServiceManager.Instance.FinishedPulse)
			{
				PRIBEVAN.Game.Instance.CloseGameSession();
				EngineLoop.RunUntilIdle(10f);
			}
		}

		/// <summary>Closes the game and empties what, as in the engine, outlives it: the console's commands and the resource cache.</summary>
		public override void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			if (ControllerSelector.instance != null) ControllerSelector.instance.useController = false;
			CloseSession();
			foreach (char first in "abcdefghijklmnopqrstuvwxyz")
			{
				foreach (string command in GConsole.GetSuggestions(first.ToString())) GConsole.RemoveCommand(command);
			}
			((System.Collections.IList)typeof(SimpleResourceHandler).GetField("_resourceReferences", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			base.Dispose();
		}
	}
}
