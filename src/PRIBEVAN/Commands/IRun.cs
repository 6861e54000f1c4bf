namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Something that can be run, e.g. from a button.
    /// </summary>
    public interface IRun
    {
        void Run();
    }
}
