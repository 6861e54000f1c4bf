/*
 * Runs a goal activity as a coroutine hosted on GameManager.Instance: subclasses override
 * ActivityCoroutine, RunInternal starts it and keeps the handle in _startedActivity, and Cancel
 * stops it through that handle. Toggle uses the same handle to decide between stopping a run and
 * starting one, so the shown subclasses set _startedActivity to null when they finish. The helpers
 * fire the proc events and commands and test the success and failure restriction lists through
 * GameEventService.CanFire.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractGoalCommand"/>
	/// <inheritdoc cref="IToggleableCommand"/>
	public abstract class AbstractGoalActivityCommand: AbstractGoalCommand, IToggleableCommand
	{
		[Tooltip("Optional Command to trigger on each positive action towards the goal")] [SerializeField]
		protected List<CommandBehaviour> ProcCommand;

		[Tooltip("Optional Command to trigger on each positive action towards the goal")]
		[GameEvent]
		[SerializeField]
		protected List<string> ProcEvent;

		[Tooltip("Optional Command to trigger on each positive action towards the goal")] [SerializeField]
		protected List<CommandBehaviour> FailedProcCommand;

		[Tooltip("Command that if it can be fired, will prompt the Goal to be successfull")]
		[GameEvent]
		[SerializeField]
		protected List<string> SuccessRestriction;

		[Tooltip("Command that if it can be fired, will prematurely break the goal coroutine")]
		[GameEvent]
		[SerializeField]
		protected List<string> FailureRestriction;

		[Tooltip("If false, will still notify goal, but won't interrupt activity")] [SerializeField]
		protected bool StopActivityOnSuccess = true;

		[Tooltip("If true, will not throw a success if it's already true on start of activity")] [SerializeField]
		protected bool IgnoreSuccessOnStart;

		protected bool _hasCompletedActivity;
		protected ManagedBehaviour _behaviour;

		protected Coroutine _startedActivity;

		/// <summary>
		/// The base receives null; the real target is kept in _behaviour. The five lists must not
		/// be null, because the helpers loop over them and read Count without a check.
		/// </summary>
		public AbstractGoalActivityCommand(ManagedBehaviour target,
			List<CommandBehaviour> procCommand, List<string> procEvent, List<CommandBehaviour> failedProcCommand,
			List<string> successRestriction, List<string> failureRestriction, bool stopActivityOnSuccess, bool ignoreSuccessOnStart): base(null)
		{
			_behaviour = target;
			ProcCommand = procCommand;
			ProcEvent = procEvent;
			FailedProcCommand = failedProcCommand;
			SuccessRestriction = successRestriction;
			FailureRestriction = failureRestriction;
			StopActivityOnSuccess = stopActivityOnSuccess;
			IgnoreSuccessOnStart = ignoreSuccessOnStart;
		}

		protected void ExecuteProcCommands()
		{
			// Events fire before commands, each with _behaviour passed along. Null entries are
			// skipped only in the command lists, not in the event list.
			foreach (var e in ProcEvent)
			{
				GameEventService.Fire(e, _behaviour);
			}

			foreach (var c in ProcCommand)
			{
				if (c != null)
					c.Run();
			}
		}
		
		protected void ExecuteFailedProcCommands()
		{
			foreach (var c in FailedProcCommand)
			{
				if (c != null)
					c.Run();
			}
		}

		/// <summary>
		/// Passes only when the list is non-empty and every event can fire, so an empty list means
		/// success never passes. The loop does not stop early: with ["A","B"] and only B
		/// unfireable, CanFire is still asked for both and the result is false.
		/// </summary>
		protected bool AreSuccessRestrictionsPassed()
		{
			if (SuccessRestriction.Count == 0) return false;
			bool res = true;
			foreach (var e in SuccessRestriction)
			{
				if (!GameEventService.CanFire(e))
					res = false;
			}

			return res;
		}
		
		protected bool AreFailureRestrictionsPassed()
		{
			// Same rule as the success check: an empty list means the failure condition never
			// triggers.
			if (FailureRestriction.Count == 0) return false;
			bool res = true;
			foreach (var e in FailureRestriction)
			{
				if (!GameEventService.CanFire(e))
					res = false;
			}

			return res;
		}

		protected virtual IEnumerator ActivityCoroutine()
		{
			// The default activity waits one frame and ends.
			yield return null;
		}

		protected override void RunInternal()
		{
			// The handle is kept so Cancel can stop the coroutine on the same host it was started
			// on.
			_startedActivity = GameManager.Instance.StartCoroutine(ActivityCoroutine());
		}

		public override void Cancel()
		{
			// Does nothing when no run is active or a finished run has already cleared the handle.
			if (_startedActivity == null)
				return;
			GameManager.Instance.StopCoroutine(_startedActivity);
			_startedActivity = null;
		}

		public void Toggle()
		{
			// A non-null handle means a run is active, so a toggle stops it; otherwise a new run
			// starts through base.Run.
			if (_startedActivity != null)
			{
				Cancel();
				return;
			}
			base.Run();
		}
	}
}
