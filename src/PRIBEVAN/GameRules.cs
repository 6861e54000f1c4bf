using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// One rule collection, a single instance per collection class: rules kept by type and by
    /// name, each type loaded from and saved to its own entry of the collection's dataset. A rule
    /// is looked up under the type it was loaded as, or under any type it derives from or that
    /// derives from it (a DayConfig is found as IDayConfig or as DayConfig).
    /// </summary>
    public abstract class GameRules<T> : AbstractRules, IRuleLookup where T : GameRules<T>, new()
    {
        static T _instance;

        /// <summary>
        /// The loaded rules of each type, by the type they were loaded as.
        /// </summary>
        protected readonly Dictionary<Type, IStorageDictionary> _loaders = new Dictionary<Type, IStorageDictionary>();

        protected GameRules()
        {
            GameRules.Collections.Add(this);
        }

        public static T Instance
        {
            get { return _instance ?? (_instance = new T()); }
        }

        public void Clear()
        {
            _loaders.Clear();
            Initialised = false;
        }

        /// <summary>
        /// Reads the rules of type R from the dataset and runs their PreProcess and Process;
        /// false, with the rules of R left unloaded, if the entry is missing or can't be read.
        /// </summary>
        public bool LoadFrom<R>(RuleDatasetDefinition definition)
        {
            string key = typeof(R).Name;
            string text = definition.Read(key);
            if (text == null)
            {
                Log.Error("Rules", "Dataset '" + definition.Name + "' has no entry for " + key);
                return false;
            }

            StorageDictionary<R> rules;
            try
            {
                rules = StorageSerializer.Deserialize<StorageDictionary<R>>(text);
            }
            catch (Exception e)
            {
                Log.Error("Rules", "Failed to read " + key + " rules of dataset '" + definition.Name + "': " + e.Message);
                return false;
            }

            if (rules == null)
            {
                Log.Error("Rules", "Dataset '" + definition.Name + "' entry " + key + " is empty");
                return false;
            }

            foreach (string name in rules.Where(t => t.Value == null).Select(t => t.Key).ToList())
            {
                rules.Remove(name);
            }

            foreach (var pair in rules)
            {
                if (pair.Value is INamed named && string.IsNullOrEmpty(named.Name))
                {
                    named.Name = pair.Key;
                }
            }

            foreach (IProcess rule in rules.Values.OfType<IProcess>())
            {
                rule.PreProcess();
            }

            foreach (IProcess rule in rules.Values.OfType<IProcess>())
            {
                rule.Process();
            }

            _loaders[typeof(R)] = rules;
            return true;
        }

        /// <summary>
        /// Writes the loaded rules of type R to the dataset; false if they were never loaded or
        /// can't be written.
        /// </summary>
        public bool SaveTo<R>(RuleDatasetDefinition definition)
        {
            IStorageDictionary rules;
            if (!_loaders.TryGetValue(typeof(R), out rules))
            {
                Log.Error("Rules", "Can't save " + typeof(R).Name + " rules, none are loaded in " + typeof(T).Name);
                return false;
            }

            string text;
            try
            {
                text = StorageSerializer.Serialize((StorageDictionary<R>)rules);
            }
            catch (Exception e)
            {
                Log.Error("Rules", "Failed to write " + typeof(R).Name + " rules: " + e.Message);
                return false;
            }

            // The dataset lists each rule type it holds, so that a save can be told from an empty one.
            if (definition.Definitions == null)
            {
                definition.Definitions = new Dictionary<string, StorageDefinition>();
            }
            definition.Definitions[typeof(R).Name] = new StorageDefinition { Location = definition.Location, Subdirectory = definition.Subdirectory };
            return definition.Write(typeof(R).Name, text);
        }

        /// <summary>
        /// Runs PostProcess on every loaded rule, once all types are loaded, and marks the
        /// collection as initialised.
        /// </summary>
        public void PostProcess()
        {
            foreach (IStorageDictionary rules in _loaders.Values.ToList())
            {
                foreach (IProcess rule in rules.Rules.OfType<IProcess>().ToList())
                {
                    rule.PostProcess();
                }
            }
            Initialised = true;
        }

        /// <summary>
        /// The rule of type R with this name, or null; unless told not to, a missing rule is
        /// logged with the closest name there is.
        /// </summary>
        public static R Get<R>(string name, bool logError = true)
        {
            R rule;
            if (Instance.TryGet(name, out rule))
            {
                return rule;
            }

            if (logError)
            {
                Log.Error("Rules", "No " + typeof(R).Name + " rule named '" + name + "' in " + typeof(T).Name +
                                   ", closest match is '" + RuleUtil.FindClosestMatch(name, Instance.GetKeys<R>()) + "'");
            }
            return default(R);
        }

        /// <summary>
        /// A new list of all rules of type R.
        /// </summary>
        public static List<R> Get<R>()
        {
            return Instance.GetValues<R>();
        }

        public static TC GetAs<TI, TC>(string name, bool logError = true) where TC : class, TI
        {
            return Get<TI>(name, logError) as TC;
        }

        /// <summary>
        /// The rules of type TI whose type is TC, or with includeChildClasses derives from it.
        /// </summary>
        public static List<TC> GetAs<TI, TC>(bool includeChildClasses = false) where TC : class, TI
        {
            return GameRules.OfRuleType<TC>(Get<TI>().Cast<object>(), includeChildClasses);
        }

        public static bool Contains<R>(string name)
        {
            R rule;
            return Instance.TryGet(name, out rule);
        }

        /// <summary>
        /// The rules of type R with these names; names with no rule are left out.
        /// </summary>
        public static List<R> GetMany<R>(IEnumerable<string> names)
        {
            var rules = new List<R>();
            foreach (string name in names)
            {
                R rule;
                if (Instance.TryGet(name, out rule))
                {
                    rules.Add(rule);
                }
            }
            return rules;
        }

        /// <summary>
        /// The loaded rules of exactly this type, as a StorageDictionary of it; null if none.
        /// </summary>
        public static IStorageDictionary LoadCached(Type type)
        {
            IStorageDictionary rules;
            return Instance._loaders.TryGetValue(type, out rules) ? rules : null;
        }

        /// <summary>
        /// The localisation key of a text field of a rule, e.g. ChapterRules_FirstChapterTitle.
        /// </summary>
        public static string GetLocalisationRuleKey<R>(string ruleName, string field)
        {
            return typeof(R).Name + "Rules_" + ruleName + field;
        }

        /// <summary>
        /// A text field of a rule in the current language, found by its localisation key.
        /// </summary>
        public static string GetLocalisedGameText<R>(string text, string ruleName, string field)
        {
            return Service<DialogueService>.Instance.GetGameData(text, GetLocalisationRuleKey<R>(ruleName, field));
        }

        public string[] GetKeys<R>()
        {
            var keys = new List<string>();
            foreach (IStorageDictionary rules in StoragesOf(typeof(R)))
            {
                foreach (string name in rules.Names)
                {
                    object rule;
                    if (rules.TryGetRule(name, out rule) && rule is R)
                    {
                        keys.Add(name);
                    }
                }
            }
            return keys.ToArray();
        }

        public List<R> GetValues<R>()
        {
            return StoragesOf(typeof(R)).SelectMany(t => t.Rules).OfType<R>().ToList();
        }

        public bool TryGet<R>(string name, out R rule)
        {
            foreach (IStorageDictionary rules in StoragesOf(typeof(R)))
            {
                object found;
                if (rules.TryGetRule(name, out found) && found is R)
                {
                    rule = (R)found;
                    return true;
                }
            }
            rule = default(R);
            return false;
        }

        /// <summary>
        /// The storage loaded as this type if there is one, else those whose type derives from it
        /// or it from theirs.
        /// </summary>
        IEnumerable<IStorageDictionary> StoragesOf(Type type)
        {
            IStorageDictionary rules;
            if (_loaders.TryGetValue(type, out rules))
            {
                return new[] { rules };
            }
            return _loaders.Values.Where(t => type.IsAssignableFrom(t.RuleType) || t.RuleType.IsAssignableFrom(type)).ToList();
        }
    }
}
