using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// The macro executors by keyword, used for the macro lines of dialogue, day configs and the
    /// console. Keywords match in any case ("Spawn" runs "spawn").
    /// </summary>
    public class DialogueMacroSettings
    {
        private readonly Dictionary<string, MacroExecutor> _executors = new Dictionary<string, MacroExecutor>(StringComparer.OrdinalIgnoreCase);

        public void AddMacroExecutor(MacroExecutor executor)
        {
            if (_executors.ContainsKey(executor.Keyword))
            {
                Log.Error("Macro", $"Macro '{executor.Keyword}' is already added");
                return;
            }
            _executors.Add(executor.Keyword, executor);
        }

        public void ReplaceMacroExecutor(MacroExecutor executor)
        {
            _executors[executor.Keyword] = executor;
        }

        public bool Exists(string keyword)
        {
            return keyword != null && _executors.ContainsKey(keyword);
        }

        /// <summary>
        /// Null when no executor of type T has the keyword.
        /// </summary>
        public T GetMacroExecutor<T>(string keyword) where T : MacroExecutor
        {
            return Exists(keyword) ? _executors[keyword] as T : null;
        }
    }
}
