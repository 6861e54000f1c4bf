/*
 * Subclasses supply their commands by overriding CreateCommandList. CommandList builds that
 * dictionary on first access and keeps it, so it is never rebuilt afterwards. Each Run overload
 * stops when CanRun is false. Otherwise it runs the chosen command through RunCommand, then
 * RunInternal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A handler with a list of named commands built by CreateCommandList; Run runs the one chosen
    /// in _runCommand, if any, then RunInternal, which by default runs the handler's own commands.
    /// </summary>
    public abstract class AbstractCommandHandler : AbstractHandler
    {
        /// <summary>
        /// An empty or unknown name means no chosen command runs. Run checks it without logging, so
        /// nothing is reported.
        /// </summary>
        [Tooltip("Specify a command to run from the list.")]
        [SerializeField, Command]
        protected string _runCommand;

        /// <summary>
        /// Null until CommandList is first read.
        /// </summary>
        private Dictionary<string, ICommand> _commandList;

        /// <summary>
        /// The named commands, built on first use.
        /// </summary>
        public Dictionary<string, ICommand> CommandList => _commandList ?? (_commandList = CreateCommandList());

        protected virtual Dictionary<string, ICommand> CreateCommandList()
        {
            return new Dictionary<string, ICommand>();
        }

        public bool IsCommandValid(string commandName, bool logError)
        {
            // The empty check comes first because a null key would make ContainsKey throw.
            if (!string.IsNullOrEmpty(commandName) && CommandList.ContainsKey(commandName))
            {
                return true;
            }
            if (logError)
            {
                // Passing this as the context ties the logged error to the handler.
                Log.Error("Command", "No command '" + commandName + "' on " + GetType().Name + " of " + gameObject.name, this);
            }
            return false;
        }

        public override void Run()
        {
            if (!CanRun())
            {
                return;
            }
            if (IsCommandValid(_runCommand, false))
            {
                // With no target, the command runs through its plain Run.
                RunCommand(CommandList[_runCommand], null);
            }
            RunInternal();
        }

        public override void Run(GameObject gameObject)
        {
            if (!CanRun())
            {
                return;
            }
            if (IsCommandValid(_runCommand, false))
            {
                // When the handler has a predefined target, null is passed, so the command runs on
                // its own object rather than the one given.
                RunCommand(CommandList[_runCommand], HasPredefinedTarget() ? null : gameObject);
            }
            RunInternal();
        }

        /// <summary>
        /// By default this runs each entry in Commands through InvokeCommand. An override that
        /// skips base.RunInternal does not run them.
        /// </summary>
        protected virtual void RunInternal()
        {
            foreach (var command in Commands)
            {
                InvokeCommand(command);
            }
        }

        private void RunCommand(ICommand command, GameObject target)
        {
            if (command is INestedCommand nested)
            {
                // PreRun comes before the run so a nested command knows its parent handler while
                // it runs.
                nested.PreRun(this);
            }
            if (target != null && command is IRunWithObject withObject)
            {
                // A command used without a target must implement IRun, or this cast throws.
                withObject.Run(target);
            }
            else
            {
                ((IRun)command).Run();
            }
        }
    }
}
