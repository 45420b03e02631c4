// Stand-in for the Unity engine: simple physics. Colliders meet as their world bounds (a sphere's
// and an upright capsule's do not change as they turn), two round ones by their real distance;
// rigidbodies fall under gravity and land on solid colliders; overlapping pairs with a rigidbody on
// one side get trigger or collision messages; raycasts honour layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            // Layer names come from this fixed table, while Unity reads them from the project's
            // layer settings.
            string[] fixedNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Player", "Enemy", "FX", "BattleScene", "BattleStart" };
            for (int i = 0; i < fixedNames.Length; i++) names[i] = fixedNames[i];
        }
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        public Bounds bounds { get { return WorldBounds(); } }
        /// <summary>The world box around the turned local box (a box collider's).</summary>
        internal virtual Bounds WorldBounds()
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 c = LocalCenter, h = LocalSize * 0.5f;
            var b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }
        internal bool Live { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
        /// <summary>A round collider's core segment (a sphere's is a point) and radius; a box has none.</summary>
        internal virtual bool Core(out Vector3 p, out Vector3 q, out float r) { p = q = Vector3.zero; r = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>A sphere's bounds do not change as it turns.</summary>
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
        }
        internal override bool Core(out Vector3 p, out Vector3 q, out float r)
        {
            Bounds b = WorldBounds();
            p = q = b.center;
            r = b.extents.x;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        /// <summary>The box around the capsule's end spheres: an upright capsule's does not change as
        /// it turns about y.</summary>
        internal override Bounds WorldBounds()
        {
            Vector3 p, q;
            float r;
            Core(out p, out q, out r);
            var b = new Bounds(p, Vector3.one * r * 2f);
            b.Encapsulate(new Bounds(q, Vector3.one * r * 2f));
            return b;
        }
        internal override bool Core(out Vector3 p, out Vector3 q, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            Vector3 c = transform.TransformPoint(center), d = transform.TransformDirection(axis) * Math.Max(height * Math.Abs(s[direction]) * 0.5f - r, 0f);
            p = c + d;
            q = c - d;
            return true;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        /// <summary>
        /// Step never reads drag or angularVelocity, so neither one slows or turns the body, unlike
        /// in Unity.
        /// </summary>
        public float drag;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// The whole force goes into velocity at once, as with Unity's impulse mode, while Unity's
        /// default mode spreads it over one physics step by multiplying by the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass; }
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        /// <summary>
        /// Only clears velocity, so gravity moves the body again at the next step, while Unity
        /// keeps a sleeping body still until something wakes it.
        /// </summary>
        public void Sleep() { velocity = Vector3.zero; }
        /// <summary>
        /// Empty here, while in Unity this wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        /// <summary>
        /// Send never sets this, so it stays zero, while Unity reports the two bodies' relative
        /// velocity at contact.
        /// </summary>
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<long> contacts = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset() { contacts.Clear(); pairs.Clear(); }

        static List<Collider> AllColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.AllSceneObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        /// <summary>One fixed step: move the rigidbodies, land them on solid ground, send contact messages.
        /// Only pairs with a rigidbody on one side are checked; each collider's body and bounds are read
        /// once a step (a moved body's again).</summary>
        internal static void Step(float dt)
        {
            List<Collider> all = AllColliders();
            Rigidbody[] body = all.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] box = all.Select(c => c.bounds).ToArray();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v += gravity * dt;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                rb.velocity = v;
                rb.transform.position += v * dt;
                Land(rb, all, body, box);
                for (int i = 0; i < all.Count; i++) if (body[i] == rb) box[i] = all[i].bounds;
            }
            var now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
            {
                if (body[i] == null) continue;
                Collider a = all[i];
                Bounds ba = Grow(box[i]);
                for (int j = 0; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (i == j || a.gameObject == b.gameObject) continue;
                    // A kinematic body counts like any other body here, so its solid collider
                    // touching a static one gets OnCollision messages, while Unity sends none for
                    // that pair.
                    if (body[j] != null && (body[i] == body[j] || a.GetInstanceID() > b.GetInstanceID())) continue;
                    if (!ba.Intersects(box[j]) || !RoundsMeet(a, b)) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                }
            }
            foreach (long key in now) Send(key, contacts.Contains(key) ? "Stay" : "Enter");
            foreach (long key in contacts.Where(k => !now.Contains(k)).ToList()) Send(key, "Exit");
            contacts.Clear();
            foreach (long k in now) contacts.Add(k);
            foreach (long k in pairs.Keys.Where(k => !now.Contains(k)).ToList()) pairs.Remove(k);
        }

        static Bounds Grow(Bounds b) { return new Bounds(b.center, b.size + Vector3.one * 0.02f); }

        /// <summary>Two round colliders meet when their cores come within their radii (not at their
        /// boxes' corners); any other pair meets when the boxes do.</summary>
        static bool RoundsMeet(Collider a, Collider b)
        {
            Vector3 p1, q1, p2, q2;
            float r1, r2;
            if (!a.Core(out p1, out q1, out r1) || !b.Core(out p2, out q2, out r2)) return true;
            // The closest points of the two segments (clamped to their ends).
            Vector3 d1 = q1 - p1, d2 = q2 - p2, w = p1 - p2;
            float aa = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, w), s = 0f, t = 0f;
            if (aa > 1e-6f && e > 1e-6f)
            {
                float bb = Vector3.Dot(d1, d2), c = Vector3.Dot(d1, w), den = aa * e - bb * bb;
                s = den > 1e-6f ? Mathf.Clamp01((bb * f - c * e) / den) : 0f;
                t = (bb * s + f) / e;
                if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / aa); }
                else if (t > 1f) { t = 1f; s = Mathf.Clamp01((bb - c) / aa); }
            }
            else if (aa > 1e-6f) s = Mathf.Clamp01(-Vector3.Dot(d1, w) / aa);
            else if (e > 1e-6f) t = Mathf.Clamp01(f / e);
            return (p1 + d1 * s - (p2 + d2 * t)).magnitude <= r1 + r2 + 0.01f;
        }
        static long Key(Collider a, Collider b)
        {
            int x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return ((long)x << 32) | (uint)y;
        }

        static void Send(long key, string phase)
        {
            KeyValuePair<Collider, Collider> p = pairs[key];
            Collider a = p.Key, b = p.Value;
            if (Object.IsNull(a) || Object.IsNull(b)) return;
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Message(a.gameObject, "OnTrigger" + phase, b);
                Engine.Message(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.Message(a.gameObject, "OnCollision" + phase, new Collision { collider = b });
                Engine.Message(b.gameObject, "OnCollision" + phase, new Collision { collider = a });
            }
        }

        /// <summary>A falling body whose solid collider sinks into a solid collider below it is set on top.</summary>
        static void Land(Rigidbody rb, List<Collider> all, Rigidbody[] body, Bounds[] box)
        {
            // Bodies are only lifted straight up out of colliders under their centre, while
            // Unity's solver also pushes them apart sideways and from above.
            foreach (Collider own in rb.GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger || !own.Live) continue;
                Bounds ob = own.bounds;
                for (int i = 0; i < all.Count; i++)
                {
                    if (all[i].isTrigger || body[i] == rb) continue;
                    Bounds gb = box[i];
                    if (!ob.Intersects(gb)) continue;
                    float lift = gb.max.y - ob.min.y;
                    if (lift <= 0f || ob.center.y < gb.max.y) continue;
                    rb.transform.position += new Vector3(0f, lift, 0f);
                    if (rb.velocity.y < 0f) rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
                    ob = own.bounds;
                }
            }
        }

        // ---- raycasts ----
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        /// <summary>Every collider on the mask that the ray meets within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = ray.direction.normalized;
            foreach (Collider c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                if (!Slab(ray.origin, d, c.bounds, out t) || t > maxDistance) continue;
                Vector3 p = ray.origin + d * t;
                // The point is where the ray enters the collider's world box, even for round
                // colliders, and the normal is just the reversed ray direction, while Unity gives
                // the point and surface normal on the collider's real shape.
                hits.Add(new RaycastHit { collider = c, distance = t, point = p, normal = -d });
            }
            // Sorted nearest first, while Unity's RaycastAll makes no promise about order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) { tEnter = 0; return false; } continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { tEnter = 0; return false; }
            }
            // A ray that starts inside a box hits it at distance 0, while Unity does not report
            // colliders that contain the ray's origin.
            tEnter = tmin;
            return true;
        }
    }
}
