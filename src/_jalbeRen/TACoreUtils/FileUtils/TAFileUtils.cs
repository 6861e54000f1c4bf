using System.Collections.Generic;
using System.IO;
using _jalbeRen.TACoreUtils.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace _jalbeRen.TACoreUtils.FileUtils
{
    /// <summary>
    /// Named ints, bools and strings kept in one file in the data folder. The setters change the
    /// values in memory only; Save writes them and Load reads them back.
    /// </summary>
    public class TAFileUtils : PersistentSingleton<TAFileUtils>
    {
        private const string FileName = "TAFileUtils.json";

        private class Values
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private Values _values = new Values();
        private bool _isLoaded;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        /// <summary>
        /// Replaces the values in memory with those saved; with no file yet, starts empty.
        /// </summary>
        public void Load()
        {
            _values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Values>(File.ReadAllText(FilePath)) ?? new Values()
                : new Values();
            _isLoaded = true;
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values));
        }

        /// <summary>
        /// True when the name holds a value of any kind.
        /// </summary>
        public bool HasKey(string key)
        {
            return _values.Ints.ContainsKey(key) || _values.Bools.ContainsKey(key) || _values.Strings.ContainsKey(key);
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return _values.Ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public void SetInt(string key, int value)
        {
            _values.Ints[key] = value;
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return _values.Bools.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public void SetBool(string key, bool value)
        {
            _values.Bools[key] = value;
        }

        public string GetString(string key, string defaultValue)
        {
            return _values.Strings.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public void SetString(string key, string value)
        {
            _values.Strings[key] = value;
        }
    }
}
