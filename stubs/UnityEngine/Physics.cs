// Stand-in for Unity's physics, plain: Collider, BoxCollider, SphereCollider, CharacterController,
// ControllerColliderHit, RaycastHit and Physics.Raycast. Every collider is an axis-aligned box in
// world space (a sphere is tested as a sphere where it is cheap), which is enough for a track of
// unit blocks turned by quarter turns. A CharacterController moves axis by axis and stops on solid
// colliders; once a frame (PlayerLoop.afterUpdate) the colliders of each controller's object are
// checked against the triggers, and OnTriggerEnter/OnTriggerExit are sent to both objects.
// On a prefab (fields by their property names):
//   { "type": "BoxCollider", "center": [0, 0.5, 0], "size": [1, 1, 1], "isTrigger": true, "enabled": true }
//   { "type": "SphereCollider", "center": [0, 0, 0], "isTrigger": true }
//   { "type": "CharacterController", "center": [0, 0.5, 0], "radius": 0.25, "height": 1 }
// GetComponent<Collider>() gives the first collider in component order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        // Unity's collider has its own enabled flag (it is not a Behaviour). A disabled collider
        // neither blocks nor triggers, and its pairs are dropped without OnTriggerExit.
        public bool enabled
        {
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        internal override void InternalAdded()
        {
            Physics.Hook();
        }

        // A collider came into the scene: the list of colliders is read again.
        internal override void InternalActivate()
        {
            Physics.generation++;
        }

        // Enabled, on an active object in the scene, not destroyed.
        internal bool isLiveCollider
        {
            get { return !isDestroyed && m_Enabled && owner != null && owner.isLive && owner.activeInHierarchy; }
        }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // The world box of a local box (centre, size) under this collider's transform; a turned
        // box gives the box around it, which is exact for quarter turns.
        internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rot = t.rotation;
            Vector3 center = t.position + rot * Vector3.Scale(scale, localCenter);
            Vector3 half = Vector3.Scale(scale, localSize) * 0.5f;
            Vector3 ext = Abs(rot * new Vector3(half.x, 0f, 0f))
                        + Abs(rot * new Vector3(0f, half.y, 0f))
                        + Abs(rot * new Vector3(0f, 0f, half.z));
            return new Bounds(center, ext * 2f);
        }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        // Distance along the ray to where it enters this collider; a ray that starts inside misses,
        // as in Unity.
        internal virtual bool RayHit(Ray ray, out float distance)
        {
            return Physics.RayBox(ray, WorldBounds(), out distance);
        }

        internal virtual bool Overlaps(Collider other)
        {
            SphereCollider sphere = other as SphereCollider;
            if (sphere != null)
            {
                return sphere.Overlaps(this);
            }
            return Physics.BoxesOverlap(WorldBounds(), other.WorldBounds(), 0f);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds WorldBounds()
        {
            return WorldBox(m_Center, m_Size);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        internal Vector3 worldCenter
        {
            get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, m_Center); }
        }

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override Bounds WorldBounds()
        {
            float r = worldRadius;
            return new Bounds(worldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override bool RayHit(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 c = worldCenter;
            float r = worldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - cc;
            if (cc <= 0f || disc < 0f)
            {
                return false;
            }
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f)
            {
                return false;
            }
            distance = t;
            return true;
        }

        internal override bool Overlaps(Collider other)
        {
            Vector3 c = worldCenter;
            float r = worldRadius;
            SphereCollider sphere = other as SphereCollider;
            if (sphere != null)
            {
                float rr = r + sphere.worldRadius;
                return (sphere.worldCenter - c).sqrMagnitude < rr * rr;
            }
            Bounds b = other.WorldBounds();
            return b.SqrDistance(c) < r * r;
        }
    }

    // Details of a collision during CharacterController.Move.
    public class ControllerColliderHit
    {
        internal Collider hitCollider;

        public GameObject gameObject { get { return hitCollider.gameObject; } }
    }

    // An upright box of radius by height around its centre. Move stops on solid colliders and
    // sends OnControllerColliderHit to this object's scripts for a side hit.
    public class CharacterController : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;

        [NonSerialized] bool grounded;

        public Vector3 center
        {
            set { m_Center = value; }
        }

        public float radius
        {
            set { m_Radius = value; }
        }

        public float height
        {
            set { m_Height = value; }
        }

        // Whether the last Move was stopped by something below.
        public bool isGrounded
        {
            get { return grounded; }
        }

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float h = Mathf.Max(m_Height * Mathf.Abs(s.y), r * 2f);
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, m_Center);
            return new Bounds(c, new Vector3(r * 2f, h, r * 2f));
        }

        // Moves by motion, vertical first, then x, then z, each stopped at the first solid face in
        // the way.
        public void Move(Vector3 motion)
        {
            grounded = false;
            if (!isLiveCollider)
            {
                return;
            }

            List<Collider> solids = Physics.SolidsAround(gameObject);
            Bounds box = WorldBounds();
            Vector3 moved = Vector3.zero;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();

            int[] axes = { 1, 0, 2 };
            foreach (int axis in axes)
            {
                Collider hitCol;
                float step = Physics.Sweep(box, axis, motion[axis], solids, out hitCol);
                Vector3 delta = Vector3.zero;
                delta[axis] = step;
                box.center += delta;
                moved += delta;
                if (hitCol == null)
                {
                    continue;
                }
                if (axis == 1)
                {
                    grounded = motion.y < 0f;
                }
                else
                {
                    ControllerColliderHit hit = new ControllerColliderHit();
                    hit.hitCollider = hitCol;
                    hits.Add(hit);
                }
            }

            transform.position += moved;

            foreach (ControllerColliderHit hit in hits)
            {
                gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;

        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
    }

    public static class Physics
    {
        // Unity's Ignore Raycast layer.
        const int IgnoreRaycastLayer = 2;

        // Faces closer than this count as touching, not overlapping.
        const float Skin = 0.001f;

        static bool hooked;
        // The colliders on active objects, read again when one is added or activated.
        internal static int generation;
        static int cachedGeneration = -1;
        static readonly List<Collider> cached = new List<Collider>();
        // Trigger pairs (a controller object's collider, a trigger) overlapping since the last check.
        static readonly List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();

        internal static void Hook()
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.afterUpdate += UpdateTriggers;
            }
        }

        /* Raycast */

        // The nearest collider not on the Ignore Raycast layer that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            if (ray.direction == Vector3.zero)
            {
                return false;
            }
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                // As in Unity, raycasts hit triggers too.
                if (c.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                float d;
                if (c.RayHit(ray, out d) && d <= maxDistance && (!found || d < hitInfo.hitDistance))
                {
                    found = true;
                    hitInfo.hitCollider = c;
                    hitInfo.hitDistance = d;
                }
            }
            return found;
        }

        /* Helpers for the colliders */

        internal static List<Collider> LiveColliders()
        {
            if (cachedGeneration != generation)
            {
                cachedGeneration = generation;
                cached.Clear();
                foreach (GameObject go in GameObject.LiveObjects())
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        Collider col = c as Collider;
                        if (col != null)
                        {
                            cached.Add(col);
                        }
                    }
                }
            }
            List<Collider> result = new List<Collider>();
            foreach (Collider col in cached)
            {
                if (col.isLiveCollider)
                {
                    result.Add(col);
                }
            }
            return result;
        }

        // Live solid colliders, leaving out the mover's own object and its children.
        internal static List<Collider> SolidsAround(GameObject mover)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (!c.isTrigger && !c.transform.IsChildOf(mover.transform))
                {
                    result.Add(c);
                }
            }
            return result;
        }

        // How far the box can go along one axis (0 x, 1 y, 2 z) before a face of a solid, and which
        // solid stopped it. Solids the box already overlaps do not stop it.
        internal static float Sweep(Bounds box, int axis, float move, List<Collider> solids, out Collider hit)
        {
            hit = null;
            if (move == 0f)
            {
                return 0f;
            }
            float allowed = move;
            foreach (Collider c in solids)
            {
                Bounds b = c.WorldBounds();
                if (!BoxesOverlap(box, b, Skin, axis))
                {
                    continue;
                }
                if (move > 0f && b.min[axis] >= box.max[axis] - Skin)
                {
                    float gap = Mathf.Max(0f, b.min[axis] - box.max[axis]);
                    if (gap < allowed)
                    {
                        allowed = gap;
                        hit = c;
                    }
                }
                else if (move < 0f && b.max[axis] <= box.min[axis] + Skin)
                {
                    float gap = Mathf.Min(0f, b.max[axis] - box.min[axis]);
                    if (gap > allowed)
                    {
                        allowed = gap;
                        hit = c;
                    }
                }
            }
            return allowed;
        }

        // Overlap by more than skin on every axis but skipAxis.
        internal static bool BoxesOverlap(Bounds a, Bounds b, float skin, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != skipAxis && (a.min[i] >= b.max[i] - skin || a.max[i] <= b.min[i] + skin))
                {
                    return false;
                }
            }
            return true;
        }

        // Slab test; misses when the ray starts inside the box.
        internal static bool RayBox(Ray ray, Bounds b, out float distance)
        {
            distance = 0f;
            if (b.Contains(ray.origin))
            {
                return false;
            }
            float tMin = 0f;
            float tMax = float.MaxValue;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i];
                float d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < b.min[i] || o > b.max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (b.min[i] - o) / d;
                float t2 = (b.max[i] - o) / d;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    enterAxis = i;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (enterAxis < 0)
            {
                return false;
            }
            distance = tMin;
            return true;
        }

        /* Triggers */

        // The colliders of every CharacterController's object against every trigger: new overlaps
        // get OnTriggerEnter, ended ones OnTriggerExit, both sent to both objects. A pair whose
        // collider was disabled, deactivated or destroyed is dropped without a message.
        static void UpdateTriggers()
        {
            try
            {
                CheckTriggers();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void CheckTriggers()
        {
            List<Collider> all = LiveColliders();
            List<Collider> movers = new List<Collider>();
            List<Collider> triggers = new List<Collider>();
            foreach (Collider c in all)
            {
                if (c.GetComponent<CharacterController>() != null)
                {
                    movers.Add(c);
                }
                else if (c.isTrigger)
                {
                    triggers.Add(c);
                }
            }

            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            foreach (Collider m in movers)
            {
                foreach (Collider t in triggers)
                {
                    if (m.Overlaps(t))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(m, t));
                    }
                }
            }

            List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!Has(now, pair) && pair.Key.isLiveCollider && pair.Value.isLiveCollider)
                {
                    exits.Add(pair);
                }
            }
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                if (!Has(touching, pair))
                {
                    enters.Add(pair);
                }
            }
            touching.Clear();
            touching.AddRange(now);

            foreach (KeyValuePair<Collider, Collider> pair in exits)
            {
                Send(pair, "OnTriggerExit");
            }
            foreach (KeyValuePair<Collider, Collider> pair in enters)
            {
                Send(pair, "OnTriggerEnter");
            }
        }

        static bool Has(List<KeyValuePair<Collider, Collider>> list, KeyValuePair<Collider, Collider> pair)
        {
            foreach (KeyValuePair<Collider, Collider> p in list)
            {
                if (ReferenceEquals(p.Key, pair.Key) && ReferenceEquals(p.Value, pair.Value))
                {
                    return true;
                }
            }
            return false;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            if (pair.Value.gameObject != null)
            {
                pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
            }
            if (pair.Key.gameObject != null)
            {
                pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
