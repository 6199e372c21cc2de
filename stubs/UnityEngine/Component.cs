// Stand-in for Unity's Component (a part attached to one GameObject) and Behaviour (a component
// that can be enabled and disabled). Component forwards the GameObject's lookups.
// Engine components written in other stand-in files hook into the life cycle through the internal
// virtuals below.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? objectName : owner.name; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        // Called once when the component is attached (before any Awake), on live objects and
        // templates alike.
        internal virtual void InternalAdded()
        {
        }

        // The component is now on an object active in the scene (added to one, or its object
        // became active). MonoBehaviour sends Awake/OnEnable here.
        internal virtual void InternalActivate()
        {
        }

        // Its object left the active hierarchy (or the component is being destroyed).
        internal virtual void InternalDeactivate()
        {
        }

        // Just before the component goes away.
        internal virtual void InternalDestroy()
        {
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            // A whole object being destroyed has already left the active hierarchy.
            if (owner != null && owner.isLive && owner.activeInHierarchy && !owner.destroying)
            {
                InternalDeactivate();
            }
            InternalDestroy();
            isDestroyed = true;
            if (owner != null)
            {
                owner.RemoveComponent(this);
            }
        }

        /* Lookups on the GameObject */

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                InternalEnabledChanged();
            }
        }

        // `enabled` changed; MonoBehaviour sends OnEnable/OnDisable here.
        internal virtual void InternalEnabledChanged()
        {
        }
    }
}
