namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command a handler can hold in its command list.
    /// </summary>
    public interface ICommand
    {
    }
}
