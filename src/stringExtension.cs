/*
 * Parses comma-separated text into Vector3, Quaternion, float arrays and int arrays, and trims
 * strings from either end or strips a prefix. The vector and quaternion parsers share two static
 * LRUCache fields, keyed by the input text. The single-digit codes 1, 2 and 3 stand for y
 * rotations of 90, 180 and 270 degrees, matching QuaternionExtension.ToStringCodeCompact, and an
 * empty string or "0" means zero.
 */
using UnityEngine;

public static class stringExtension
{
    /// <summary>
    /// Both fields are static, so their entries live for the whole run and are shared by every
    /// caller; each is constructed with 100.
    /// </summary>
    private static LRUCache<string, Vector3> vector3Lookup = new LRUCache<string, Vector3>(100);
    private static LRUCache<string, Quaternion> quaternionLookup = new LRUCache<string, Quaternion>(100);

    public static string Left(this string str, int length)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        // A negative length is treated as its absolute value, and a length that reaches the end
        // returns the whole string; "abcdef".Left(3) is "abc".
        length = Mathf.Abs(length);
        return str.Length <= length ? str : str.Substring(0, length);
    }

    public static string Right(this string str, int length)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        length = Mathf.Abs(length);
        // Takes the last length characters: "abcdef".Right(2) is "ef".
        return str.Length <= length ? str : str.Substring(str.Length - length, length);
    }

    public static string EnsureNotStartWith(this string str, string start)
    {
        // The prefix is removed once only: "aab".EnsureNotStartWith("a") returns "ab".
        if (str.StartsWith(start))
        {
            return str.Substring(start.Length);
        }
        return str;
    }

    public static Vector3 ToVector3(this string str)
    {
        if (string.IsNullOrEmpty(str) || str == "0")
        {
            return Vector3.zero;
        }

        // The cache is checked before the code digits, but only parsed triples are stored, so "1"
        // to "3" never enter the cache.
        if (vector3Lookup.Has(str))
        {
            return vector3Lookup[str];
        }

        // check for code rotations
        if (str == "1")
        {
            return new Vector3(0, 90, 0);
        }
        if (str == "2")
        {
            return new Vector3(0, 180, 0);
        }
        if (str == "3")
        {
            return new Vector3(0, 270, 0);
        }

        // Empty parts read as 0, so "1.5,,2" gives (1.5,0,2). At least three parts are required,
        // and float.Parse follows the current culture.
        var split = str.Split(',');

        var v = Vector3.zero;
        v.x = string.IsNullOrEmpty(split[0]) ? 0 : float.Parse(split[0]);
        v.y = string.IsNullOrEmpty(split[1]) ? 0 : float.Parse(split[1]);
        v.z = string.IsNullOrEmpty(split[2]) ? 0 : float.Parse(split[2]);

        vector3Lookup[str] = v;

        return v;
    }

    /// <summary>
    /// Missing or empty parts fall back to the default. Results are cached under the string and
    /// the default together, apart from the other overload's.
    /// </summary>
    public static Vector3 ToVector3(this string str, Vector3 defaultValue)
    {
        if (string.IsNullOrEmpty(str))
        {
            return defaultValue;
        }

        // For example, "1,2" with a default of (0,0,5) is keyed "1,2|0|0|5".
        string key = string.Format("{0}|{1}|{2}|{3}", str, defaultValue.x, defaultValue.y, defaultValue.z);
        if (vector3Lookup.Has(key))
        {
            return vector3Lookup[key];
        }

        var split = str.Split(',');

        var v = Vector3.zero;
        // "1,2" with a default of (0,0,5) gives (1,2,5). There is no code-digit check here, so "1"
        // reads as x = 1 with y and z taken from the default.
        v.x = (split.Length < 1 || string.IsNullOrEmpty(split[0])) ? defaultValue.x : float.Parse(split[0]);
        v.y = (split.Length < 2 || string.IsNullOrEmpty(split[1])) ? defaultValue.y : float.Parse(split[1]);
        v.z = (split.Length < 3 || string.IsNullOrEmpty(split[2])) ? defaultValue.z : float.Parse(split[2]);

        vector3Lookup[key] = v;

        return v;
    }

    public static Quaternion ToQuaternion(this string str)
    {
        if (string.IsNullOrEmpty(str) || str == "0")
        {
            return Quaternion.identity;
        }

        if (quaternionLookup.Has(str))
        {
            return quaternionLookup[str];
        }

        // check for code rotations
        if (str == "1")
        {
            return Quaternion.Euler(0, 90, 0);
        }
        if (str == "2")
        {
            return Quaternion.Euler(0, 180, 0);
        }
        if (str == "3")
        {
            return Quaternion.Euler(0, 270, 0);
        }

        var split = str.Split(',');

        var v = Vector3.zero;
        v.x = string.IsNullOrEmpty(split[0]) ? 0 : float.Parse(split[0]);
        v.y = string.IsNullOrEmpty(split[1]) ? 0 : float.Parse(split[1]);
        v.z = string.IsNullOrEmpty(split[2]) ? 0 : float.Parse(split[2]);

        // The parsed angles go through Vector3's ToQuaternion extension before caching, so the
        // cache holds the converted rotation.
        var quat = v.ToQuaternion();
        quaternionLookup[str] = quat;

        return quat;
    }

    public static float[] ToFloatArray(this string str)
    {
        // Every part must parse, so an empty part as in "1,,2" makes float.Parse throw, unlike in
        // ToVector3.
        var s = str.Split(',');
        var f = new float[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            f[i] = float.Parse(s[i]);
        }
        return f;
    }

    public static int[] ToIntArray(this string str)
    {
        var entries = str.Split(',');
        var ints = new int[entries.Length];
        // With a comma, each part is parsed as an int; without one, each character is parsed as a
        // digit. So "123" gives [1,2,3], while "1,23" gives [1,23].
        if (entries.Length > 1)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                ints[i] = int.Parse(entries[i].ToString());
            }
        }
        else
        {
            ints = new int[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                ints[i] = int.Parse(str[i].ToString());
            }
        }
        return ints;
    }
}
