// Stand-in for Audio Toolkit's SingletonMonoBehaviour<T>: Instance is the one live T. When the
// scene has none, it is made from the resource named after the type (Resources.Load), or as a bare
// object when there is no such resource, and kept across scene loads.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            if (instance == null)
            {
                var prefab = Resources.Load<GameObject>(typeof(T).Name);
                var go = prefab != null ? Instantiate(prefab) : new GameObject(typeof(T).Name);
                go.name = typeof(T).Name;
                instance = go.GetComponent<T>();
                if (instance == null)
                {
                    instance = go.AddComponent<T>();
                }
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}
