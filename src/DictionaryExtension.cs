/*
 * Null-tolerant dictionary helpers: an emptiness test, a presence test that also rejects stored
 * values that are null or print as an empty string, and a lookup with a default.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DictionaryExtension
{
    public static bool IsNullOrEmpty<T1, T2>(this Dictionary<T1, T2> dict)
    {
        return dict == null || dict.Count == 0;
    }

    public static bool Has<T1, T2>(this Dictionary<T1, T2> dict, T1 key)
    {
        if (dict == null || !dict.ContainsKey(key))
        {
            return false;
        }

        // A key mapped to null, or to a value whose ToString is empty, such as an empty string,
        // counts as absent.
        if (dict[key] == null || string.IsNullOrEmpty(dict[key].ToString()))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the default when the dictionary is null or empty, or the key is missing.
    /// </summary>
    public static T2 Get<T1, T2>(this Dictionary<T1, T2> dict, T1 key, T2 defaultValue)
    {
        // Calling the extension on a null dictionary is allowed because extension methods are
        // static calls, so a null dict returns defaultValue instead of throwing.
        if (dict.IsNullOrEmpty())
        {
            return defaultValue;
        }

        T2 value = defaultValue;
        return dict.TryGetValue(key, out value) ? value : defaultValue;
    }
}
