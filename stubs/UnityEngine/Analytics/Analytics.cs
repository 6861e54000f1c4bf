// Stand-ins for UnityEngine.Analytics.Analytics (events kept in memory) and UnityEngine.RemoteSettings (a local JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        static readonly List<(string name, IDictionary<string, object> data)> _events = new();
        /// <summary>Every event sent so far, in order (stand-in API, for tests).</summary>
        public static IReadOnlyList<(string name, IDictionary<string, object> data)> RecordedEvents => _events;
        public static bool enabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!enabled) return AnalyticsResult.AnalyticsDisabled;
            _events.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
            return AnalyticsResult.Ok;
        }
        internal static void Reset() => _events.Clear();
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Values from remotesettings.json in the data folder (Application.persistentDataPath), else from
    /// Resources/remotesettings.json; read on first use and again on ForceUpdate, which raises Updated.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static JObject _values;

        static JObject Values => _values ??= Read();
        static JObject Read()
        {
            foreach (var f in new[] { Path.Combine(Application.persistentDataPath, "remotesettings.json"), Path.Combine(Resources.Folder, "remotesettings.json") })
                if (File.Exists(f)) return JObject.Parse(File.ReadAllText(f));
            return new JObject();
        }
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) ? v.ToObject<T>() : defaultValue;

        /// <summary>
        /// Reads the file at once and raises Updated before returning, whereas Unity fetches the
        /// values from its service first.
        /// </summary>
        public static void ForceUpdate() { _values = Read(); Updated?.Invoke(); }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetCount() => Values.Count;
        public static string[] GetKeys() { var keys = new List<string>(); foreach (var p in Values) keys.Add(p.Key); return keys.ToArray(); }
        public static bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        internal static void Reset() { _values = null; Updated = null; }
    }

    public static class SystemInfo
    {
        /// <summary>A fixed identifier kept in the data folder (created on first use).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
        /// <summary>
        /// A fixed value in this stub, whereas Unity reports the machine's model.
        /// </summary>
        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Taken from the memory the .NET garbage collector may use, which a process memory limit
        /// can set below the machine's RAM; Unity reports the system memory in megabytes.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorCount => Environment.ProcessorCount;
    }
}
