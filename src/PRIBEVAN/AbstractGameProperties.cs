using System;
using System.Linq;
using PRIBEVAN.Storage;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// A set of game properties, a single instance per set class, loaded from and saved with the
    /// game like a rule collection (the dataset entry GameProperty). Reading a property that is
    /// missing gives the default, setting or adding to one creates it. Listeners are kept when a
    /// dataset is loaded over the set, and are only told of a change, unless notify is asked.
    /// </summary>
    public abstract class AbstractGameProperties<T> : AbstractRules where T : AbstractGameProperties<T>, new()
    {
        const string DatasetKey = "GameProperty";

        static T _instance;

        readonly StorageDictionary<GameProperty> _properties = new StorageDictionary<GameProperty>();

        public static T Instance
        {
            get { return _instance ?? (_instance = new T()); }
        }

        /// <summary>
        /// The property with this name; a missing one throws KeyNotFoundException.
        /// </summary>
        public GameProperty this[string name]
        {
            get { return _properties[name]; }
        }

        /// <summary>
        /// The property with this name, or null.
        /// </summary>
        public GameProperty GetGameProperty(string name)
        {
            GameProperty property;
            return name != null && _properties.TryGetValue(name, out property) ? property : null;
        }

        public void Clear()
        {
            _properties.Clear();
            Initialised = false;
        }

        public void DeregisterAll()
        {
            foreach (GameProperty property in _properties.Values)
            {
                property.DeregisterAll();
            }
        }

        public override bool LoadAllRules()
        {
            RuleDatasetDefinition definition;
            return TryLoadRuleCollectionDatasetDefinition<T>(out definition, true) && LoadAllRules(definition);
        }

        public override bool LoadAllRules(RuleDatasetDefinition definition)
        {
            string text = definition.Read(DatasetKey);
            if (text == null)
            {
                Log.Error("Property", "Dataset '" + definition.Name + "' has no game properties");
                return false;
            }

            StorageDictionary<GameProperty> loaded;
            try
            {
                loaded = StorageSerializer.Deserialize<StorageDictionary<GameProperty>>(text);
            }
            catch (Exception e)
            {
                Log.Error("Property", "Failed to read the game properties of dataset '" + definition.Name + "': " + e.Message);
                return false;
            }

            foreach (var pair in loaded)
            {
                GameProperty property = GetGameProperty(pair.Key);
                if (property == null)
                {
                    pair.Value.Name = pair.Key;
                    _properties.Add(pair.Key, pair.Value);
                }
                else
                {
                    property.CopyValue(pair.Value);
                }
            }

            Initialised = true;
            return true;
        }

        public override bool SaveAllRules()
        {
            RuleDatasetDefinition definition;
            return TryLoadRuleCollectionDatasetDefinition<T>(out definition, false) && SaveAllRules(definition);
        }

        public override bool SaveAllRules(RuleDatasetDefinition definition)
        {
            return definition.Write(DatasetKey, StorageSerializer.Serialize(_properties));
        }

        public static V Get<V>(string name)
        {
            GameProperty property = Instance.GetGameProperty(name);
            if (property == null)
            {
                Log.Error("Property", "No game property named '" + name + "', closest match is '" + RuleUtil.FindClosestMatch(name, GetKeys()) + "'");
                return default(V);
            }
            return property.Get<V>();
        }

        public static V Get<V>(string name, V defaultValue)
        {
            GameProperty property = Instance.GetGameProperty(name);
            return property == null ? defaultValue : property.Get<V>();
        }

        public static void Set<V>(string name, V value, bool notify = false)
        {
            GetOrCreate(name).Set(value, notify);
        }

        /// <summary>
        /// Sets the property and lists it under category.
        /// </summary>
        public static void Set<V>(string name, string category, V value, bool notify = false)
        {
            GameProperty property = GetOrCreate(name);
            property.Category = category;
            property.Set(value, notify);
        }

        public static void Add<V>(string name, V amount, bool notify = false)
        {
            GetOrCreate(name).Add(amount, notify);
        }

        /// <summary>
        /// Adds a property that isn't there yet; one already there is left as it is.
        /// </summary>
        public static void Add(GameProperty property)
        {
            if (!Contains(property.Name))
            {
                Instance._properties.Add(property.Name, property);
            }
        }

        public static bool Evaluate(string name, GamePropertyCondition condition)
        {
            GameProperty property = Instance.GetGameProperty(name);
            if (property == null)
            {
                Log.Error("Property", "Can't evaluate '" + condition + "', there is no game property named '" + name + "'");
                return false;
            }
            return property.Evaluate(condition);
        }

        public static bool Contains(string name)
        {
            return Instance.GetGameProperty(name) != null;
        }

        public static bool Has(string name)
        {
            return Contains(name);
        }

        public static string[] GetKeys()
        {
            return Instance._properties.Keys.ToArray();
        }

        /// <summary>
        /// Listens to a property; one that doesn't exist yet is created without a value, so the
        /// listener hears it once it is loaded or set.
        /// </summary>
        public static void Register(string name, UnityAction<GameProperty> listener)
        {
            GetOrCreate(name).Register(listener);
        }

        public static void Deregister(string name, UnityAction<GameProperty> listener)
        {
            GameProperty property = Instance.GetGameProperty(name);
            if (property != null)
            {
                property.Deregister(listener);
            }
        }

        public static void PulseAllListeners()
        {
            foreach (GameProperty property in Instance._properties.Values.ToList())
            {
                property.PulseListeners();
            }
        }

        static GameProperty GetOrCreate(string name)
        {
            GameProperty property = Instance.GetGameProperty(name);
            if (property == null)
            {
                property = new GameProperty(name, null);
                Instance._properties.Add(name, property);
            }
            return property;
        }
    }
}
