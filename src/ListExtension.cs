/*
 * Helpers over IList<T>: emptiness and membership tests, a random pick and an in-place shuffle
 * using UnityEngine.Random, an index swap, wrap-around indexing, conversions of each element's
 * ToString to float, int or string arrays, and an indexed ForEach. Null lists count as empty for
 * the tests, and Shuffle and Swap return without changes on them.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ListExtension
{
    #region bool check
    public static bool IsNullOrEmpty<T>(this IList<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static bool Has<T>(this IList<T> list, T item)
    {
        // IndexOf uses the list's own equality; a null or empty list gives false rather than
        // throwing.
        return IsNullOrEmpty<T>(list) ? false : list.IndexOf(item) > -1;
    }
    #endregion
    #region data manipulation
    public static T Choice<T>(this IList<T> list)
    {
        // The int overload of Random.Range excludes its max, so the index runs from 0 to Count-1.
        return list[Random.Range(0, list.Count)];
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        if (IsNullOrEmpty<T>(list))
        {
            return;
        }

        int n = list.Count;
        if (n < 2)
        {
            return;
        }

        // This is Fisher–Yates: each position i takes an element picked from i through n-1.
        // Stopping before the last slot is enough, since only that slot's own element is left
        // there.
        for (int i = 0, end = n - 1; i < end; i++)
        {
            int swapIndex = Random.Range(i, n);    // between i and end
            var tmp = list[i];
            list[i] = list[swapIndex];
            list[swapIndex] = tmp;
        }
    }

    public static void Swap<T>(this IList<T> list, int srcIndex, int dstIndex)
    {
        if (IsNullOrEmpty<T>(list))
        {
            return;
        }

        // An out-of-range dstIndex turns the swap into a no-op.
        if (dstIndex < 0 || dstIndex >= list.Count)
        {
            return;
        }

        var tmp = list[dstIndex];
        list[dstIndex] = list[srcIndex];
        list[srcIndex] = tmp;
    }

    public static T Get<T>(this IList<T> list, int index)
    {
        if (index < 0)
        {
            // A negative index counts back from the end: with Count 5, index -1 gives (-1+5)%5 =
            // 4.
            return list[(index + list.Count) % list.Count];
        }

        // Indices past the end wrap around: with Count 5, index 7 gives 2.
        return list[index % list.Count];
    }
    #endregion
    #region convert
    public static float[] ToFloatArray<T>(this IList<T> list)
    {
        var array = new float[list.Count];

        for (int i = 0; i < list.Count; i++)
        {
            // Each element goes through ToString and then float.Parse, which follows the current
            // culture and throws on text that is not a number.
            array[i] = float.Parse(list[i].ToString());
        }

        return array;
    }

    public static int[] ToIntArray<T>(this IList<T> list)
    {
        var array = new int[list.Count];

        for (int i = 0; i < list.Count; i++)
        {
            array[i] = int.Parse(list[i].ToString());
        }

        return array;
    }

    public static string[] ToStringArray<T>(this IList<T> list)
    {
        var array = new string[list.Count];

        for (int i = 0; i < list.Count; i++)
        {
            array[i] = list[i].ToString();
        }

        return array;
    }
    #endregion
    #region functional

    /// <summary>
    /// On a List&lt;T&gt;, the instance List&lt;T&gt;.ForEach is chosen instead, since instance
    /// methods win over extensions. Count is reread on each pass.
    /// </summary>
    public static void ForEach<T>(this IList<T> list, System.Action<T> action)
    {
        for (int i = 0; i < list.Count; i++)
        {
            action(list[i]);
        }
    }

    #endregion
}
