// Stand-in for UnityEngine.PlayerPrefs: int, float and string values kept in playerprefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints = new();
            public Dictionary<string, float> Floats = new();
            public Dictionary<string, string> Strings = new();
        }

        static Store _store;
        static string _file;

        /// <summary>The values of the current data folder (read again when GAME_DATA_DIR points elsewhere).</summary>
        static Store Data
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (file != _file)
                {
                    _file = file;
                    _store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        /// <summary>
        /// Every set or delete writes the file at once, while Unity writes only on Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value) { var d = Data; Remove(d, key); d.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { var d = Data; Remove(d, key); d.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { var d = Data; Remove(d, key); d.Strings[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) { var d = Data; return d.Ints.ContainsKey(key) || d.Floats.ContainsKey(key) || d.Strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(Data, key); Save(); }
        public static void DeleteAll() { var d = Data; d.Ints.Clear(); d.Floats.Clear(); d.Strings.Clear(); Save(); }
        public static void Save() { var d = Data; File.WriteAllText(_file, JsonConvert.SerializeObject(d)); }

        static void Remove(Store d, string key) { d.Ints.Remove(key); d.Floats.Remove(key); d.Strings.Remove(key); }
    }
}
