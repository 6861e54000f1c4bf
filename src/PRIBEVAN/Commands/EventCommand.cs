/*
 * RunInternal does not call base, so only the event fires, with this handler passed along, and the
 * handler's own Commands never run.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Fires a game event.
    /// </summary>
    public class EventCommand : AbstractCommandHandler
    {
        [SerializeField, GameEvent]
        private string _eventName;

        protected override void RunInternal()
        {
            GameEventService.Fire(_eventName, this);
        }
    }
}
