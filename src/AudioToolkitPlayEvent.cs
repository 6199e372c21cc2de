/*
 * Plays the entry keyed by each event of type T it receives, registering OnEvent through
 * BindUntilDestroy on awake. Keys are parsed as enum names of T rather than read through
 * ReflectionUtil.
 */
using EventBusSystem;
using System.Collections.Generic;

public class AudioToolkitPlayEvent<T> : AudioToolkitPlayMultiBase<T>
{
    protected override void PrepareTable()
    {
        table = new Dictionary<T, AudioToolkitItemInfo>();
        foreach (var item in items)
        {
            var key = (T)System.Enum.Parse(typeof(T), item.key);
            table.Add(key, item.value);
        }
    }

    protected override void OnAwake()
    {
        this.BindUntilDestroy<T>(OnEvent);
    }

    protected virtual void OnEvent(T e)
    {
        Play(e);
    }
}
