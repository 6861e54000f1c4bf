namespace PRIBEVAN.Events
{
    /// <summary>
    /// A game event of the observable kind T.
    /// </summary>
    public abstract class ObserveableGameEvent<T> : GameEvent, IObserveableGameEvent<T>
    {
    }
}
