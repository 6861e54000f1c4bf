/*
 * Applies named Live2D parameter values to the current character model, either at once or after
 * the next scene change. InvokeInternal either runs the update itself or, when WaitForSceneChange
 * is set, subscribes PostChangeScene to "Utility/PostChangeScene" and returns. PostChangeScene
 * then does the same update once and also calls the model's Update. Both paths read the model
 * through the Live2DManager singleton's controller, and both use Live2DParameterDictionary to
 * translate keys.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
	public class CharacterGameEvent : GameEvent
	{
		public string Avatar { get; set; }
		public bool WaitForSceneChange { get; set; }
		public CharacterGameEventType EventType { get; set; }
		public string Emotion { get; set; }
		public string Motion { get; set; }
		/// <summary>
		/// Keys are names looked up in Live2DDictionaryMapping.Live2DParameterDictionary; keys with
		/// no entry are skipped without a log. A null dictionary makes invocation fail.
		/// </summary>
		public Dictionary<string, float> SetParams { get; set; }

		protected override void OnPreProcess()
		{ }

		protected override void OnProcess()
		{ }

		protected override void OnPostProcess()
		{ }

		protected override bool InvokeInternal()
		{
			// Deferred mode returns true straight away, so the event counts as invoked before any
			// parameter has been applied.
			if(WaitForSceneChange)
			{
				GameEventService.AddListener("Utility/PostChangeScene", PostChangeScene);
				return true;
			}
			if(Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null || SetParams == null)
			{
				Log.Error("Live2D", "Can't get manager... or params...");
				return false;
			}
			LAppModel live2dModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
			if(live2dModel == null)
			{
				Log.Error("Live2D", "Live2D model could not be found. Could not invoke Live2D event: '" + Name + "'");
				return false;
			}
			// Parameters are written before EventType is checked, so an unrecognised type still
			// leaves them set on the model.
			foreach(var socialParam in SetParams)
			{
				if(Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(socialParam.Key))
				{
					float value = socialParam.Value;
					live2dModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[socialParam.Key], value);
				}
			}
			switch(EventType)
			{
				case CharacterGameEventType.General:
					break;
				case CharacterGameEventType.Emotion:
					break;
				case CharacterGameEventType.Motion:
					break;
				case CharacterGameEventType.MotionAndEmotion:
					break;
				default:
					Log.Error("CharacterGameEvent", "No implementation for invocation of character event '" + EventType.ToString() + "'");
					return false;
			}
			return true;
		}

		void PostChangeScene()
		{
			// Removing the listener first makes this handler run once for each deferred
			// invocation, even if the checks below bail out.
			GameEventService.RemoveListener("Utility/PostChangeScene", PostChangeScene);
			if(Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null || SetParams == null)
			{
				Log.Error("Live2D", "Can't get manager... or params...");
				return;
			}
			LAppModel live2dModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
			if(live2dModel == null)
			{
				Log.Error("Live2D", "Live2D model could not be found. Could not invoke Live2D event: '" + Name + "'");
				return;
			}
			foreach(var socialParam in SetParams)
			{
				if(Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(socialParam.Key))
				{
					float value = socialParam.Value;
					live2dModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[socialParam.Key], value);
				}
			}
			live2dModel.Update();
		}
	}
}
