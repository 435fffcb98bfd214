// Stand-in for Unity physics (Unity engine): sphere colliders, overlap and sphere-cast queries,
// Rigidbody integration in fixed steps, OnTriggerEnter when colliders begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity numbers these Force 0, Acceleration 5, Impulse 1, VelocityChange 2; here they run 0 to
    /// 3.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// A body either moves freely or is held still.
    public enum RigidbodyConstraints { None, FreezeAll }

    [Serializable]
    public struct LayerMask
    {
        /// The layers the game names; they start at 1, as layer 0 holds every object not put on one.
        static readonly string[] names = { "Ship", "Drop", "Projectile", "Missile", "Asteroid", "Effect" };
        int bits;
        public static implicit operator int(LayerMask m) { return m.bits; }
        public static implicit operator LayerMask(int i) { return new LayerMask { bits = i }; }
        /// <summary>
        /// Unity reads layer names from project settings, with built-in layers such as Default at
        /// the low numbers; here Default gives -1 and Ship gives 1.
        /// </summary>
        public static int NameToLayer(string name) { int i = Array.IndexOf(names, name); return i < 0 ? -1 : i + 1; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    /// <summary>
    /// Only collider and point are kept; Unity's hit also carries distance, normal and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    /// Every collider here is a sphere.
    public abstract class Collider : Component
    {
        public Collider() { Physics.colliders.Add(this); }
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }
        /// World centre and radius.
        internal abstract void Sphere(out Vector3 c, out float r);
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Unity's SphereCollider also has a center offset; here the sphere always sits on the
        /// transform's position.
        /// </summary>
        internal override void Sphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position;
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
        public override Bounds bounds { get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * (2f * r)); } }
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
        /// Not kept: the space game's bodies have no gravity to fall under.
        public bool useGravity { set { } }
        /// <summary>
        /// Unity's constraints are flags with FreezeAll at 126 and separate position and rotation
        /// axes; here FreezeAll is 1 and zeroes both velocities in Integrate.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } }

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
            if (constraints == RigidbodyConstraints.FreezeAll) v = w = Vector3.zero;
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
                c.Sphere(out Vector3 centre, out float r);
                float t = RaySphere(ray, centre, r + radius);
                if (t < 0f || t > maxDistance) continue;
                Vector3 at = ray.GetPoint(t);
                results[n++] = new RaycastHit { collider = c, point = at - (at - centre).normalized * radius };
            }
            return n;
        }

        static bool SphereHits(Collider c, Vector3 p, float radius)
        {
            c.Sphere(out Vector3 centre, out float r);
            return (centre - p).sqrMagnitude <= (r + radius) * (r + radius);
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.Sphere(out Vector3 ca, out float ra);
            return SphereHits(b, ca, ra);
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

        /// <summary>
        /// There is no collision response, OnCollisionEnter or isTrigger check: any pair that
        /// begins to overlap gets OnTriggerEnter on both sides, which Unity sends only if one
        /// collider is a trigger, and OnTriggerStay and OnTriggerExit never come.
        /// </summary>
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
