/*
 * Transform helpers: component lookup on its GameObject, animation state names, hierarchy-wide
 * layer setting, a guarded look rotation, a collider-aware center point, and per-axis setters and
 * adders for rotation, world and local position, and local scale. Each axis method reads the
 * struct property into a local, edits one or all components and assigns it back, because the
 * properties return copies.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TransformExtension
{
    public static bool Has<T>(this Transform tf) where T : Component
    {
        return tf.gameObject.GetComponent<T>() != null;
    }

    public static T Get<T>(this Transform tf) where T : Component
    {
        return tf.gameObject.GetComponent<T>();
    }

    public static T[] GetAll<T>(this Transform tf) where T : Component
    {
        return tf.gameObject.GetComponents<T>();
    }

    /// <summary>
    /// This one extends GameObject, not Transform, and behaves like the other GetOrAddComponent
    /// helpers.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        var component = go.GetComponent<T>();

        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        return component;
    }


    public static List<string> GetAnimationNames(this Transform tf)
    {
        var animation = tf.GetComponent<Animation>();
        var list = new List<string>();

        if (animation == null)
        {
            return list;
        }

        // Enumerating an Animation yields its AnimationState entries, whose names are collected in
        // enumeration order. A transform with no Animation gets an empty list rather than null.
        foreach (var item in animation)
        {
            list.Add((item as AnimationState).name);
        }
        return list;
    }

    public static void SetLayer(this Transform tf, int layer)
    {
        // The recursion sets this object first and then each direct child. Transform enumeration
        // includes inactive children, so the whole subtree is changed, unlike the GameObject
        // version, which skips inactive ones.
        tf.gameObject.layer = layer;
        foreach (Transform child in tf)
        {
            SetLayer(child, layer);
        }
    }

    public static Quaternion LookRotation(this Transform tf, Vector3 targetPos)
    {
        // Targets closer than about 0.316 units (squared distance 0.1) return identity, which
        // keeps a near-zero direction out of LookRotation. Otherwise the result faces the target,
        // using the transform's own up as the up hint.
        if ((targetPos - tf.position).sqrMagnitude > 0.1f)
        {
            return Quaternion.LookRotation(targetPos - tf.position, tf.up);
        }
        else
        {
            return Quaternion.identity;
        }
    }

    public static Vector3 GetCenterPosition(this Transform tf)
    {
        var sphere = tf.GetComponent<SphereCollider>();
        if (sphere != null)
        {
            // The collider's local center is added to the world position without applying rotation
            // or scale. A SphereCollider is used first when both kinds are present, and with
            // neither the plain position is returned.
            return tf.position + sphere.center;
        }
        var box = tf.GetComponent<BoxCollider>();
        if (box != null)
        {
            return tf.position + box.center;
        }
        return tf.position;
    }

    // -- rotation with preserving eulers

    public static void SetRotationX(this Transform tf, float v)
    {
        // The rotation is rebuilt from world Euler angles read back from the quaternion, with one
        // axis replaced. The other axes come back in Unity's 0 to 360 form, so an x set to -30
        // earlier reads as 330.
        tf.rotation = Quaternion.Euler(v, tf.rotation.eulerAngles.y, tf.rotation.eulerAngles.z);
    }
    public static void SetRotationY(this Transform tf, float v)
    {
        tf.rotation = Quaternion.Euler(tf.rotation.eulerAngles.x, v, tf.rotation.eulerAngles.z);
    }
    public static void SetRotationZ(this Transform tf, float v)
    {
        tf.rotation = Quaternion.Euler(tf.rotation.eulerAngles.x, tf.rotation.eulerAngles.y, v);
    }

    // world position

    public static void SetPositionX(this Transform tf, float v)
    {
        // World position is used here, so a parented object's local position changes as well.
        var position = tf.position;
        position.x = v;
        tf.position = position;
    }
    public static void SetPositionY(this Transform tf, float v)
    {
        var position = tf.position;
        position.y = v;
        tf.position = position;
    }
    public static void SetPositionZ(this Transform tf, float v)
    {
        var position = tf.position;
        position.z = v;
        tf.position = position;
    }
    public static void AddPositionX(this Transform tf, float v)
    {
        var position = tf.position;
        position.x += v;
        tf.position = position;
    }
    public static void AddPositionY(this Transform tf, float v)
    {
        var position = tf.position;
        position.y += v;
        tf.position = position;
    }
    public static void AddPositionZ(this Transform tf, float v)
    {
        var position = tf.position;
        position.z += v;
        tf.position = position;
    }
    public static void AddPosition(this Transform tf, Vector3 v)
    {
        // Adding the components one by one gives the same result as position + v: (1,2,3) plus
        // (0,-2,1) gives (1,0,4).
        var position = tf.position;
        position.x += v.x;
        position.y += v.y;
        position.z += v.z;
        tf.position = position;
    }

    // local position

    public static void SetLocalPositionX(this Transform tf, float v)
    {
        // Local position is relative to the parent, so these match the world versions only for a
        // root object.
        var localPosition = tf.localPosition;
        localPosition.x = v;
        tf.localPosition = localPosition;
    }
    public static void SetLocalPositionY(this Transform tf, float v)
    {
        var localPosition = tf.localPosition;
        localPosition.y = v;
        tf.localPosition = localPosition;
    }
    public static void SetLocalPositionZ(this Transform tf, float v)
    {
        var localPosition = tf.localPosition;
        localPosition.z = v;
        tf.localPosition = localPosition;
    }
    public static void AddLocalPositionX(this Transform tf, float v)
    {
        var localPosition = tf.localPosition;
        localPosition.x += v;
        tf.localPosition = localPosition;
    }
    public static void AddLocalPositionY(this Transform tf, float v)
    {
        var localPosition = tf.localPosition;
        localPosition.y += v;
        tf.localPosition = localPosition;
    }
    public static void AddLocalPositionZ(this Transform tf, float v)
    {
        var localPosition = tf.localPosition;
        localPosition.z += v;
        tf.localPosition = localPosition;
    }
    public static void AddLocalPosition(this Transform tf, Vector3 v)
    {
        var localPosition = tf.localPosition;
        localPosition.x += v.x;
        localPosition.y += v.y;
        localPosition.z += v.z;
        tf.localPosition = localPosition;
    }

    // local scale

    public static void SetLocalScaleX(this Transform tf, float v)
    {
        // Local scale multiplies with the parent's scale.
        var localScale = tf.localScale;
        localScale.x = v;
        tf.localScale = localScale;
    }
    public static void SetLocalScaleY(this Transform tf, float v)
    {
        var localScale = tf.localScale;
        localScale.y = v;
        tf.localScale = localScale;
    }
    public static void SetLocalScaleZ(this Transform tf, float v)
    {
        var localScale = tf.localScale;
        localScale.z = v;
        tf.localScale = localScale;
    }
    public static void AddLocalScaleX(this Transform tf, float v)
    {
        var localScale = tf.localScale;
        localScale.x += v;
        tf.localScale = localScale;
    }
    public static void AddLocalScaleY(this Transform tf, float v)
    {
        var localScale = tf.localScale;
        localScale.y += v;
        tf.localScale = localScale;
    }
    public static void AddLocalScaleZ(this Transform tf, float v)
    {
        var localScale = tf.localScale;
        localScale.z += v;
        tf.localScale = localScale;
    }
    public static void AddLocalScale(this Transform tf, Vector3 v)
    {
        // The offset is added, not multiplied: (1,1,1) plus (0.5,0,0) gives (1.5,1,1).
        var localScale = tf.localScale;
        localScale.x += v.x;
        localScale.y += v.y;
        localScale.z += v.z;
        tf.localScale = localScale;
    }
}
