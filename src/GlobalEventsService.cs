/*
 * Runs the macros configured for a named global event. On first access the GlobalEventMacro rules
 * are turned into a lookup from event name to macros, and EventFired passes the matching list to
 * ActivityService.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalEventsService : Service<GlobalEventsService>, IEventFired
{
    private Dictionary<string, List<string>> _eventMacroDict;

    public Dictionary<string, List<string>> EventMacroDict
    {
        get
        {
            // Built once and then kept; two rules with the same Name make Dictionary.Add throw
            // here.
            if (_eventMacroDict == null)
            {
                var eventMacros = GameRules.Get<GlobalEventMacro>();
                _eventMacroDict = new Dictionary<string, List<string>>();
                foreach (var em in eventMacros)
                {
                    _eventMacroDict.Add(em.Name, em.Macros);
                }
            }

            return _eventMacroDict;
        }
    }

    public void EventFired(string message)
    {
        // A message with no matching rule is ignored.
        if (EventMacroDict.ContainsKey(message))
        {
            var macros = EventMacroDict[message];
            ActivityService.Instance.FoundAndRunMacros(macros);
        }
    }
}
