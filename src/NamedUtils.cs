using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Storage;

/// <summary>
/// Helpers for named things.
/// </summary>
public static class NamedUtils
{
    public static string[] GetNames<T>(this IEnumerable<T> items) where T : INamed
    {
        return items.Select(item => item.Name).ToArray();
    }
}
