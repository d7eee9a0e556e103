// Stand-in for the Unity engine: plain physics. Rigidbodies move by their velocity under gravity and are
// pushed out of solid colliders; overlaps send OnTriggerEnter/Exit and OnCollisionEnter; Raycast tests
// collider shapes (spheres, and boxes as world-axis bounds).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var p = transform.TransformPoint(corner);
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(2 * r, 2 * r, 2 * r)); } }
    }

    public struct ContactPoint
    {
        internal Vector3 _point, _normal;
        public Vector3 point => _point;
        public Vector3 normal => _normal;
    }

    public class Collision
    {
        internal Collider _collider;
        internal ContactPoint[] _contacts;
        internal Vector3 _impulse;
        public Collider collider => _collider;
        public GameObject gameObject => _collider?.gameObject;
        public Transform transform => _collider?.transform;
        public Rigidbody rigidbody => _collider?.attachedRigidbody;
        public ContactPoint[] contacts => _contacts;
        public Vector3 impulse => _impulse;
    }

    public struct RaycastHit
    {
        internal Vector3 _point, _normal;
        internal float _distance;
        internal Collider _collider;
        public Vector3 point => _point;
        public Vector3 normal => _normal;
        public float distance => _distance;
        public Collider collider => _collider;
        public Transform transform => _collider?.transform;
        public Rigidbody rigidbody => _collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in ActiveColliders())
                if (Intersect(ray, c, out float t, out Vector3 n) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { _point = ray.GetPoint(t), _normal = n, _distance = t, _collider = c };
                }
            return found;
        }

        // ray entering the shape; a ray that starts inside a shape does not hit it
        static bool Intersect(Ray ray, Collider c, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.up;
            Vector3 o = ray.origin, d = ray.direction;
            if (c is SphereCollider s)
            {
                Vector3 m = o - s.WorldCenter; float r = s.WorldRadius;
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
                if (cc <= 0 || b > 0) return false;
                float disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (ray.GetPoint(t) - s.WorldCenter).normalized;
                return true;
            }
            var bounds = c.bounds;
            Vector3 min = bounds.min, max = bounds.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin <= 0) return false;
            t = tmin;
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (var go in Engine.all.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        /// <summary>Overlap of a and b; normal points from b towards a, depth is how far a must move out.</summary>
        static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            normal = Vector3.up; depth = 0;
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                var diff = sa.WorldCenter - sb.WorldCenter; float dist = diff.magnitude, r = sa.WorldRadius + sb.WorldRadius;
                if (dist >= r) return false;
                normal = dist > 1e-6f ? diff / dist : Vector3.up; depth = r - dist;
                return true;
            }
            if (a is SphereCollider || b is SphereCollider)
            {
                var s = a as SphereCollider ?? (SphereCollider)b;
                var box = (a is SphereCollider ? b : a).bounds;
                Vector3 c = s.WorldCenter, p = Vector3.Min(Vector3.Max(c, box.min), box.max);
                var diff = c - p; float dist = diff.magnitude, r = s.WorldRadius;
                if (dist >= r) return false;
                if (dist > 1e-6f) { normal = diff / dist; depth = r - dist; }
                else { BoxSeparation(new Bounds(c, Vector3.one * 2 * r), box, out normal, out depth); }
                if (!(a is SphereCollider)) normal = -normal;
                return true;
            }
            Bounds ba = a.bounds, bb = b.bounds;
            if (ba.max.x <= bb.min.x || ba.min.x >= bb.max.x || ba.max.y <= bb.min.y || ba.min.y >= bb.max.y || ba.max.z <= bb.min.z || ba.min.z >= bb.max.z)
                return false;
            BoxSeparation(ba, bb, out normal, out depth);
            return true;
        }

        static void BoxSeparation(Bounds a, Bounds b, out Vector3 normal, out float depth)
        {
            float[] pen = { b.max.x - a.min.x, a.max.x - b.min.x, b.max.y - a.min.y, a.max.y - b.min.y, b.max.z - a.min.z, a.max.z - b.min.z };
            int k = 0;
            for (int i = 1; i < 6; i++) if (pen[i] < pen[k]) k = i;
            depth = pen[k];
            float s = k % 2 == 0 ? 1 : -1;
            normal = k < 2 ? new Vector3(s, 0, 0) : k < 4 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
        }

        internal static void Step(float dt)
        {
            var colliders = ActiveColliders();
            foreach (var go in Engine.all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                var rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                var v = rb.velocity;
                if (rb.useGravity) v += gravity * dt;
                var k = rb.constraints;
                // Only the position freezes take effect here, because this stub never rotates a
                // body. Mass plays no part in motion either, unlike in Unity.
                if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.velocity = v;
                rb.transform.position += v * dt;
            }

            var newTriggers = new HashSet<(Collider, Collider)>();
            var newTouching = new HashSet<(Collider, Collider)>();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (i == j || bodies[i] == bodies[j] || (bodies[j] != null && j < i)) continue;
                    Collider a = colliders[i], b = colliders[j];
                    if (!Overlap(a, b, out var normal, out float depth)) continue;
                    if (a.isTrigger || b.isTrigger) { newTriggers.Add((a, b)); continue; }
                    newTouching.Add((a, b));
                    // Only the body of collider a is pushed out, and by the whole depth, with no
                    // bounce or friction. Unity's solver shares the response between two bodies
                    // and uses their materials.
                    var rb = bodies[i];
                    if (rb.isKinematic) continue;
                    var relative = rb.velocity;
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) Collide(a, b, normal, relative);
                    rb.transform.position += normal * depth;
                    float into = Vector3.Dot(rb.velocity, normal);
                    if (into < 0) rb.velocity -= normal * into;
                }
            }
            // This stub sends only Enter and Exit for triggers and only Enter for collisions.
            // Unity also sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
            foreach (var pair in newTriggers)
                if (!triggers.Contains(pair)) { Send(pair.Item1, "OnTriggerEnter", pair.Item2); Send(pair.Item2, "OnTriggerEnter", pair.Item1); }
            foreach (var pair in triggers)
                if (!newTriggers.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                { Send(pair.Item1, "OnTriggerExit", pair.Item2); Send(pair.Item2, "OnTriggerExit", pair.Item1); }
            triggers = newTriggers;
            touching = newTouching;
        }

        static void Collide(Collider a, Collider b, Vector3 normal, Vector3 velocity)
        {
            var point = a is SphereCollider s ? s.WorldCenter - normal * s.WorldRadius : a.bounds.center;
            var contact = new ContactPoint { _point = point, _normal = normal };
            float m = a.attachedRigidbody?.mass ?? 1f;
            // The impulse is a's mass times a's own speed along the normal, rather than the
            // impulse Unity's solver computes, and collider materials are never read.
            var impulse = normal * (Math.Abs(Vector3.Dot(velocity, normal)) * m);
            Send(a, "OnCollisionEnter", new Collision { _collider = b, _contacts = new[] { contact }, _impulse = impulse });
            Send(b, "OnCollisionEnter", new Collision { _collider = a, _contacts = new[] { new ContactPoint { _point = point, _normal = -normal } }, _impulse = impulse });
        }

        // to the collider's object, and to its rigidbody's object when that is another one
        static void Send(Collider target, string message, object arg)
        {
            if (!target) return;
            var objects = new List<GameObject> { target.gameObject };
            var rb = target.attachedRigidbody;
            if (rb != null && rb.gameObject != target.gameObject) objects.Add(rb.gameObject);
            foreach (var go in objects)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy) Messages.Send(mb, message, arg, true);   // disabled scripts get them too
        }

        internal static void Reset() { triggers.Clear(); touching.Clear(); }
    }
}
