/*
 * Declares a Unity event-system handler that receives the name of a failed goal, so it can be
 * invoked through ExecuteEvents.
 */
using UnityEngine.EventSystems;

public interface IGoalFailed : IEventSystemHandler
{
    void GoalFailed(string goalName);
}
