// Stand-in for Unity's physics: colliders taken as axis-aligned boxes around their shapes, ray,
// sphere-cast and overlap queries on them, kinematic-or-moving rigidbodies, and the trigger messages
// sent on fixed steps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        protected virtual Vector3 LocalSize { get { return Vector3.one; } }

        // The world box around the collider's local box.
        public Bounds bounds
        {
            get
            {
                Vector3 h = LocalSize * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(transform.TransformPoint(center + corner));
                }
                return b;
            }
        }

        internal bool Usable
        {
            get { return m_Enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        protected override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        protected override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        protected override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2;
                s[direction] = Mathf.Max(height, radius * 2);
                return s;
            }
        }
    }

    // Taken as the unit box of its object, scaled by the transform.
    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        int m_Mask;

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = mask;
            return m;
        }

        // Host side: the project's own layer names, as the tag manager holds them.
        public static void SetLayerName(int layer, string name)
        {
            names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                    mask |= 1 << l;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers = true;

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            touching.Clear();
        }

        static List<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<Collider> list = new List<Collider>();
            foreach (Component c in Engine.live)
            {
                Collider col = c as Collider;
                if (col != null && col.Usable && (layerMask & (1 << col.gameObject.layer)) != 0 && (triggers || !col.isTrigger))
                    list.Add(col);
            }
            return list;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hitInfo = new RaycastHit();
            Ray ray = new Ray(origin, direction);
            bool any = false;
            foreach (Collider col in Colliders(layerMask, q))
            {
                Bounds b = col.bounds;
                b.Expand(radius * 2);
                // A collider that holds the cast's origin is not hit, as in the engine.
                if (b.Contains(origin))
                    continue;
                float d;
                if (b.IntersectRay(ray, out d) && d <= maxDistance && (!any || d < hitInfo.distance))
                {
                    any = true;
                    hitInfo.distance = d;
                    // In Unity a sphere cast's hit point lies on the collider's surface. Here it
                    // is the ray's entry into the grown box, moved one radius further along the
                    // direction, and for glancing hits the two can differ.
                    hitInfo.point = ray.GetPoint(d) + ray.direction * radius;
                    hitInfo.collider = col;
                }
            }
            return any;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, 0, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = Colliders(layerMask, QueryTriggerInteraction.UseGlobal).FindAll(c => c.bounds.SqrDistance(position) <= radius * radius);
            return found.ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            Collider[] found = OverlapSphere(position, radius, layerMask);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        // Moves the non-kinematic bodies, then sends the trigger messages for what overlaps now.
        internal static void Step(float dt)
        {
            // Bodies move only by their velocity, with no gravity, drag or collision response,
            // whereas a Unity rigidbody falls under gravity by default.
            foreach (Component c in Engine.live.ToArray())
            {
                Rigidbody rb = c as Rigidbody;
                if (rb != null && !rb.isKinematic && !rb.destroyed && rb.gameObject.activeInHierarchy)
                    rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Colliders(AllLayers, QueryTriggerInteraction.Collide);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all)
            {
                if (!t.isTrigger)
                    continue;
                Bounds tb = t.bounds;
                bool body = t.attachedRigidbody != null;
                foreach (Collider o in all)
                {
                    if (o == t || (o.isTrigger && now.Contains((o, t))))
                        continue;
                    if (!tb.Intersects(o.bounds) || (!body && o.attachedRigidbody == null))
                        continue;
                    now.Add((t, o));
                }
            }
            foreach ((Collider, Collider) pair in now)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider, Collider) pair in touching)
                if (!now.Contains(pair) && pair.Item1.Usable && pair.Item2.Usable)
                    Send(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider, Collider) pair, string message)
        {
            if (pair.Item1.Usable && pair.Item2.Usable)
                pair.Item1.gameObject.Send(message, pair.Item2, true, false);
            if (pair.Item1.Usable && pair.Item2.Usable)
                pair.Item2.gameObject.Send(message, pair.Item1, true, false);
        }
    }
}
