// Stand-in for Unity's physics, lite: axis-aligned box and sphere colliders, raycasts and overlap
// spheres with layer masks, rigidbodies moved by impulses and forces (optional gravity) that stop on
// a solid collider, and OnTriggerEnter when a body's collider meets a trigger or another body.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        internal bool Live { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }
        /// <summary>World-space bounds (rotation ignored).</summary>
        internal abstract void Bounds(out Vector3 min, out Vector3 max);
        internal abstract bool RayHit(Ray r, out float dist);
        internal Vector3 Closest(Vector3 p)
        {
            Bounds(out Vector3 mn, out Vector3 mx);
            return new Vector3(Mathf.Clamp(p.x, mn.x, mx.x), Mathf.Clamp(p.y, mn.y, mx.y), Mathf.Clamp(p.z, mn.z, mx.z));
        }
        internal bool Overlaps(Collider o)
        {
            Bounds(out Vector3 a0, out Vector3 a1); o.Bounds(out Vector3 b0, out Vector3 b1);
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h; max = c + h;
        }
        internal override bool RayHit(Ray r, out float dist)
        {
            Bounds(out Vector3 mn, out Vector3 mx);
            float t0 = 0, t1 = float.MaxValue;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (a > b) { float t = a; a = b; b = t; }
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            dist = t0;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), h = Vector3.one * WorldRadius;
            min = c - h; max = c + h;
        }
        internal override bool RayHit(Ray r, out float dist)
        {
            Vector3 c = transform.TransformPoint(center), oc = r.origin - c;
            float b = Vector3.Dot(oc, r.direction), cc = Vector3.Dot(oc, oc) - WorldRadius * WorldRadius, disc = b * b - cc;
            dist = 0;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0) t = -b + (float)Math.Sqrt(disc);
            if (t < 0) return false;
            dist = t;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += f * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForceAtPosition(Vector3 f, Vector3 pos, ForceMode mode = ForceMode.Force)
        {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(pos - transform.position, f), mode);
        }
        /// <summary>
        /// Any mode other than Impulse is treated as Force here, so a VelocityChange or
        /// Acceleration torque is still scaled by fixedDeltaTime and divided by mass. Unity applies
        /// torque through the inertia tensor, and its Acceleration and VelocityChange modes ignore
        /// mass.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { angularVelocity += mode == ForceMode.Impulse ? t / mass : t * (Time.fixedDeltaTime / mass); }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live(int mask) { return Engine.Colliders.Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0).ToList(); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            foreach (Collider c in Live(layerMask))
                if (c.RayHit(ray, out float d) && d <= best) { best = d; hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) }; }
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, ~(1 << 2)); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            // Every collider is tested through its axis-aligned box, so a SphereCollider is
            // matched by its cube's corners. Unity tests the real sphere shape.
            return Live(layerMask).Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();
        }

        /// <summary>Moves the bodies for one frame, then sends OnTriggerEnter for pairs that began to touch.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.Bodies.ToList())
            {
                if (rb.m_destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                // angularVelocity is never applied, so bodies do not rotate, unlike in Unity. A
                // body that would overlap a solid collider is put back and stopped rather than
                // resolved by contact, and no OnCollision messages are sent.
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 before = rb.transform.position;
                rb.transform.position = before + rb.velocity * dt;
                Collider own = rb.GetComponent<Collider>();
                if (own != null && !own.isTrigger && own.Live &&
                    Engine.Colliders.Any(o => o != own && o.Live && !o.isTrigger && o.gameObject != rb.gameObject && o.Overlaps(own)))
                {
                    rb.transform.position = before;
                    rb.velocity = Vector3.zero;
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> live = Engine.Colliders.Where(c => c.Live).ToList();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (s_touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent. Unity also sends OnTriggerStay and
                    // OnTriggerExit, and these never arrive here.
                    Lifecycle.Send(a.gameObject, "OnTriggerEnter", b);
                    Lifecycle.Send(b.gameObject, "OnTriggerEnter", a);
                }
            s_touching = now;
        }
    }
}
