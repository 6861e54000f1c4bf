using UnityEngine.EventSystems;

/// <summary>
/// Receives GoalCompleted with the name of the goal type that was completed.
/// </summary>
public interface IGoalCompleted : IEventSystemHandler
{
    void GoalCompleted(string goalName);
}
