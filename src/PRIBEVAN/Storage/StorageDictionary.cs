using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// The loaded rules of one type by name, as read from and written to a dataset.
    /// </summary>
    public class StorageDictionary<T> : Dictionary<string, T>, IStorageDictionary
    {
        public Type RuleType
        {
            get { return typeof(T); }
        }

        public IEnumerable<string> Names
        {
            get { return Keys; }
        }

        public IEnumerable<object> Rules
        {
            get { return Values.Cast<object>(); }
        }

        public bool TryGetRule(string name, out object rule)
        {
            T value = default(T);
            bool found = name != null && TryGetValue(name, out value);
            rule = value;
            return found;
        }
    }
}
