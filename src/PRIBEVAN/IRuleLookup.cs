using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Lookups of a rule collection that don't need to know which collection it is.
    /// </summary>
    public interface IRuleLookup
    {
        bool TryGet<R>(string name, out R rule);
        List<R> GetValues<R>();
        string[] GetKeys<R>();
    }
}
