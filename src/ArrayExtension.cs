/*
 * Extension helpers for arrays and sequences. They cover appends and concatenation that return new
 * arrays, membership and index searches, random picks and in-place shuffles through
 * UnityEngine.Random, separator joins for string, int and float arrays, and in-place fills. The
 * methods are independent of each other; Has and Shuffle go through IsNullOrEmpty so they accept a
 * null array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ArrayExtension
{
    /// <summary>
    /// Returns a new array one slot longer and leaves the input unchanged, e.g. a length-2 array
    /// gives a length-3 array with item at index 2.
    /// </summary>
    public static T[] Add<T>(this T[] list, T item)
    {
        T[] newList = new T[list.Length + 1];
        list.CopyTo(newList, 0);
        newList[newList.Length - 1] = item;
        return newList;
    }

    public static bool SimilarTo<T>(this IEnumerable<T> list1, IEnumerable<T> list2)
    {
        // Compares as sets through Except, so order and duplicates are ignored: {1,1,2} and {2,1}
        // count as similar.
        return list1.Except(list2).Count() + list2.Except(list1).Count() == 0;
    }

    public static bool Contains(this IEnumerable list, object item)
    {
        // Uses object.Equals, so a null item matches a null element.
        foreach (object o in list)
            if (object.Equals(o, item))
                return true;
        return false;
    }

    public static int IndexOf<T>(this T[] list, T item, int startIndex = 0, int count = -1)
    {
        // Any negative count selects the overload without a count.
        if (count > -1)
            return Array.IndexOf(list, item, startIndex, count);
        return Array.IndexOf(list, item, startIndex);
    }

    public static int LastIndexOf<T>(this T[] list, T item, int startIndex = 0, int count = -1)
    {
        if (count > -1)
            return Array.LastIndexOf(list, item, startIndex, count);
        return Array.LastIndexOf(list, item, startIndex);
    }

    public static bool IsNullOrEmpty<T>(this T[] list)
    {
        return (list == null || list.Length == 0);
    }

    public static bool Has<T>(this T[] list, T item)
    {
        return (list.IsNullOrEmpty() ? false : Array.IndexOf<T>(list, item) > -1);
    }

    public static T Choice<T>(this T[] list)
    {
        // Random.Range with ints excludes the upper bound, so every index 0..Length-1 can be
        // picked; the array must not be empty.
        return list[UnityEngine.Random.Range(0, list.Length)];
    }

    public static void Shuffle<T>(this T[] list)
    {
        if (list.IsNullOrEmpty()) return;
        int length = list.Length;
        if (length < 2) return;
        int index;
        T temp;
        // Swaps position l with a random position from l to the end; for length 3, l=0 draws from
        // 0..2 and l=1 from 1..2, and the last slot keeps what remains.
        for (int i = length - 1, l = 0; l < i; ++l)
        {
            index = UnityEngine.Random.Range(l, length);
            temp = list[l];
            list[l] = list[index];
            list[index] = temp;
        }
    }

    public static string Join(this string[] list, string separator)
    {
        if (list.IsNullOrEmpty()) return string.Empty;
        string str = string.Empty;
        foreach (string s in list)
            str += separator + s;
        return str.Substring(separator.Length);
    }

    public static string Join(this int[] list, string separator)
    {
        if (list.IsNullOrEmpty()) return string.Empty;
        string str = string.Empty;
        foreach (int i in list)
            str += separator + i.ToString();
        return str.Substring(separator.Length);
    }

    public static string Join(this float[] list, string separator)
    {
        if (list.IsNullOrEmpty()) return string.Empty;
        string str = string.Empty;
        foreach (float f in list)
            str += separator + f.ToString();
        return str.Substring(separator.Length);
    }

    public static GameObject[] Concat(this GameObject[] list, GameObject[] append)
    {
        GameObject[] newList = new GameObject[list.Length + append.Length];
        Array.Copy(list, newList, list.Length);
        // The appended items start at offset list.Length, right after the copied originals.
        Array.Copy(append, 0, newList, list.Length, append.Length);
        return newList;
    }

    public static void Fill(this int[] list, int item)
    {
        for (int i = 0; i < list.Length; ++i)
            list[i] = item;
    }

    public static void Fill(this float[] list, float item)
    {
        for (int i = 0; i < list.Length; ++i)
            list[i] = item;
    }

    public static void Fill(this string[] list, string item)
    {
        for (int i = 0; i < list.Length; ++i)
            list[i] = item;
    }
}
