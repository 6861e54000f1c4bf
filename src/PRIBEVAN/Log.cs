using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Categorised game log over the engine's Debug log. Messages with a verbosity above
    /// <see cref="Verbosity"/> are dropped; "once" errors are logged once per key until
    /// <see cref="ResetLog"/>.
    /// </summary>
    public static class Log
    {
        public enum LogVerbosity
        {
            Low,
            Normal,
            Default = Normal,
            Verbose
        }

        public enum RemoteMessageType
        {
            Warning,
            Error
        }

        private static readonly HashSet<string> _loggedOnce = new HashSet<string>();

        /// <summary>
        /// The most detailed verbosity that is still logged.
        /// </summary>
        public static LogVerbosity Verbosity = LogVerbosity.Normal;

        /// <summary>
        /// Lines shown by the on-screen visual debugger, by key.
        /// </summary>
        public static readonly Dictionary<string, string> VisualLogs = new Dictionary<string, string>();

        /// <summary>
        /// Forgets the "once" errors and clears the visual log lines.
        /// </summary>
        public static void ResetLog()
        {
            _loggedOnce.Clear();
            VisualLogs.Clear();
        }

        public static void Error(string message) => Debug.LogError(message);
        public static void Error(string message, Object context) => Debug.LogError(message, context);
        public static void Error(string category, object message) => Debug.LogError(Format(category, message));
        public static void Error(string category, object message, Object context) => Debug.LogError(Format(category, message), context);

        public static void ErrorIf(string category, bool condition, string message, Object context = null)
        {
            if (condition)
            {
                Error(category, message, context);
            }
        }

        /// <summary>
        /// Logs the error only the first time its key is seen; the message is its own key.
        /// </summary>
        public static void ErrorOnce(string category, string message) => ErrorOnce(category, message, message);

        public static void ErrorOnce(string category, string key, string message, Object context = null)
        {
            if (_loggedOnce.Add(category + "/" + key))
            {
                Error(category, message, context);
            }
        }

        public static void Warn(string message) => Debug.LogWarning(message);
        public static void Warn(string message, Object context) => Debug.LogWarning(message, context);
        public static void Warn(string category, string message) => Debug.LogWarning(Format(category, message));
        public static void Warn(string category, string message, Object context) => Debug.LogWarning(Format(category, message), context);
        public static void Warn(LogVerbosity verbosity, string message, Object context) => Warn(verbosity, null, message, context);

        public static void Warn(LogVerbosity verbosity, string category, string message, Object context = null)
        {
            if (verbosity <= Verbosity)
            {
                Debug.LogWarning(Format(category, message), context);
            }
        }

        /// <summary>
        /// Information that is logged in release builds too, subject to the verbosity.
        /// </summary>
        public static void InfoRelease(LogVerbosity verbosity, string category, string message, Object context = null)
        {
            if (verbosity <= Verbosity)
            {
                Debug.Log(Format(category, message), context);
            }
        }

        /// <summary>
        /// A report meant for the studio; with no remote service it goes to the log.
        /// </summary>
        public static void Remote(RemoteMessageType type, string message)
        {
            if (type == RemoteMessageType.Error)
            {
                Debug.LogError(Format("Remote", message));
            }
            else
            {
                Debug.LogWarning(Format("Remote", message));
            }
        }

        private static string Format(string category, object message)
        {
            return string.IsNullOrEmpty(category) ? message + "" : "[" + category + "] " + message;
        }
    }
}
