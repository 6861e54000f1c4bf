/*
 * Static shortcuts that pass reads, writes and lookups by name straight to GlobalProperties, with
 * notify passed through unchanged, so callers need not name the property set.
 */
namespace PRIBEVAN
{
    /// <summary>
    /// The global properties reached without naming the set.
    /// </summary>
    public static class AbstractGameProperties
    {
        public static V Get<V>(string name)
        {
            return GlobalProperties.Get<V>(name);
        }

        public static void Set<V>(string name, V value, bool notify = false)
        {
            GlobalProperties.Set(name, value, notify);
        }

        public static bool Contains(string name)
        {
            return GlobalProperties.Contains(name);
        }
    }
}
