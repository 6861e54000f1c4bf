/*
 * Drag-and-hold goal. It checks about every 0.1 s whether the cursor (mouse mode) or the drag
 * object's position (controller mode) is over the hover rect. Inside, the proc commands run; then
 * passing failure restrictions ends the run, and passing success restrictions dispatches
 * GoalCompleted at most once and stops the run if StopActivityOnSuccess is set. Outside, the
 * failed proc commands run at each check. _hasCompletedActivity is reset only by Cancel, which
 * also fires the canceled event.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractGoalCommand"/>
	public class DragAndHoldGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _dragObject;
		private GameObject _hoverObject;

		/// <summary>
		/// Whether the success restrictions already passed when the run began, for
		/// IgnoreSuccessOnStart.
		/// </summary>
		bool _succeededOnStart;


		private UnityEvent _onActivityStarted;
		private UnityEvent _onActivityEnded;
		private UnityEvent _onActivityCanceled;
		
		public DragAndHoldGoalCommand(UnityEvent OnActivityStarted, UnityEvent OnActivityCanceled, UnityEvent OnActivityEnded,ManagedBehaviour behaviour, GameObject gameObject, GameObject hoverObject,
			List<CommandBehaviour> ProcCommands, List<string> ProcEvents, List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart): base (behaviour, ProcCommands, ProcEvents, FailedProcCommand,
			SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_behaviour = behaviour;
			_dragObject = gameObject;
			_hoverObject = hoverObject;
			_onActivityStarted = OnActivityStarted;
			_onActivityCanceled = OnActivityCanceled;
			_onActivityEnded = OnActivityEnded;
		}

		protected override IEnumerator ActivityCoroutine()
		{
			var endOfFrame = new WaitForEndOfFrame();
			var hoverRect = _hoverObject.GetComponent<RectTransform>();
			// Countdown to the next check. At 60 fps deltaTime is about 0.0167, so a check happens
			// about every sixth frame; overshoot is dropped when the timer resets.
			var time = 0.1f;
			// Taken before any input is processed, so it reflects the state at the start of the
			// run.
			_succeededOnStart = AreSuccessRestrictionsPassed();
			_onActivityStarted?.Invoke();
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

				// The loop yields WaitForEndOfFrame, so the countdown drops once per frame.
				time -= Time.deltaTime;
				if (time <= 0)
				{
					//Controller Version
					if (ControllerSelector.instance != null && ControllerSelector.instance.useController)
					{
						var dragPoint = new Vector2(_dragObject.transform.position.x, _dragObject.transform.position.y);
						if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, dragPoint))
						{
							ExecuteProcCommands();

							if (AreFailureRestrictionsPassed())
							{
								// A failure ends the run with the ended event but no goal message.
								_onActivityEnded?.Invoke();
								yield break;
							}

							if (AreSuccessRestrictionsPassed())
							{
								if (!_hasCompletedActivity)
								{
									// With IgnoreSuccessOnStart true and success already passing
									// at start, no GoalCompleted is sent. The completed flag is
									// still set and the StopActivityOnSuccess break still applies.
									if (!(IgnoreSuccessOnStart && _succeededOnStart) )
										MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject,GetType().Name);
								}
								
								// Because only Cancel clears this flag, after a success no later
								// check or run dispatches again until Cancel is called.
								_hasCompletedActivity = true;
									
								if (StopActivityOnSuccess)
									break;
							}
						}
						else
						{
							ExecuteFailedProcCommands();
						}
					}
					//Mouse Version
					else
					{
						if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
						{
							ExecuteProcCommands();
							
							if (AreFailureRestrictionsPassed())
							{
								_onActivityEnded?.Invoke();
								yield break;
							}

							if (AreSuccessRestrictionsPassed())
							{
								if (!_hasCompletedActivity)
								{
									if (!(IgnoreSuccessOnStart && _succeededOnStart))
										MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, GetType().Name);
								}
								
								_hasCompletedActivity = true;
								
								if (StopActivityOnSuccess)
									break;
							}
						}
						else
						{
							ExecuteFailedProcCommands();
						}
					}

					// The timer resets only after a check, so checks are spaced by at least 0.1 s
					// of frame time.
					time = 0.1f;
				}

				yield return endOfFrame;
			}

			_onActivityEnded?.Invoke();
			yield return null;
		}
		
		public override void Cancel()
		{
			// The canceled event fires even when no run is active, since base.Cancel checks the
			// handle afterwards. The ended event is not fired on cancel.
			_onActivityCanceled?.Invoke();
			_hasCompletedActivity = false;
			base.Cancel();
		}
	}
}
