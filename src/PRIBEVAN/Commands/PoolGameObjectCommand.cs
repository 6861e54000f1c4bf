using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Returns the target object to its pool: it is deactivated and kept for reuse.
    /// </summary>
    public class PoolGameObjectCommand : AbstractTriggerableCommand
    {
        public PoolGameObjectCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        protected override void RunInternal()
        {
            gameObject.SetActive(false);
        }
    }
}
