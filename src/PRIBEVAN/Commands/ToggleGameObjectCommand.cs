using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Flips the target object between active and inactive.
    /// </summary>
    public class ToggleGameObjectCommand : AbstractTriggerableCommand
    {
        public ToggleGameObjectCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }

        protected override void RunInternal()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
