/*
 * Dispatches a message that carries one or two typed arguments to the handlers on a target object.
 * DispatchInternal checks each raw argument against its type parameter and wraps the arguments,
 * with the current EventSystem, into typed message data. Unity's ExecuteEvents then calls each
 * THandler component on the target through the subclass's ExecuteInterfaceMethod. A failed check
 * returns before any handler is reached.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// A message whose argument goes to each THandler on the target through ExecuteInterfaceMethod.
    /// </summary>
    public abstract class AbstractCustomMessage<THandler, T> : BaseMessageDispatcher where THandler : ICustomMessage<T>
    {
        protected abstract void ExecuteInterfaceMethod(THandler handler, MessageData<T> eventData);

        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            if (!ValidateMessageArg(args, 0, typeof(T)))
            {
                return;
            }
            // Built once, so each handler on the target receives the same data object.
            var data = new MessageData<T>(EventSystem.current, (T)args[0]);
            ExecuteEvents.Execute<THandler>(target, data, (handler, _) => ExecuteInterfaceMethod(handler, data));
        }
    }

    /// <summary>
    /// A message whose two arguments go to each THandler on the target through
    /// ExecuteInterfaceMethod.
    /// </summary>
    public abstract class AbstractCustomMessage<THandler, T1, T2> : BaseMessageDispatcher where THandler : ICustomMessage<T1, T2>
    {
        protected abstract void ExecuteInterfaceMethod(THandler handler, MessageData<T1, T2> eventData);

        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            // With ||, a mismatch at index 0 stops the dispatch before index 1 is checked.
            if (!ValidateMessageArg(args, 0, typeof(T1)) || !ValidateMessageArg(args, 1, typeof(T2)))
            {
                return;
            }
            var data = new MessageData<T1, T2>(EventSystem.current, (T1)args[0], (T2)args[1]);
            ExecuteEvents.Execute<THandler>(target, data, (handler, _) => ExecuteInterfaceMethod(handler, data));
        }
    }
}
