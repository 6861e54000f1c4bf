namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A running command that can be stopped.
    /// </summary>
    public interface ICancelable
    {
        void Cancel();
    }
}
