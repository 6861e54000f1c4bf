namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command told which handler runs it, just before it runs.
    /// </summary>
    public interface INestedCommand : ICommand
    {
        void PreRun(AbstractCommandHandler parent);
    }
}
