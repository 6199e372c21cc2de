// Stand-in for Unity's Transform: the parent/child tree and the local pose (position, rotation,
// scale) of a GameObject; world values are worked out through the parents with real maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Far fewer members than Unity's Transform: there is no eulerAngles, forward, right,
    /// Translate, LookAt or sibling-index method, so calls to them do not compile against this
    /// stub.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        /* Hierarchy */

        // Setting the parent keeps the world pose, as SetParent(p, true).
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.isDestroyed)
            {
                p = null;
            }
            if (p == parentTransform)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform a child of itself or of its children.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            DetachFromParent();
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                // A kept root moved under another object is kept only through its new root.
                gameObject.keptOnLoad = false;
            }

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }

            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive)
            {
                gameObject.PropagateActive(nowActive);
            }
        }

        internal void DetachFromParent()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException here, where Unity throws
        /// UnityException with the same message, so a catch written for Unity's exception type will
        /// not catch it.
        /// </summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return children[index];
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        // A path of child names below this transform ("A/B"); inactive children are found too.
        public Transform Find(string path)
        {
            if (path == null)
            {
                return null;
            }
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        // The old name of Find.
        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        /* Local pose */

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        /* World pose */

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Ignores the skew a rotated parent with uneven scale would give.
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentTransform == null ? w : parentTransform.TransformPoint(w);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            l = Quaternion.Inverse(localRot) * (l - localPos);
            return new Vector3(Div(l.x, localScl.x), Div(l.y, localScl.y), Div(l.z, localScl.z));
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /* Moves */

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        // Only Space.Self is named by the game.
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // relativeTo is ignored and the turn is always about the local axes, which matches
            // Unity only for Space.Self; Unity turns about the world axes for Space.World.
            Rotate(eulers);
        }

    }

    /// <summary>
    /// Unity's Space also has World = 0; only Self is declared here.
    /// </summary>
    public enum Space
    {
        Self = 1
    }
}
