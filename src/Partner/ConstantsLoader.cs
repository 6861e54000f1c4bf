/*
 * Loads a JSON array of strings from a Unity text resource named after the concrete subclass, and
 * exposes it through a lazily created static instance, one per subclass T.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

namespace Partner {

    public abstract class ConstantsLoader<T>
        where T : ConstantsLoader<T>, new()
    {

        private List<string> _values;
        public static IEnumerable<string> Values { get { return Instance._values; } }

        private string _resourcePath;
        public static string ResourcePath { get { return Instance._resourcePath; } }

        public ConstantsLoader()
        {

            // GetType returns the runtime subclass, so a subclass named Colors reads the resource
            // Colors.
            _resourcePath = this.GetType().Name;
            var text = Resources.Load<TextAsset>(_resourcePath);

            if (text == null) {
                Debug.LogError("No text resource at: " + _resourcePath);
                return;
            }

            _values = JsonConvert.DeserializeObject<List<string>>(text.text);
            // A JSON literal null deserializes to null, so an empty list replaces it and Values
            // can still be enumerated.
            if (_values == null) {
                Debug.LogError("Found no: " + _resourcePath);
                _values = new List<string>();
            }
        }

        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance != null) {
                    return _instance;
                }
                _instance = new T();
                return _instance;
            }
        }
    }
}
