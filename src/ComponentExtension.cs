/*
 * Shortcuts for component lookup from any Component, acting on the GameObject it is attached to.
 */
using UnityEngine;

public static class ComponentExtension
{
    public static bool Has<T>(this Component c) where T : Component
    {
        return c.GetComponent<T>() != null;
    }

    public static T Get<T>(this Component c) where T : Component
    {
        return c.GetComponent<T>();
    }

    public static T[] GetAll<T>(this Component c) where T : Component
    {
        return c.GetComponents<T>();
    }

    public static T GetOrAddComponent<T>(this Component c) where T : Component
    {
        var component = c.GetComponent<T>();

        // Unity's overloaded == makes a missing component read as null; only then is a new one
        // added to c's GameObject, so repeated calls return the same instance.
        if (component == null)
        {
            component = c.gameObject.AddComponent<T>();
        }

        return component;
    }
}
