namespace PRIBEVAN
{
    /// <summary>
    /// A single-instance game service; OnSetup runs once the instance has registered.
    /// </summary>
    public abstract class Service<T> : Singleton<T> where T : Service<T>
    {
        protected override void OnRegister()
        {
            base.OnRegister();
            if (Instance == this)
            {
                OnSetup();
            }
        }

        protected virtual void OnSetup()
        {
        }
    }
}
