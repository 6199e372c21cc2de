/*
 * Converts loosely typed values to a requested type with Convert.ChangeType, falling back to a
 * default or the raw value instead of throwing during conversion.
 */
using System;
using UnityEngine;

public sealed class ReflectionUtil
{
    /* Convert */

    public static T GetValue<T>(object rawValue)
    {
        try
        {
            return (T)ReflectionUtil.ConvertValue(typeof(T), rawValue);
        }
        catch (InvalidCastException)
        {
            throw new InvalidCastException(string.Format("Can't cast value '{0}' to type '{1}'", rawValue, typeof(T)));
        }
    }

    public static object ConvertValue(System.Type type, object rawValue)
    {
        if (rawValue == null)
        {
            // Null becomes the type's default, e.g. 0 for int, and null for reference types.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        object convertedValue;
        // A failed conversion returns rawValue unchanged, so GetValue<int>("abc") gets "abc" back
        // and its cast raises the InvalidCastException that is rewrapped with a message.
        return ReflectionUtil.TryConvertValue(rawValue, type, out convertedValue) ? convertedValue : rawValue;
    }

    public static bool TryConvertValue(object rawValue, System.Type type, out object convertedValue)
    {
        try
        {
            convertedValue = Convert.ChangeType(rawValue, type);
            return true;
        }
        catch (Exception)
        {
            convertedValue = null;
            return false;
        }
    }
}
