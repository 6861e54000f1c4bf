using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace PRIBEVAN
{
    /// <summary>
    /// Sends one kind of message to the handlers on target objects, through the engine's
    /// ExecuteEvents in DispatchInternal. A broadcast goes to every active object.
    /// </summary>
    public abstract class BaseMessageDispatcher
    {
        protected abstract void DispatchInternal(GameObject target, MessageData eventData, params object[] args);

        public void Dispatch(GameObject target, params object[] args)
        {
            if (target == null)
            {
                return;
            }
            DispatchInternal(target, new MessageData(EventSystem.current), args);
        }

        public void Dispatch(IEnumerable<GameObject> targets, params object[] args)
        {
            foreach (var target in targets)
            {
                Dispatch(target, args);
            }
        }

        public virtual void Broadcast(params object[] args)
        {
            Dispatch(Object.FindObjectsOfType<GameObject>(), args);
        }

        /// <summary>
        /// Whether args holds a value of the type at the index; logs when it does not.
        /// </summary>
        protected bool ValidateMessageArg(object[] args, int index, Type type)
        {
            if (args == null || args.Length <= index || !type.IsInstanceOfType(args[index]))
            {
                Log.Error("Message", GetType().Name + " expected a " + type.Name + " as argument " + index);
                return false;
            }
            return true;
        }
    }
}
