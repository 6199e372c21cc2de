// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a toggle's
// onChange, a tween's onFinished). It is either a C# callback added from code, or the serialized
// form a prefab holds: a target component and the name of a method on it without parameters,
// found by reflection whatever its access.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // Serialized form, filled by the prefab loader: {"target": component, "methodName": "Name"}.
    public MonoBehaviour target;
    public string methodName;

    [NonSerialized] private Callback mCallback;
    [NonSerialized] private MethodInfo mMethod;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>
    /// False when the target behind the callback has been destroyed, or nothing is set.
    /// </summary>
    public bool isValid
    {
        get
        {
            if (mCallback != null)
            {
                // A callback on a destroyed object is skipped, as Unity's null says.
                UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
                return ReferenceEquals(owner, null) || owner != null;
            }
            return target != null && !string.IsNullOrEmpty(methodName);
        }
    }

    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }

        if (mCallback != null)
        {
            mCallback();
            return true;
        }

        if (mMethod == null || mMethod.DeclaringType == null || !mMethod.DeclaringType.IsInstanceOfType(target))
        {
            mMethod = FindMethod(target.GetType(), methodName);
        }
        if (mMethod == null)
        {
            Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
            return false;
        }
        mMethod.Invoke(target, null);
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                return m;
            }
        }
        return null;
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
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                return list[i];
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Replaces whatever the list held with this one callback.
    /// </summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
