// Stand-in for Unity physics (Unity engine): sphere/box colliders by bounds, overlap and sphere-cast queries,
// Rigidbody integration in fixed steps, OnTriggerEnter when colliders begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ship", "Drop", "Projectile", "Missile", "Asteroid", "Planet", "Station", "Effect" };
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
        public static int NameToLayer(string name) { return name == "" ? -1 : Array.IndexOf(names, name); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public Collider() { Physics.colliders.Add(this); }
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// World box of the collider; spheres override Sphere.
        public virtual Bounds bounds { get { return Box(Vector3.zero, Vector3.one); } }
        internal virtual bool Sphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0f; return false; }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        protected Bounds Box(Vector3 localCenter, Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion q = transform.rotation;
            Vector3 ax = q * new Vector3(s.x, 0f, 0f), ay = q * new Vector3(0f, s.y, 0f), az = q * new Vector3(0f, 0f, s.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(transform.TransformPoint(localCenter), ext * 2f);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool Sphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center);
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }
        public override Bounds bounds { get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * (2f * r)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return Box(center, size); } }
    }

    public class Rigidbody : Component
    {
        const float MaxSpin = 7f;
        [NonSerialized] Vector3 pendingVelocity, pendingAngular;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        /// Held only: the space game's bodies have no gravity to fall under.
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public Rigidbody() { Physics.bodies.Add(this); }

        /// The centre of mass is always the object's origin here.
        public void ResetCenterOfMass() { }
        public void AddForce(Vector3 force, ForceMode mode) { pendingVelocity += Change(force, mode, mass); }
        public void AddTorque(Vector3 torque, ForceMode mode) { pendingAngular += Change(torque, mode, mass); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (dist < 1e-6f || (explosionRadius > 0f && dist > explosionRadius)) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(d / dist * (explosionForce * scale), mode);
        }

        static Vector3 Change(Vector3 v, ForceMode mode, float mass)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return v * (dt / mass);
                case ForceMode.Acceleration: return v * dt;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        internal void Integrate(float dt)
        {
            Vector3 v = velocity + pendingVelocity, w = angularVelocity + pendingAngular;
            pendingVelocity = pendingAngular = Vector3.zero;
            v *= 1f / (1f + dt * drag);
            w *= 1f / (1f + dt * angularDrag);
            if (w.magnitude > MaxSpin) w = w.normalized * MaxSpin;
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            velocity = v; angularVelocity = w;
            if (v != Vector3.zero) transform.position += v * dt;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
        }
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { colliders.Clear(); bodies.Clear(); touching.Clear(); }

        static List<Collider> Live(int mask)
        {
            colliders.RemoveAll(c => c.destroyed);
            return colliders.FindAll(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0);
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1)
        {
            int n = 0;
            foreach (Collider c in Live(layerMask))
            {
                if (n >= results.Length) break;
                if (SphereHits(c, position, radius)) results[n++] = c;
            }
            return n;
        }

        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            int n = 0;
            foreach (Collider c in Live(layerMask))
            {
                if (n >= results.Length) break;
                float t;
                if (c.Sphere(out Vector3 centre, out float r)) t = RaySphere(ray, centre, r + radius);
                else { Bounds b = c.bounds; b.extents += Vector3.one * radius; t = RayBox(ray, b); }
                if (t < 0f || t > maxDistance) continue;
                Vector3 at = ray.GetPoint(t);
                results[n++] = new RaycastHit { collider = c, distance = t, point = at - (at - c.bounds.center).normalized * radius };
            }
            return n;
        }

        static bool SphereHits(Collider c, Vector3 p, float radius)
        {
            if (c.Sphere(out Vector3 centre, out float r)) return (centre - p).sqrMagnitude <= (r + radius) * (r + radius);
            return (c.bounds.ClosestPoint(p) - p).sqrMagnitude <= radius * radius;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a.Sphere(out Vector3 ca, out float ra)) return SphereHits(b, ca, ra);
            if (b.Sphere(out Vector3 cb, out float rb)) return SphereHits(a, cb, rb);
            return a.bounds.Intersects(b.bounds);
        }

        static float RaySphere(Ray ray, Vector3 c, float r)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            if (q <= 0f) return 0f;
            float disc = b * b - q;
            if (disc < 0f || b > 0f) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }

        static float RayBox(Ray ray, Bounds box)
        {
            if (box.Contains(ray.origin)) return 0f;
            float tmin = 0f, tmax = float.PositiveInfinity;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo[i] || o > hi[i]) return -1f; continue; }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }

        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody b in bodies.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.Integrate(dt);

            List<Collider> live = Live(-1);
            var now = new HashSet<(Collider, Collider)>();
            var bodyOf = live.ConvertAll(c => c.attachedRigidbody);
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody ri = bodyOf[i], rj = bodyOf[j];
                    if ((ri == null && rj == null) || ri == rj) continue;
                    if (Overlap(live[i], live[j])) now.Add((live[i], live[j]));
                }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var pair in now)
                if (!before.Contains(pair)) { Enter(pair.Item1, pair.Item2); Enter(pair.Item2, pair.Item1); }
        }

        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
