/*
 * Delivers a screen-change message to each IChangedScreen component on the target GameObject,
 * passing argument 0 as the screen string.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.EventSystems;


    public class ChangedScreen : BaseMessageDispatcher
    {
        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            // The string cast inside the handler depends on this check of argument 0.
            if (!ValidateMessageArg(args, 0, typeof(string))) { return; }

            ExecuteEvents.Execute(target, eventData, (IChangedScreen handler, BaseEventData data) =>
            {
                handler.ChangedScreen((string)args[0]);
            });
        }
    }
