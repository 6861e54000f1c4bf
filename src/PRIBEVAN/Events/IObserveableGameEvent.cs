namespace PRIBEVAN.Events
{
    /// <summary>
    /// A game event whose kind T can be observed.
    /// </summary>
    public interface IObserveableGameEvent<T> : IGameEvent
    {
    }
}
