namespace PRIBEVAN.Managed.UI
{
    /// <summary>
    /// A managed UI element told when its show or hide transition has finished.
    /// </summary>
    public abstract class AbstractUIElement : ManagedBehaviour
    {
        public virtual void OnEnabledCompleted()
        {
        }

        public virtual void OnDisabledCompleted()
        {
        }
    }
}
