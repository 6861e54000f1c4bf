using UnityEngine.UI;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks an object the player interacts with through the selectable on it.
    /// </summary>
    public class Interactable : ManagedBehaviour
    {
        /// <summary>
        /// Whether the selectable on the object takes input now; true when there is none.
        /// </summary>
        public bool IsInteractable()
        {
            Selectable selectable = GetComponent<Selectable>();
            return selectable == null || selectable.IsInteractable();
        }
    }
}
