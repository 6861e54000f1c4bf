using PRIBEVAN;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes the first argument, as a string, to each IGoalCompleted handler on the target.
/// </summary>
public class GoalCompleted : BaseMessageDispatcher
{
    protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
    {
        ExecuteEvents.Execute<IGoalCompleted>(target, eventData, (IGoalCompleted handler, BaseEventData data) =>
        {
            handler.GoalCompleted((string)args[0]);
        });
    }
}
