// Stand-in for NGUI's EventDelegate: a C# callback added from code and kept in a list (a button's
// onClick, a toggle's onChange, a tween's onFinished).
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [NonSerialized] private Callback mCallback;

    EventDelegate(Callback call)
    {
        mCallback = call;
    }

    void Execute()
    {
        if (mCallback == null)
        {
            return;
        }
        // A callback on a destroyed object is skipped, as Unity's null says.
        UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
        if (ReferenceEquals(owner, null) || owner != null)
        {
            mCallback();
        }
    }

    bool Matches(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    /// <summary>
    /// Runs every entry in order. Entries added while running are reached as well.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>
    /// Adds the callback unless the list already holds it.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                return;
            }
        }
        list.Add(new EventDelegate(callback));
    }

    /// <summary>
    /// Replaces whatever the list held with this one callback.
    /// </summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        list.Add(new EventDelegate(callback));
    }
}
