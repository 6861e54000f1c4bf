namespace PRIBEVAN
{
    /// <summary>
    /// A state of a SimpleHSM, told when it becomes and stops being the current state.
    /// </summary>
    public interface ISimpleState<T>
    {
        T StateID { get; }

        void Entered();

        void Exited();
    }
}
