using System;
using System.Collections.Generic;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// The loaded rules of one type, without knowing the type.
    /// </summary>
    public interface IStorageDictionary
    {
        Type RuleType { get; }
        IEnumerable<string> Names { get; }
        IEnumerable<object> Rules { get; }
        bool TryGetRule(string name, out object rule);
    }
}
