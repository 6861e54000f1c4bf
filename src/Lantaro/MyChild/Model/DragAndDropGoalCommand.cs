/*
 * Drag-and-drop goal. In mouse mode the drag object follows the cursor each frame and the run ends
 * at the release frame, which is judged by the release point. In controller mode the run ends as
 * soon as the object's own position lies inside the hover rect. A drop on the target dispatches
 * GoalFailed if the failure restrictions pass; otherwise it runs the proc commands and dispatches
 * GoalCompleted without needing the success restrictions. A mouse release elsewhere fires the
 * canceled event and GoalFailed. The started event fires at the start, and the ended event fires
 * on each exit path shown.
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
	public class DragAndDropGoalCommand: AbstractGoalActivityCommand
	{
		private GameObject _dragObject;
		private GameObject _hoverObject;
		
		private UnityEvent _onActivityStarted;
		private UnityEvent _onActivityEnded;
		private UnityEvent _onActivityCanceled;

		public DragAndDropGoalCommand(UnityEvent OnActivityStarted, UnityEvent OnActivityCanceled, UnityEvent OnActivityEnded, ManagedBehaviour behaviour, GameObject gameObject, GameObject hoverObject,
			List<CommandBehaviour> ProcCommands, List<string> ProcEvents, List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart) : base(behaviour, ProcCommands, ProcEvents, FailedProcCommand,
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
			var hoverRect = _hoverObject.GetComponent<RectTransform>();
			// Read after the loop only in mouse mode, which exits only on a release, so it then
			// holds the release point.
			var touchPos = Vector2.zero;
			_onActivityStarted?.Invoke();
			while (true)
			{
				// The object follows the cursor only when a ControllerSelector exists and is not
				// in controller mode. With no selector the mouse branch below still decides the
				// drop, but the object stays put.
				if (ControllerSelector.instance != null &&!ControllerSelector.instance.useController)
				{
					_dragObject.transform.position =
						new Vector3(
							Input.mousePosition.x,
							Input.mousePosition.y,
							_dragObject.transform.position.z
						);
				}

				yield return null;

				var touched = false;
				// GetMouseButtonUp is true only on the release frame.
				if (Input.GetMouseButtonUp(0))
				{
					touchPos = Input.mousePosition;
					touched = true;
				}
				
				//Controller Version
				if (ControllerSelector.instance != null && ControllerSelector.instance.useController)
				{
					// The transform's x and y are used directly as a screen point.
					var dragPoint = new Vector2(_dragObject.transform.position.x, _dragObject.transform.position.y);
					// In controller mode the object reaching the target counts as the drop: it is
					// taken as one action, as a release over the target is, and ends the run.
					if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, dragPoint))
					{
						//Fail
						if (AreFailureRestrictionsPassed())
						{
							// Failure wins here, and no proc commands run.
							MessageManager.GetDispatcherStatic<GoalFailed>()
								.Dispatch(_behaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
							_startedActivity = null;
							_onActivityEnded?.Invoke();
							yield break;
						}
						
						ExecuteProcCommands();
						MessageManager.GetDispatcherStatic<GoalCompleted>()
							.Dispatch(_behaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
						_startedActivity = null;
						_onActivityEnded?.Invoke();
						// Waits one more frame before the coroutine ends.
						yield return null;
						yield break;
					}
				}
				//Mouse
				else
				{
					if (touched)
					{
						break;
					}
				}
			}

			if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, touchPos))
			{
				//Fail
				if (AreFailureRestrictionsPassed())
				{
					MessageManager.GetDispatcherStatic<GoalFailed>()
						.Dispatch(_behaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
					_startedActivity = null;
					_onActivityEnded?.Invoke();
					yield break;
				}
				
				ExecuteProcCommands();
				MessageManager.GetDispatcherStatic<GoalCompleted>()
					.Dispatch(_behaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
				if (AreSuccessRestrictionsPassed())
				{
				}
			}
			else
			{
				// Order on a missed drop: canceled event, GoalFailed, handle cleared, then ended
				// event.
				_onActivityCanceled?.Invoke();
				MessageManager.GetDispatcherStatic<GoalFailed>()
					.Dispatch(_behaviour.GameObject.GetSelfAndChildren(false),GetType().Name);
				_startedActivity = null;
				_onActivityEnded?.Invoke();
				yield break;
			} //Mouse Version 

			// Reached only after a successful mouse drop.
			_startedActivity = null;
			_onActivityEnded?.Invoke();
			yield return null;
		}
	}
}
