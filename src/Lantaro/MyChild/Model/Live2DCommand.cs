/*
 * Adds four Live2D commands to the base command list, each bound to this component's GameObject
 * and built from the serialized motion, mood, parameter, priority and motion file values.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractCommandHandler"/>
	public class Live2DCommand : AbstractCommandHandler
	{
		/// <summary>
		/// FormerlySerializedAs keeps values saved under the old field name.
		/// </summary>
		[Live2DMotion(ShowInContext = "Motion")]
		[SerializeField]
		[FormerlySerializedAs("expressionValue")]
		private string motionValue;

		[Live2DMood(ShowInContext = "Mood")]
		[SerializeField]
		private string moodValue;

		[Live2DParameter(ShowInContext = "Param")]
		[SerializeField]
		private string paramName;

		[Context(ShowInContext = "Param")]
		[SerializeField]
		private float paramValue;

		/// <summary>
		/// The 0–5 range is enforced only by the inspector and is passed only to the play-motion
		/// command.
		/// </summary>
		[SerializeField]
		[Range(0, 5)] private int priority;
		
		public TextAsset motionFile;

		protected override Dictionary<string, ICommand> CreateCommandList()
		{
			var list = base.CreateCommandList();
			var target = gameObject;
			// Without a GameObject the base list is returned unchanged.
			if (target == null)
				return list;
			// Dictionary.Add throws if the base list already holds any of these keys.
			list.Add("Live2D/PlayMotion", new Live2DPlayMotionCommand(target, motionValue, priority));
			list.Add("Live2D/SetMood", new Live2DSetMoodCommand(target, moodValue));
			list.Add("Live2D/SetParam", new Live2DSetParamCommand(target, paramName, paramValue));
			list.Add("Live2D/ResetParamsFromMotion", new Live2DResetParamsFromMotion(target, motionFile));
			return list;
		}
	}
}
