/*
 * Sends a goal-failed message to each IGoalFailed component on the target GameObject, handing it
 * argument 0 cast to string.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.EventSystems;


    public class GoalFailed : BaseMessageDispatcher
    {
        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            ExecuteEvents.Execute<IGoalFailed>(target, eventData, (IGoalFailed handler, BaseEventData data) =>
            {
                handler.GoalFailed((string)args[0]);
            });
        }
    }
