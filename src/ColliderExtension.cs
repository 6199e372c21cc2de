/*
 * Extension methods that change one axis, or all three, of a SphereCollider's or BoxCollider's
 * local center, either replacing it with a value or adding an offset. Each method reads the center
 * into a local copy, edits it and assigns it back. The BoxCollider set mirrors the SphereCollider
 * set method for method, so the overload is picked by the collider type at compile time.
 */
using UnityEngine;

public static class ColliderExtension
{
    public static void SetCenterX(this SphereCollider collider, float v)
    {
        // center is a property that returns a Vector3 struct, so collider.center.x = v will not
        // compile. The copy is edited and then written back in one assignment, and every method
        // below repeats this read-modify-write.
        var center = collider.center;
        center.x = v;
        collider.center = center;
    }
    public static void SetCenterY(this SphereCollider collider, float v)
    {
        var center = collider.center;
        center.y = v;
        collider.center = center;
    }
    public static void SetCenterZ(this SphereCollider collider, float v)
    {
        var center = collider.center;
        center.z = v;
        collider.center = center;
    }
    public static void AddCenterX(this SphereCollider collider, float v)
    {
        var center = collider.center;
        center.x += v;
        collider.center = center;
    }
    public static void AddCenterY(this SphereCollider collider, float v)
    {
        var center = collider.center;
        center.y += v;
        collider.center = center;
    }
    public static void AddCenterZ(this SphereCollider collider, float v)
    {
        var center = collider.center;
        center.z += v;
        collider.center = center;
    }
    public static void AddCenter(this SphereCollider collider, Vector3 v)
    {
        var center = collider.center;
        // Adding the components one by one gives the same result as center + v; for example a
        // center of (0,1,0) plus (0.5,0,0) becomes (0.5,1,0).
        center.x += v.x;
        center.y += v.y;
        center.z += v.z;
        collider.center = center;
    }

    /// <summary>
    /// These repeat the sphere versions exactly; only the receiver type differs.
    /// </summary>
    public static void SetCenterX(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.x = v;
        collider.center = center;
    }
    public static void SetCenterY(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.y = v;
        collider.center = center;
    }
    public static void SetCenterZ(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.z = v;
        collider.center = center;
    }
    public static void AddCenterX(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.x += v;
        collider.center = center;
    }
    public static void AddCenterY(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.y += v;
        collider.center = center;
    }
    public static void AddCenterZ(this BoxCollider collider, float v)
    {
        var center = collider.center;
        center.z += v;
        collider.center = center;
    }
    public static void AddCenter(this BoxCollider collider, Vector3 v)
    {
        var center = collider.center;
        center.x += v.x;
        center.y += v.y;
        center.z += v.z;
        collider.center = center;
    }
}
