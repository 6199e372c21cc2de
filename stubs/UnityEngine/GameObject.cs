// Stand-in for Unity's GameObject: a named node holding components (its Transform first), with
// its own active flag, layer and tag. Objects made with `new` or Instantiate are live in the
// scene; the templates that Resources loads are not (they never Awake, Update or get found).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform transformComponent;
        internal bool isTemplate;
        internal bool keptOnLoad;
        bool active = true;
        int layerIndex;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // A template (prefab loaded from Resources) is never part of the scene.
        internal GameObject(string name, bool template)
        {
            objectName = name;
            isTemplate = template;
            transformComponent = new Transform();
            Attach(transformComponent);
            if (!template)
            {
                live.Add(this);
            }
        }

        // A finished copy or template joins the scene, with its children.
        internal void MakeLive()
        {
            if (isTemplate && !isDestroyed)
            {
                isTemplate = false;
                live.Add(this);
            }
            foreach (Transform child in transformComponent.children)
            {
                child.gameObject.MakeLive();
            }
        }

        // Sets the flag without messages (templates and copies being built).
        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        // Snapshot of the live objects, in creation order.
        internal static List<GameObject> LiveObjects()
        {
            return new List<GameObject>(live);
        }

        internal bool isLive
        {
            get { return !isTemplate && !isDestroyed; }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transformComponent.parentTransform;
                return active && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public int layer
        {
            get { return layerIndex; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                layerIndex = value;
            }
        }

        public string tag
        {
            get { return tagName; }
            // Any name is stored as the tag here, with null or empty turned into Untagged, unlike
            // Unity, which throws when the tag is not defined in the project's tag list.
            set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                PropagateActive(value);
            }
        }

        // The object's place in the active hierarchy changed: components and active children
        // get their OnEnable/Awake (or OnDisable).
        internal void PropagateActive(bool nowActive)
        {
            if (!isLive)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c.isDestroyed)
                {
                    continue;
                }
                if (nowActive)
                {
                    if (!activeInHierarchy)
                    {
                        return;
                    }
                    c.InternalActivate();
                }
                else
                {
                    c.InternalDeactivate();
                }
            }
            foreach (Transform child in transformComponent.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.PropagateActive(nowActive);
                }
            }
        }

        /* Components */

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return null;
            }
            // [RequireComponent] types come first, unless already there.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = req.m_Type0;
                if (t != null && t != componentType && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            c.InternalAdded();
            if (isLive && activeInHierarchy)
            {
                c.InternalActivate();
            }
            return c;
        }

        // For the loader and Instantiate: a component of exactly that type that an earlier
        // [RequireComponent] added and no entry has taken yet, or a new one.
        internal Component AddOrTakeComponent(Type componentType, HashSet<Component> taken)
        {
            foreach (Component c in components)
            {
                if (c.GetType() == componentType && !taken.Contains(c) && c != transformComponent)
                {
                    taken.Add(c);
                    return c;
                }
            }
            Component added = AddComponent(componentType);
            if (added != null)
            {
                taken.Add(added);
            }
            return added;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // T may be an interface, as in Unity.
        public T GetComponent<T>()
        {
            return As<T>(GetComponent(typeof(T)));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            CollectComponents(type, result);
            return result.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        void CollectComponents(Type type, List<Component> result)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
        }

        // Depth first over this object and its children; inactive objects are skipped unless
        // includeInactive.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(type, result);
            foreach (Transform child in transformComponent.children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    t.gameObject.CollectComponents(type, result);
                }
            }
            return result.ToArray();
        }

        public Component GetComponentInParent(Type type)
        {
            Component[] all = GetComponentsInParent(type, false);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInParent<T>()
        {
            return As<T>(GetComponentInParent(typeof(T)));
        }

        // A found component as T, or T's default when there is none.
        static T As<T>(object c)
        {
            return c == null ? default(T) : (T)c;
        }

        /* Messages */

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method of that name on every MonoBehaviour of this object, whatever its access.
        // Inactive objects get no messages.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.isDestroyed)
                    {
                        MessageCache.Send(mb, methodName, value);
                    }
                }
            }
        }

        /* Find */

        // Active objects only. A name with "/" is a path from a root object ("/Root/Child").
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in live)
                {
                    if (go.transformComponent.parentTransform != null || go.objectName != rootName || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (rest == null)
                    {
                        return go;
                    }
                    Transform t = go.transformComponent.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in live)
            {
                if (go.objectName == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, whereas Unity throws
        /// when the tag is not defined at all.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in live)
            {
                if (go.tagName == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        /* Destroy */

        internal bool destroying;

        internal override void DestroyNow()
        {
            if (isDestroyed || destroying)
            {
                return;
            }
            Transform p = transformComponent.parentTransform;
            bool parentGoing = p != null && p.gameObject.destroying;
            destroying = true;
            if (isLive && activeInHierarchy && !parentGoing)
            {
                PropagateActive(false);
            }
            foreach (Transform child in transformComponent.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (c != transformComponent)
                {
                    c.DestroyNow();
                }
            }
            transformComponent.DetachFromParent();
            transformComponent.isDestroyed = true;
            live.Remove(this);
            isDestroyed = true;
        }
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }
}
