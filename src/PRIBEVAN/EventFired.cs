using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Tells each IEventFired handler on the target the name of the event that fired.
    /// </summary>
    public class EventFired : BaseMessageDispatcher
    {
        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            if (!ValidateMessageArg(args, 0, typeof(string)))
            {
                return;
            }
            ExecuteEvents.Execute<IEventFired>(target, eventData, (handler, _) => handler.EventFired((string)args[0]));
        }
    }
}
