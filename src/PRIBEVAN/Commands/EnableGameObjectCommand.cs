/*
 * An activated object stays inactive in the hierarchy while any parent is inactive.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Activates the target object.
    /// </summary>
    public class EnableGameObjectCommand : AbstractTriggerableCommand
    {
        public EnableGameObjectCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        protected override void RunInternal()
        {
            gameObject.SetActive(true);
        }
    }
}
