namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command placed on an object in the scene.
    /// </summary>
    public abstract class CommandBehaviour : ManagedBehaviour, ICommand, IRun
    {
        public virtual string Name { get; set; }

        public abstract void Run();
    }
}
