using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// A dictionary the engine can store in a component; closed by non-generic subclasses.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
