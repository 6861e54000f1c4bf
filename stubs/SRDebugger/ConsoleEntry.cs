// Stands in for SRDebugger's ConsoleEntry: one logged message, with how many times it came in a row.
using UnityEngine;

namespace SRDebugger.Services
{
    public sealed class ConsoleEntry
    {
        public LogType LogType { get; internal set; }
        public string Message { get; internal set; }
        public string StackTrace { get; internal set; }
        public int Count { get; internal set; } = 1;
    }
}
