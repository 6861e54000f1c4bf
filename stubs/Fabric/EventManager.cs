// Stands in for the Fabric audio middleware's event manager: nothing is heard; it keeps the events posted and which of them play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fabric
{
    public class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        private readonly HashSet<string> _active = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly SortedSet<string> _names = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every event posted, in order, for tests to read.</summary>
        public readonly List<KeyValuePair<string, EventAction>> Posted = new List<KeyValuePair<string, EventAction>>();

        /// <summary>Event names are matched ignoring case; StopAll takes no name.</summary>
        public bool PostEvent(string eventName, EventAction eventAction)
        {
            Posted.Add(new KeyValuePair<string, EventAction>(eventName, eventAction));
            switch (eventAction)
            {
                case EventAction.PlaySound:
                    _names.Add(eventName);
                    _active.Add(eventName);
                    break;
                case EventAction.StopSound:
                    _active.Remove(eventName);
                    break;
                case EventAction.StopAll:
                    _active.Clear();
                    break;
            }
            return true;
        }

        public bool IsEventActive(string eventName)
        {
            return _active.Contains(eventName);
        }

        /// <summary>There is no audio content here: the names known are those played so far.</summary>
        public string[] GetEventNames()
        {
            return _names.ToArray();
        }
    }
}
