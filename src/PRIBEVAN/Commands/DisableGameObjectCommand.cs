/*
 * Run(GameObject) replaces the stored target, so a triggered run deactivates the triggering
 * object.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Deactivates the target object.
    /// </summary>
    public class DisableGameObjectCommand : AbstractTriggerableCommand
    {
        public DisableGameObjectCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        protected override void RunInternal()
        {
            gameObject.SetActive(false);
        }
    }
}
