// Stand-in for NGUI's NGUITools: helpers to add, show, hide, destroy and relayer interface objects
// and to find the camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Instantiates the prefab under parent, with the parent's layer and an identity local
    /// transform (position zero, no rotation, scale one). The copy keeps Instantiate's name.
    /// </summary>
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// SetActive that accepts a missing object.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// Destroys at the end of the frame; a game object is taken out of its parent at once, so
    /// it no longer counts among the parent's children.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null, false);
        }
        Object.Destroy(obj);
    }

    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// The enabled camera whose culling mask draws the layer, or null. A camera with a UICamera
    /// wins over others.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera found = null;
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        for (int i = 0; i < cameras.Length; ++i)
        {
            Camera cam = cameras[i];
            if (cam == null || !cam.enabled || (cam.cullingMask & mask) == 0)
            {
                continue;
            }
            if (cam.GetComponent<UICamera>() != null)
            {
                return cam;
            }
            if (found == null)
            {
                found = cam;
            }
        }
        return found;
    }
}
