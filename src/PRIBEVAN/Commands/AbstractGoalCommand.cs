using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A mini-game goal run as a command; it can be cancelled while it runs, and told of an action
    /// made outside it.
    /// </summary>
    public abstract class AbstractGoalCommand : AbstractCommand, ICancelable
    {
        protected AbstractGoalCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void DoExternalCommand()
        {
        }
    }
}
