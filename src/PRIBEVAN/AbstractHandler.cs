using System.Collections.Generic;
using PRIBEVAN.Commands;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs its list of commands when CanRun allows; run with an object, it hands the object on to
    /// the commands that take one unless the handler has its own target.
    /// </summary>
    public abstract class AbstractHandler : CommandBehaviour, IRunWithObject
    {
        [SerializeField]
        protected List<CommandBehaviour> Command = new List<CommandBehaviour>();

        public IEnumerable<CommandBehaviour> Commands => Command;

        public override void Run()
        {
            if (!CanRun())
            {
                return;
            }
            foreach (var command in Command)
            {
                InvokeCommand(command);
            }
        }

        public virtual void Run(GameObject gameObject)
        {
            if (HasPredefinedTarget())
            {
                Run();
                return;
            }
            if (!CanRun())
            {
                return;
            }
            foreach (var command in Command)
            {
                InvokeCommand(command, gameObject);
            }
        }

        public virtual bool CanRun()
        {
            return true;
        }

        /// <summary>
        /// Whether the handler acts on its own target rather than on an object it is run with.
        /// </summary>
        public virtual bool HasPredefinedTarget()
        {
            return false;
        }

        protected void InvokeCommand(CommandBehaviour command, GameObject target = null)
        {
            if (command == null)
            {
                return;
            }
            if (target != null && command is IRunWithObject withObject)
            {
                withObject.Run(target);
            }
            else
            {
                command.Run();
            }
        }
    }
}
