using PRIBEVAN.Events;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// A promise event, counted by its invocations.
    /// </summary>
    public interface IPromiseEvent : IObserveableGameEvent<IPromiseEvent>
    {
    }
}
