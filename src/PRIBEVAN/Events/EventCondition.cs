namespace PRIBEVAN.Events
{
    /// <summary>
    /// The property condition an event waits for, e.g. CleanlinessBody GreaterOrEqual 0.8.
    /// </summary>
    public class EventCondition : GamePropertyCondition
    {
    }
}
