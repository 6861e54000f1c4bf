using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Storage;

/// <summary>
/// Checks and edits on lists, arrays and dictionaries.
/// </summary>
public static class CollectionExtension
{
    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    public static bool IsEnumerableNullOrEmpty(this IEnumerable enumerable)
    {
        return enumerable == null || !enumerable.GetEnumerator().MoveNext();
    }

    /// <summary>
    /// Adds the item unless the list already holds it.
    /// </summary>
    public static void AddOrUpdate<T>(this List<T> list, T item)
    {
        if (!list.Contains(item))
        {
            list.Add(item);
        }
    }

    public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    public static bool ExistsAt<T>(this IList<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    public static T FindNamed<T>(this IEnumerable<T> items, string name) where T : INamed
    {
        return items.FirstOrDefault(item => item != null && item.Name == name);
    }

    public static T FindMatch<T>(this IEnumerable<T> items, Func<T, bool> match)
    {
        return items.FirstOrDefault(match);
    }

    /// <summary>
    /// The largest value the selector gives, 0 for no items.
    /// </summary>
    public static int FindMax<T>(this IEnumerable<T> items, Func<T, int> selector)
    {
        return items.Select(selector).DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// The items from the index on.
    /// </summary>
    public static T[] TakeFrom<T>(this T[] items, int index)
    {
        return items.Skip(index).ToArray();
    }

    public static T RandomElement<T>(this IList<T> items)
    {
        return items.Random();
    }

    public static T Random<T>(this IList<T> items)
    {
        return items[UnityEngine.Random.Range(0, items.Count)];
    }
}
