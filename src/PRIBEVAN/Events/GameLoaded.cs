using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// The load pulse: marks the services loaded, then calls OnGameLoaded on every active and
    /// enabled managed behaviour.
    /// </summary>
    public class GameLoaded : BaseMessageDispatcher
    {
        public override void Broadcast(params object[] args)
        {
            ServiceManager.Instance.IsLoaded = true;
            base.Broadcast(args);
        }

        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            foreach (var behaviour in target.GetComponents<ManagedBehaviour>())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.GameLoaded();
                }
            }
        }
    }
}
