/*
 * Counts a pass through the hover rect. Being inside sets hasEntered; the first check outside
 * after that runs the proc commands and dispatches GoalCompleted. A check outside without a prior
 * entry runs the failed proc commands. The loop never exits on its own and stops only through
 * Cancel. Neither restriction list is consulted.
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
	public class DragOverGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _dragObject;
		private GameObject _hoverObject;

		public DragOverGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, GameObject hoverObject,
			List<CommandBehaviour> ProcCommands, List<string> ProcEvents, List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart) : base(behaviour, ProcCommands, ProcEvents, FailedProcCommand,
			SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_behaviour = behaviour;
			_dragObject = gameObject;
			_hoverObject = hoverObject;
		}

		protected override IEnumerator ActivityCoroutine()
		{
			bool hasEntered = false;
			var endOfFrame = new WaitForEndOfFrame();
			var hoverRect = _hoverObject.GetComponent<RectTransform>();
			// The first check waits 0.1 s. Later checks use 0.025 s, which at 60 fps (about 0.0167
			// per frame) lands on every second frame.
			var time = 0.1f;
			while (true)
			{
				if (ControllerSelector.instance != null && !ControllerSelector.instance.useController)
				{
					_dragObject.transform.position =
						new Vector3(
							Input.mousePosition.x,
							Input.mousePosition.y,
							_dragObject.transform.position.z
						);
				}

				time -= Time.deltaTime;
				if (time <= 0)
				{
					//Controller version
					if (ControllerSelector.instance != null && ControllerSelector.instance.useController)
					{
						var dragPoint = new Vector2(_dragObject.transform.position.x,_dragObject.transform.position.y);
						if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, dragPoint))
						{
							// Staying inside only keeps the flag set; nothing fires until the
							// point leaves.
							hasEntered = true;
						}
						else
						{
							if (hasEntered)
							{
								// Clearing the flag makes each exit count once, so a second pass
								// needs a fresh entry.
								hasEntered = false;
								ExecuteProcCommands();
								MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, GetType().Name);
							}
							else
							{
								// Runs at every check while the point is outside and has not
								// entered.
								ExecuteFailedProcCommands();
							}
						}
					}
					//Mouse
					else
					{
						if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
						{
							hasEntered = true;
						}
						else
						{
							if (hasEntered)
							{
								hasEntered = false;
								ExecuteProcCommands();
								MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, GetType().Name);
							}
							else
							{
								ExecuteFailedProcCommands();
							}
						}
					}

					time = 0.025f;
				}

				yield return endOfFrame;
			}
		}

		/// <summary>
		/// Clears the shared completion flag, then stops the coroutine through the base.
		/// </summary>
		public override void Cancel()
		{
			_hasCompletedActivity = false;
			base.Cancel();
		}
	}
}
