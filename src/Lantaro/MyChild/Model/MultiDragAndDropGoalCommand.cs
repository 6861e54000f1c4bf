/*
 * Drag goal that needs the drag object to land on every listed target. Each newly hit target is
 * recorded in _targetsHit, runs its own command if set, and runs the proc commands. In controller
 * mode targets are tested against the object's position each frame until all are hit. In mouse
 * mode the run ends at the release frame, and only the release point is tested. When all targets
 * are hit, GoalCompleted is dispatched and _targetsHit is reset; otherwise the hits carry into the
 * next run.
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
	public class MultiDragAndDropGoalCommand:AbstractGoalActivityCommand
	{
		private List<GoalActivityCommand.TargetAndCommand> _targetsAndCommands;
		private GameObject _dragObject;

		private List<GameObject> _targetsHit;

		public MultiDragAndDropGoalCommand(ManagedBehaviour behaviour, GameObject gameObject,
			List<GoalActivityCommand.TargetAndCommand> targetsAndCommands, List<CommandBehaviour> ProcCommands, List<string> ProcEvents, List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart): base(behaviour, ProcCommands, ProcEvents, FailedProcCommand,
			SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_dragObject = gameObject;
			_targetsAndCommands = targetsAndCommands;
		}
		
		protected override IEnumerator ActivityCoroutine()
		{
			var touchPos = Vector2.zero;
			// Created lazily, so hits from an unfinished run stay. With targets A, B and C, a
			// first release on A leaves [A], and a later run that drops on B makes [A,B].
			if (_targetsHit == null)
			{
				_targetsHit = new List<GameObject>();
			}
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

				yield return null;

				var touched = false;
				if (Input.GetMouseButtonUp(0))
				{
					touchPos = Input.mousePosition;
					touched = true;
				}
				
				//Controller Version
				if (ControllerSelector.instance != null && ControllerSelector.instance.useController)
				{
					var x = new Vector2(_dragObject.transform.position.x, _dragObject.transform.position.y);
					foreach (var targetAndCommand in _targetsAndCommands)
					{
						// A target already hit is never counted or run again.
						if (_targetsHit.Contains(targetAndCommand.gameobject))
							continue;
						
						if (RectTransformUtility.RectangleContainsScreenPoint(targetAndCommand.gameobject.GetComponent<RectTransform>(), x))
						{
							_targetsHit.Add(targetAndCommand.gameobject);
							if (targetAndCommand.commandBehaviour != null)
								targetAndCommand.commandBehaviour.Run();
							ExecuteProcCommands();
						}
					}

					// Targets must be distinct objects. A second entry with the same object is
					// skipped by the Contains check, so the count could never match.
					if (_targetsHit.Count == _targetsAndCommands.Count)
					{
						break;
					}

					// Runs on every controller frame that does not complete the goal, including
					// frames with a new hit.
					ExecuteFailedProcCommands();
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

			// After a controller exit every target is already hit, so this pass skips each one and
			// the zero touchPos is never tested.
			foreach (var targetAndCommand in _targetsAndCommands)
			{
				if (_targetsHit.Contains(targetAndCommand.gameobject))
					continue;
						
				if (RectTransformUtility.RectangleContainsScreenPoint(targetAndCommand.gameobject.GetComponent<RectTransform>(), touchPos))
				{
					_targetsHit.Add(targetAndCommand.gameobject);
					if (targetAndCommand.commandBehaviour != null)
						targetAndCommand.commandBehaviour.Run();
					ExecuteProcCommands();
				}
			}
			
			// Runs once after every run, even one that hit all targets.
			ExecuteFailedProcCommands();

			if (_targetsHit.Count == _targetsAndCommands.Count)
			{
				MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.GameObject.GetSelfAndChildren(false), GetType().Name);
				// Resetting to null makes the next run start with no hits.
				_targetsHit = null;
			}

			_startedActivity = null;
			
			yield return null;
		}
	}
}
