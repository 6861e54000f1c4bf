using System;
using System.IO;
using System.Reflection;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// A new game with Klaus, started from the menu for each mini-game test and closed after it,
	/// and the few scene objects the mini-games' fields name.
	/// </summary>
	public abstract class MiniGameFixture : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "minigame-" + Guid.NewGuid().ToString("N"));

		protected MiniGameFixture()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
			NewGameTests.Boot("!press NewGameButton", "!press KlausButton",
				"!press Continue", "!press Continue", "!press Option1", "!press Continue", "!press Continue");
			ActivityService.Instance.ClearMandatoryActivities();
		}

		public void Dispose()
		{
			ControllerSelector.instance.useController = false;
			NewGameTests.CloseSession();
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		/// <summary>Sets a private serialized field as the scene file would.</summary>
		internal static void Set(object target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

		internal static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

		/// <summary>A sub-room whose pad controller the mini-games pause, as the rooms in the scene hold, entered.</summary>
		internal static void EnterSubRoom(string room)
		{
			var go = new GameObject(room + "SubRoom");
			go.SetActive(false);
			var controller = go.AddComponent<SubRoomController>();
			Set(controller, "_roomName", room);
			Set(controller, "_onActivate", new UnityEngine.Events.UnityEvent());
			Set(controller, "_onDisable", new UnityEngine.Events.UnityEvent());
			go.SetActive(true);
			SubRoomManager.instance.ChangedPlace(room);
		}

		/// <summary>A progress bar with its fill image and one stage sprite, as the bake and craft panels hold.</summary>
		internal static ImageReplacementProgress Progress()
		{
			var progress = Add<ImageReplacementProgress>("Progress");
			Set(progress, "_fillImage", progress.gameObject.AddComponent<Image>());
			Set(progress, "Image", new System.Collections.Generic.List<Sprite> { null });
			return progress;
		}
	}
}
