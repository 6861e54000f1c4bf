namespace PRIBEVAN
{
    /// <summary>
    /// A state told which state it follows on entering and which follows it on leaving.
    /// </summary>
    public interface ISimpleStateTransition<T>
    {
        void Enter(ISimpleState<T> last);

        void Exit(ISimpleState<T> next);
    }
}
