/*
 * A component that holds the same serialized goal settings as the activity commands and exposes
 * them through getters. It forwards Cancel and Toggle to the command stored in CommandList under
 * _runCommand, but only when that command implements ICancelable or IToggleableCommand.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractCommandHandler"/>
	/// <inheritdoc cref="IToggleableCommand"/>
	public abstract class AbstractGoalActivityHandler : AbstractCommandHandler, IToggleableCommand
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

		/// <summary>
		/// Each getter returns the serialized list itself as an IEnumerable, not a copy.
		/// </summary>
		public IEnumerable<CommandBehaviour> ProcCommands => ProcCommand;
		public IEnumerable<string> ProcEvents => ProcEvent;
		public IEnumerable<CommandBehaviour> FailedProcCommands => FailedProcCommand;

		public IEnumerable<string> SuccessRestrictions => SuccessRestriction;
		public IEnumerable<string> FailureRestrictions => FailureRestriction;

		public virtual void Cancel()
		{
			// If the selected command is not ICancelable, nothing happens.
			if (CommandList[_runCommand] is ICancelable cancelable)
				cancelable.Cancel();
		}

		public virtual void Toggle()
		{
			// If the selected command is not toggleable, the call is ignored.
			if (CommandList[_runCommand] is IToggleableCommand toggleCommand)
				toggleCommand.Toggle();
		}
	}
}
