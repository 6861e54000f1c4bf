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
	public abstract class MiniGameFixture : Gameplay
	{
		protected MiniGameFixture()
		{
			NewGame();
			ActivityService.Instance.ClearMandatoryActivities();
		}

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
