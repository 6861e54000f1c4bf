using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command object built by a handler for a target object; Run runs it when CanRun allows.
    /// </summary>
    public abstract class AbstractCommand : ICommand, IRun
    {
        protected AbstractCommand(GameObject runOnTarget)
        {
            gameObject = runOnTarget;
        }

        /// <summary>
        /// The object the command acts on.
        /// </summary>
        protected GameObject gameObject { get; set; }

        public void Run()
        {
            if (CanRun())
            {
                RunInternal();
            }
        }

        protected virtual bool CanRun()
        {
            return true;
        }

        protected abstract void RunInternal();
    }
}
