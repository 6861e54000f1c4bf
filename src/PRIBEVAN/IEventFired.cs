using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Told the name of every game event that fires.
    /// </summary>
    public interface IEventFired : IEventSystemHandler
    {
        void EventFired(string message);
    }
}
