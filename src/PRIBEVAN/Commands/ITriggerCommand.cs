namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command that runs on the object that triggered it.
    /// </summary>
    public interface ITriggerCommand : ICommand, IRunWithObject
    {
    }
}
