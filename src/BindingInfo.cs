/*
 * Keeps a serialized list of name and field-type pairs in a singleton asset, looked up by a
 * BindingDataType value.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class BindingInfo
{
    public string name;
    public BindingFieldType type;
}

public class BindingInfos : SingletonSO<BindingInfos>
{
    [SerializeField] private List<BindingInfo> properties = new List<BindingInfo>();

    public BindingInfo this[BindingDataType type]
    {
        get
        {
            // The enum's integer value is the list index, so entries must be ordered to match the
            // enum; values past the list's end throw.
            return properties[(int)type];
        }
    }
}
