using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    /// <summary>
    /// A managed button with the panel it belongs to; subclasses say what Run does.
    /// </summary>
    public abstract class AbstractButton : ManagedBehaviour, IRun
    {
        [SerializeField]
        protected Button _button;

        [SerializeField]
        protected AbstractPanel _panel;

        public virtual void Run()
        {
        }
    }
}
