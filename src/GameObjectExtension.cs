/*
 * The same component lookup helpers as for Component, called on a GameObject directly, plus a
 * layer setter for a whole hierarchy.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static bool Has<T>(this GameObject go) where T : Component
    {
        return go.GetComponent<T>() != null;
    }

    public static T Get<T>(this GameObject go) where T : Component
    {
        return go.GetComponent<T>();
    }

    public static T[] GetAll<T>(this GameObject go) where T : Component
    {
        return go.GetComponents<T>();
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        var component =  go.GetComponent<T>();

        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        return component;
    }



    public static void SetLayer(this GameObject go, int layer)
    {
        // GetComponentsInChildren includes the object's own Transform, so the root is relabelled
        // too. With no includeInactive argument, inactive children are skipped.
        var tfs = go.transform.GetComponentsInChildren<Transform>();
        foreach (var tf in tfs)
        {
            tf.gameObject.layer = layer;
        }
    }
}
