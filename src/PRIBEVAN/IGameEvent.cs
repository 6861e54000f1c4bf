using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A named event rule that the game event service fires.
    /// </summary>
    public interface IGameEvent : IStorage, INamed, IProcess
    {
        int InvocationCount { get; }

        bool CanInvoke();

        /// <summary>
        /// Runs the event for the invoker when it can run; true when it ran.
        /// </summary>
        bool Invoke(MonoBehaviour invoker);
    }
}
