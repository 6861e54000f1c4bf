using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command that can also run on the object that triggered it.
    /// </summary>
    public abstract class AbstractTriggerableCommand : AbstractCommand, ITriggerCommand
    {
        protected AbstractTriggerableCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        public void Run(GameObject target)
        {
            gameObject = target;
            Run();
        }
    }
}
