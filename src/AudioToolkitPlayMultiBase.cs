/*
 * Keeps a list of serialized key and entry pairs. Awake calls PrepareTable and then OnAwake, so
 * subclasses build their lookups before using them. The generic form turns each key string into a
 * T through ReflectionUtil.GetValue, then plays, stops or replaces entries by that key.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioToolkitPlayMultiBase : MonoBehaviour
{
    [SerializeField]
    protected List<AudioToolkitItemEntry> items = new List<AudioToolkitItemEntry>();

    private void Awake()
    {
        PrepareTable();
        OnAwake();
    }

    protected virtual void PrepareTable()
    {
    }

    protected virtual void OnAwake()
    {
    }
}

public class AudioToolkitPlayMultiBase<T> : AudioToolkitPlayMultiBase
{
    protected Dictionary<T, AudioToolkitItemInfo> table = new Dictionary<T, AudioToolkitItemInfo>();

    protected override void PrepareTable()
    {
        table = new Dictionary<T, AudioToolkitItemInfo>();
        foreach (var item in items)
        {
            // Add throws if two keys resolve to the same T.
            table.Add(ReflectionUtil.GetValue<T>(item.key), item.value);
        }
    }

    public virtual AudioToolkitItemInfo GetInfo(T key)
    {
        return table.Has(key) ? table[key] : null;
    }

    /// <summary>
    /// This only replaces existing keys; an unknown key is not added.
    /// </summary>
    public virtual void UpdateInfo(T key, AudioToolkitItemInfo info)
    {
        if (table.Has(key))
        {
            table[key] = info;
        }
    }

    public virtual void Play(T key)
    {
        if (table.Has(key))
        {
            AudioToolkitUtil.Play(table[key]);
        }
    }

    public virtual void Stop(T key, float fadeOut = 0.0f)
    {
        if (table.Has(key))
        {
            AudioToolkitUtil.Stop(table[key], fadeOut);
        }
    }
}
