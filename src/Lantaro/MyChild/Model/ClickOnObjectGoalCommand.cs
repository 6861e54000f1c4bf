/*
 * Waits for positive actions and counts one for each: a mouse press inside the target's rect, or,
 * in controller mode, a craft or food activity that is active and reports a crafting action. Each
 * action runs the proc commands and then tests the failure restrictions before the success ones.
 * Failure ends the coroutine with no message. Success leaves the loop, dispatches GoalCompleted
 * with the goal's type name, and clears the run handle. DoExternalCommand lets outside code feed
 * in one action directly.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractGoalCommand"/>
	public class ClickOnObjectGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _clickOnObject;
		private ManagedBehaviour _managedBehaviour;

		public ClickOnObjectGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, List<CommandBehaviour> ProcCommands, List<string> ProcEvents, List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart): base(behaviour, ProcCommands, ProcEvents, FailedProcCommand,
			SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_managedBehaviour = behaviour;
			_clickOnObject = gameObject;
		}

		protected override IEnumerator ActivityCoroutine()
		{
			// The rect of the clicked object is the hit area for the mouse test.
			var hoverRect = _clickOnObject.GetComponent<RectTransform>();
		
			while (true)
			{
				yield return null;
				
				var clicked = false;
				
				// GetMouseButtonDown is true only on the frame the button goes down, so holding
				// the button counts once.
				if (Input.GetMouseButtonDown(0))
				{
					clicked = true;
				}
				
				//Controller version
				if (ControllerSelector.instance != null && ControllerSelector.instance.useController)
				{
					//Crafting on Action Page
					if (CraftActivity.instance != null && CraftActivity.instance.active &&
						CraftActivity.instance.GetActionCrafting())
					{
						// The proc commands run on every frame in which the activity reports
						// crafting.
						ExecuteProcCommands();

						// Failure is tested first, so when both lists pass the goal ends without
						// GoalCompleted.
						if (AreFailureRestrictionsPassed())
							yield break;

						if (AreSuccessRestrictionsPassed())
							break;
					}

					if (CraftFood.instance != null && CraftFood.instance.active && CraftFood.instance.GetActionCrafting())
					{
						ExecuteProcCommands();

						if (AreFailureRestrictionsPassed())
							yield break;

						if (AreSuccessRestrictionsPassed())
							break;
					}

					// In controller mode the mouse test below is skipped entirely.
					continue;
				}

				if (clicked)
				{
					//Mouse Version
					if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
					{
						ExecuteProcCommands();
						
						if (AreFailureRestrictionsPassed())
							yield break;

						if (AreSuccessRestrictionsPassed())
							break;
					}
				}
			}

			// The goal's type name goes with the message to the behaviour's object.
			MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_managedBehaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
			_startedActivity = null;
			yield return null;
		}

		public override void DoExternalCommand()
		{
			// Here only the success restrictions are tested; failure restrictions are not
			// consulted.
			ExecuteProcCommands();

			if (AreSuccessRestrictionsPassed())
			{
				MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_managedBehaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
				_startedActivity = null;
			}
		}
	}
}
