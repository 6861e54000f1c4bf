/// <summary>
/// Collects goal, command, light, movement and state key strings, each equal to its identifier and
/// with no path separator. Many names end in GoalCommand, Command, Goal or State, and only that
/// wording separates the kinds within this one class.
/// </summary>
public static class GoalKeys
{
    public const string AbstractGoalActivityCommand = "AbstractGoalActivityCommand";
    public const string AnimatorGoal = "AnimatorGoal";
    public const string ClickOnObjectGoalCommand = "ClickOnObjectGoalCommand";
    /// <summary>
    /// DepressedState, NormalState, TiredState, TraumatisedState and UncooperativeState are spread
    /// through the alphabetical list instead of sitting together.
    /// </summary>
    public const string DepressedState = "DepressedState";
    public const string DragAndDropGoalCommand = "DragAndDropGoalCommand";
    public const string DragAndHoldGoalCommand = "DragAndHoldGoalCommand";
    public const string FadeLightColorCommand = "FadeLightColorCommand";
    public const string FadeLightIntensityCommand = "FadeLightIntensityCommand";
    public const string GoalStack = "GoalStack";
    public const string LightFadePrecent = "LightFadePrecent";
    public const string LightFlickerRandom = "LightFlickerRandom";
    public const string LightFlickerStructured = "LightFlickerStructured";
    /// <summary>
    /// MovementPosition is a text prefix of MovementPositionAndRotation and MovementPositionSpeed,
    /// so a starts-with test on it matches all three.
    /// </summary>
    public const string MovementPosition = "MovementPosition";
    public const string MovementPositionAndRotation = "MovementPositionAndRotation";
    public const string MovementPositionSpeed = "MovementPositionSpeed";
    public const string MovementRotation = "MovementRotation";
    public const string MovementScale = "MovementScale";
    public const string MultiDragAndDropGoalCommand = "MultiDragAndDropGoalCommand";
    public const string NormalState = "NormalState";
    public const string SetTriggerAnimatorGoal = "SetTriggerAnimatorGoal";
    public const string SlideAndDropGoalCommand = "SlideAndDropGoalCommand";
    public const string TiredState = "TiredState";
    public const string TraumatisedState = "TraumatisedState";
    public const string UncooperativeState = "UncooperativeState";
}
