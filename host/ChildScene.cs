using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Partner;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	/// <summary>
	/// The child's part of "Main" beside the character and the model (MainScene): the display the
	/// model is drawn in, moved between the place panels the room scenes hold, and its touch areas.
	/// </summary>
	public partial class GameHost
	{
		/// <summary>
		/// A panel per place where the child shows while available, and per away state: the pose
		/// and whether the body shows.
		/// </summary>
		static readonly (string place, AwayState state, CharacterPose pose, bool showBody)[] ChildPanels =
		{
			("LivingRoom", AwayState.Available, CharacterPose.Default, true),
			("Kitchen", AwayState.Available, CharacterPose.Default, true),
			("KitchenTable", AwayState.Available, CharacterPose.Default, false),
			("Bedroom", AwayState.Available, CharacterPose.Default, true),
			("BathroomTub", AwayState.Available, CharacterPose.Bath, true),
			("Lake", AwayState.Available, CharacterPose.Default, true),
			("BedroomBed", AwayState.InBed, CharacterPose.Default, false),
			("BedroomBed", AwayState.Ill, CharacterPose.Default, false),
			("BedroomBed", AwayState.OnBedStudy, CharacterPose.Studying, false),
			("BedroomBed", AwayState.OnBedDrawing, CharacterPose.Studying, false),
		};

		/// <summary>
		/// The panels and the display with its repositioner (it starts on the fallback panel, where
		/// the model is hidden) and a touch area per body part. The model shows while the display is
		/// on a place's panel: attaching shows it, detaching hides it.
		/// </summary>
		public static void BuildChild()
		{
			var live2D = Object.FindObjectOfType<LAppModelProxy>();
			var panels = new GameObject("Live2DPanels", typeof(RectTransform));
			var fallback = ChildPanel(panels, "Live2DFallback", "", AwayState.Available, CharacterPose.Default, false, live2D);
			foreach (var (place, state, pose, showBody) in ChildPanels)
			{
				ChildPanel(panels, $"Live2D{place}{state}", place, state, pose, showBody, live2D);
			}

			var display = new GameObject("Live2DDisplay", typeof(RectTransform), typeof(CanvasGroup));
			display.transform.SetParent(fallback.transform);
			Set(display.AddComponent<Live2DRepositioner>(), "_fallbackLive2DPanel", fallback);
			foreach (var part in new[] { BodyPart.Head, BodyPart.Body, BodyPart.OnBedStudy })
			{
				Child<BoyToucher>(display, part.ToString()).bodyPart = part;
			}
		}

		/// <summary>
		/// The player's finger on the child: a tap on a touch area (Head, Body, OnBedStudy), or a
		/// drag across it.
		/// </summary>
		public static string TouchChild(string part, bool drag)
		{
			var toucher = Object.FindObjectsOfType<BoyToucher>().FirstOrDefault(t => t.name == part);
			if (toucher == null)
			{
				return $"no touch area called {part}";
			}
			var data = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = toucher.gameObject } };
			if (drag)
			{
				ExecuteEvents.Execute(toucher.gameObject, data, ExecuteEvents.beginDragHandler);
				ExecuteEvents.Execute(toucher.gameObject, data, ExecuteEvents.endDragHandler);
			}
			else
			{
				ExecuteEvents.Execute(toucher.gameObject, data, ExecuteEvents.pointerClickHandler);
			}
			return "";
		}

		static Live2DPanel ChildPanel(GameObject parent, string name, string place, AwayState state, CharacterPose pose, bool showBody, LAppModelProxy live2D)
		{
			var go = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup));
			go.transform.SetParent(parent.transform);
			var panel = go.AddComponent<Live2DPanel>();
			Set(panel, "_sceneName", place);
			Set(panel, "_matchWithAwayState", state);
			Set(panel, "_characterPose", pose);
			Set(panel, "_showBody", showBody);
			panel.AttachedEvent = new UnityEngine.Events.UnityEvent();
			panel.DettachedEvent = new UnityEngine.Events.UnityEvent();
			panel.AttachedEvent.AddListener(() => live2D.SetVisible(true));
			panel.DettachedEvent.AddListener(() => live2D.SetVisible(false));
			return panel;
		}
	}
}
