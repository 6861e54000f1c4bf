// Stands in for SRDebugger's internal service access (SRDebugger.Internal.Service): the console and the options.
using System.Collections.Generic;
using SRDebugger.Services;
using UnityEngine;

namespace SRDebugger.Internal
{
    public static class Service
    {
        public static ConsoleService Console { get; } = new ConsoleService();

        public static OptionsService Options { get; } = new OptionsService();
    }

    /// <summary>Keeps the engine's log messages from the first use of SRDebugger on; a message repeating the last one raises its count.</summary>
    public sealed class ConsoleService
    {
        const int MaxEntries = 1500;
        readonly List<ConsoleEntry> _entries = new List<ConsoleEntry>();

        internal ConsoleService() => Application.logMessageReceived += OnLog;

        public IReadOnlyList<ConsoleEntry> Entries
        {
            get { lock (_entries) return _entries.ToArray(); }
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (_entries)
            {
                var last = _entries.Count > 0 ? _entries[_entries.Count - 1] : null;
                if (last != null && last.LogType == type && last.Message == condition && last.StackTrace == stackTrace)
                {
                    last.Count++;
                    return;
                }
                _entries.Add(new ConsoleEntry { LogType = type, Message = condition, StackTrace = stackTrace });
                if (_entries.Count > MaxEntries) _entries.RemoveAt(0);
            }
        }
    }

    public sealed class InternalOptionsRegistry
    {
        public void AddOptionContainer(object obj) => Service.Options.AddContainer(obj);
    }
}
