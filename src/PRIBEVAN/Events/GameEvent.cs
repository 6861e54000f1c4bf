using Newtonsoft.Json;
using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// A game event rule: it runs InvokeInternal when CanInvoke allows, and counts its runs; the
    /// count is saved with the rules.
    /// </summary>
    public abstract class GameEvent : AbstractRule, IGameEvent
    {
        /// <summary>
        /// The behaviour that fired the event.
        /// </summary>
        [JsonIgnore]
        public MonoBehaviour InvokingBehaviour { get; private set; }

        [JsonProperty]
        public int InvocationCount { get; private set; }

        public virtual bool CanInvoke()
        {
            return true;
        }

        public bool Invoke(MonoBehaviour invoker)
        {
            InvokingBehaviour = invoker;
            if (!CanInvoke())
            {
                return false;
            }
            bool invoked = InvokeInternal();
            InvocationCount++;
            return invoked;
        }

        protected virtual bool InvokeInternal()
        {
            return true;
        }
    }
}
