using PRIBEVAN.Managed.UI;
using UnityEngine;

namespace PRIBEVAN.Managed.Behaviours
{
    /// <summary>
    /// A way of showing and hiding a UI element through its canvas group. It remembers whether the
    /// group blocked raycasts when it was made, to restore that on show.
    /// </summary>
    public abstract class AbstractUIBehaviour
    {
        protected AbstractUIBehaviour()
        {
        }

        protected AbstractUIBehaviour(AbstractUIElement behaviour, CanvasGroup canvasGroup)
        {
            Behaviour = behaviour;
            CanvasGroup = canvasGroup;
            WasBlockingRaycasts = canvasGroup != null && canvasGroup.blocksRaycasts;
        }

        public ManagedBehaviour Behaviour { get; private set; }
        public CanvasGroup CanvasGroup { get; private set; }
        public bool WasBlockingRaycasts { get; private set; }

        /// <summary>
        /// The object shown and hidden.
        /// </summary>
        public GameObject Owner => Behaviour.gameObject;

        /// <summary>
        /// Whether hiding also deactivates the owner object.
        /// </summary>
        public virtual bool IsDisablingObjects => true;

        /// <summary>
        /// Puts the element straight into its shown state when a show is cut short.
        /// </summary>
        protected abstract void OnCancelledEnabling();

        /// <summary>
        /// Puts the element straight into its hidden state when a hide is cut short.
        /// </summary>
        protected abstract void OnCancelledDisabling();
    }
}
