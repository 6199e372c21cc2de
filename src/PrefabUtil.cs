/*
 * Static helpers for scene objects: prefabs are loaded from Resources by path through Load and
 * cloned, empty objects are created with a given pose, and transforms are looked up by name or
 * path and created when absent. Instantiate and CreateEmpty set the pose before parenting, so the
 * given position and rotation end up as world values.
 */
using UnityEngine;

public sealed class PrefabUtil
{
    /* Instantiate */
    
    public static GameObject Instantiate(string _prefab, Transform _base = null)
    {
        return PrefabUtil.Instantiate(_prefab, _base, Vector3.zero, Vector3.zero);
    }

    public static GameObject Instantiate(string _prefab, Transform _base, Vector3 _pos, Vector3 _rot)
    {
        GameObject go = GameObject.Instantiate(PrefabUtil.Load<GameObject>(_prefab), _pos, Quaternion.Euler(_rot.x, _rot.y, _rot.z)) as GameObject;
        // Keeps only the last path segment, so "UI/Dialog/Popup" gives a clone named "Popup"
        // instead of Unity's "(Clone)"-suffixed name.
        go.name = (_prefab.IndexOf("/") == -1) ? _prefab : _prefab.Substring(_prefab.LastIndexOf("/") + 1);
        // Assigning parent keeps the world pose, so _pos and _rot stay world-space rather than
        // relative to _base.
        go.transform.parent = _base;

        return go;
    }
    
    /* Loader */

    public static T Load<T>(string _res) where T : Object
    {
        if (string.IsNullOrEmpty(_res))
        {
            Debug.LogError(string.Format("[UNIT5::PrefabUtil] {0}:: res={1}", "Load", _res));
            return default(T);
        }

        T prefab = Resources.Load<T>(_res);
        // Resources.Load gives null when no asset of type T exists at that path under a Resources
        // folder; this case and an empty path are both logged and return null.
        if (prefab == null)
        {
            Debug.LogError(string.Format("[UNIT5::PrefabUtil] {0}:: not loaded, res={1}", "Load", _res));
            return default(T);
        }

        return prefab;
    }

    /* GameObject */
    
    public static GameObject CreateEmpty(string _name, Transform _base, Vector3 _pos, Vector3 _rot)
    {
        GameObject go = new GameObject();

        if (!string.IsNullOrEmpty(_name))
        {
            go.name = _name;
        }

        go.transform.position = _pos;
        go.transform.rotation = Quaternion.Euler(_rot.x, _rot.y, _rot.z);
        go.transform.parent = _base;

        return go;
    }

    /* Transform */
    
    public static Transform GetOrCreateTransform(string _name)
    {
        GameObject go = GameObject.Find(_name);
        if (go == null)
        {
            if (_name.IndexOf("/") == -1)
            {
                go = new GameObject(_name);
            }
            else
            {
                // Only the last segment names the new object, so "Root/Sub" creates a root-level
                // object named "Sub", and "Root" is neither created nor used as its parent.
                string[] pathNames = _name.Split(new char[] { '/' });
                go = new GameObject(pathNames[pathNames.Length - 1]);
            }
        }

        return go.transform;
    }

    public static Transform GetOrCreateTransform(string _name, Transform _parent)
    {
        Transform tf = _parent.Find(_name);
        if (tf != null)
        {
            return tf;
        }

        // When Find returns null, the descendants are scanned for a direct child whose name
        // matches exactly.
        Transform[] children = _parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.parent == _parent && child.gameObject.name == _name)
            {
                return child;
            }
        }

        // The new object goes under _parent, so a later call with the same name finds it instead
        // of adding another.
        GameObject go = new GameObject(_name);
        Transform tfNew = go.transform;
        tfNew.parent = _parent;

        return tfNew;
    }

    public static Transform RenameTransform(string _name, string _newName)
    {
        GameObject go = GameObject.Find(_name);
        if (go == null)
        {
            return null;
        }

        Transform tf = go.transform;
        tf.name = _newName;

        return tf;
    }
}
