/*
 * The engine carries out Destroy at the end of the current frame, so the object still exists until
 * then.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Destroys the target object.
    /// </summary>
    public class DestroyGameObjectCommand : AbstractTriggerableCommand
    {
        public DestroyGameObjectCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        protected override void RunInternal()
        {
            Object.Destroy(gameObject);
        }
    }
}
