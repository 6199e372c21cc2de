/*
 * Converts strings and ints to enum values, and tests, sets, clears or flips flag bits. The flag
 * methods convert both operands to int, combine them with bitwise operators and box the int back
 * to T. Because T is a struct passed by value, callers must use the returned value.
 */
using UnityEngine;
using System;

public static class EnumExtension
{
    public static T ConvertTo<T>(this string key) where T : struct, IComparable, IConvertible, IFormattable
    {
        // Enum.Parse is case-sensitive here and throws on a name that T does not define.
        return (T)Enum.Parse(typeof(T), key);
    }

    public static T ConvertTo<T>(this int key) where T : struct, IComparable, IConvertible, IFormattable
    {
        // Boxing the int and unboxing it as T succeeds when T is an enum whose underlying type is
        // int.
        return (T)(object)key;
    }

    public static bool HasFlag<T>(this T flags, T flag) where T : struct, IComparable, IConvertible, IFormattable
    {
        int _flags = Convert.ToInt32(flags);
        int _flag = Convert.ToInt32(flag);
        // This is true only when every bit of flag is set in flags. For example, flags 0b0110 with
        // flag 0b0100 gives 0b0100, which equals flag, so the result is true. A zero flag always
        // gives true.
        return (_flags & _flag) == _flag;
    }

    public static T SetFlag<T>(this T flags, T flag) where T : struct, IComparable, IConvertible, IFormattable
    {
        int _flags = Convert.ToInt32(flags);
        int _flag = Convert.ToInt32(flag);
        flags = (T)(object)(_flags | _flag);
        return flags;
    }

    public static T UnsetFlag<T>(this T flags, T flag) where T : struct, IComparable, IConvertible, IFormattable
    {
        int _flags = Convert.ToInt32(flags);
        int _flag = Convert.ToInt32(flag);
        // & ~flag clears those bits: 0b0110 without 0b0100 leaves 0b0010.
        flags = (T)(object)(_flags & ~_flag);
        return flags;
    }

    public static T ToggleFlag<T>(this T flags, T flag) where T : struct, IComparable, IConvertible, IFormattable
    {
        int _flags = Convert.ToInt32(flags);
        int _flag = Convert.ToInt32(flag);
        // XOR flips each bit of flag, so calling it twice with the same flag restores the original
        // value.
        flags = (T)(object)(_flags ^ _flag);
        return flags;
    }
}
