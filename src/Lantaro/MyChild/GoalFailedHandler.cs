/*
 * Runs the handler when a goal failure is reported for the configured goal name; failures of other
 * goals are ignored.
 */
using System;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class GoalFailedHandler : AbstractHandler, IGoalFailed
	{
		[Goal(AllowNull = true)]
		[SerializeField]
		[MenuMethod("Refresh"), Space]
		private string _goalName;

		public void GoalFailed(string goalName)
		{
			if (!goalName.EqualsInvariant(_goalName)) return;

			Run();
		}

		public Action<string> OnGoalCompletedMessage;
		public Action<string, GameObject> OnGoalCompletedMessageWithTarget;
	}
}
