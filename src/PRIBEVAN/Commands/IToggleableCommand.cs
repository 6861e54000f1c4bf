namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command that starts when stopped and stops when started.
    /// </summary>
    public interface IToggleableCommand : ICommand
    {
        void Toggle();
    }
}
