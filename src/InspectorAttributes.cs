/*
 * Attributes that only carry values for Unity inspector drawers, plus serializable min and max
 * ranges that yield random values.
 */
using System;
using UnityEngine;


public class ConstantFieldAttribute : PropertyAttribute { }

public class DisableAttribute : PropertyAttribute { }

public class EnumFlagAttribute : PropertyAttribute { }

[AttributeUsage(AttributeTargets.Method)]
public class ExposeMethodInEditorAttribute : Attribute
{
    public ExposeMethodInEditorAttribute()
    {
    }
}

/// <summary>
/// Each implicit conversion to float draws a new random value, so two reads of the same field
/// usually differ; the float Random.Range includes both min and max.
/// </summary>
[Serializable]
public class FloatRange
{
    public float min;
    public float max;

    private float Get()
    {
        return UnityEngine.Random.Range(this.min, this.max);
    }

    public static implicit operator float(FloatRange d)
    {
        return d.Get();
    }
};

public class FloatRangeAttribute : PropertyAttribute
{
    public float minLimit;
    public float maxLimit;

    public FloatRangeAttribute(float minLimit, float maxLimit)
    {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
    }
}

public class InspectorTypeEnforcerAttribute : PropertyAttribute
{
    public Type enforcedType;

    public InspectorTypeEnforcerAttribute(Type enforcedType)
    {
        this.enforcedType = enforcedType;
    }
}

/// <summary>
/// The int Random.Range excludes max, so min 1 and max 3 yield only 1 or 2, and equal min and max
/// yield min.
/// </summary>
[Serializable]
public class IntRange
{
    public int min;
    public int max;

    private int Get()
    {
        return UnityEngine.Random.Range(this.min, this.max);
    }

    public static implicit operator int(IntRange d)
    {
        return d.Get();
    }
};

public class IntRangeAttribute : PropertyAttribute
{
    public int minLimit;
    public int maxLimit;

    public IntRangeAttribute(int minLimit, int maxLimit)
    {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
    }
}

/// <summary>
/// Holds the choices as given, in any type.
/// </summary>
public class PopupAttribute : PropertyAttribute
{
    public object[] list;

    public PopupAttribute(params object[] list)
    {
        this.list = list;
    }
}

public class PrefabFieldAttribute : PropertyAttribute { }

/// <summary>
/// name can only be set by the constructor, while isDirty can be set from outside.
/// </summary>
public class SetPropertyAttribute : PropertyAttribute
{
    public string name
    {
        get; private set;
    }

    public bool isDirty
    {
        get; set;
    }

    public SetPropertyAttribute(string name)
    {
        this.name = name;
    }
}
