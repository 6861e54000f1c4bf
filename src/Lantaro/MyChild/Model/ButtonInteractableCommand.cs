/*
 * Command that sets a UI Button's interactable flag to the fixed value given at construction.
 */
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model
{
    public class ButtonInteractableCommand : AbstractTriggerableCommand
    {
        private readonly Button _target;
        private readonly bool _value;

        /// <summary>
        /// Reads target.gameObject for the base, so a null button throws here rather than at run
        /// time.
        /// </summary>
        public ButtonInteractableCommand(Button target, bool value) : base(target.gameObject)
        {
            _target = target;
            _value = value;
        }

        protected override void RunInternal()
        {
            _target.interactable = _value;
        }
    }
}
