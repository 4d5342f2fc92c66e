// Engine stand-in: plain physics. Axis-aligned boxes (a collider's own rotation is ignored),
// gravity on non-kinematic bodies, ray and box casts, and trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal abstract void GetBox(out Vector3 min, out Vector3 max);
        internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size);
            Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - h; max = c + h;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float angularDrag = 0.05f;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            Vector3 dv = Change(force, mode);
            velocity += dv;
            // A plain rod's inertia: the push away from the centre turns the body.
            angularVelocity += Vector3.Cross(position - transform.position, dv) * 10f;
        }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return f / mass;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * Time.deltaTime;
                default: return f / mass * Time.deltaTime;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            s_Pairs = new HashSet<(Collider, Collider)>();
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var c in Engine.Components()) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static bool Overlap(Collider a, Collider b, float slack)
        {
            a.GetBox(out var amin, out var amax);
            b.GetBox(out var bmin, out var bmax);
            for (int i = 0; i < 3; i++)
                if (amin[i] >= bmax[i] + slack || bmin[i] >= amax[i] + slack) return false;
            return true;
        }

        /// <summary>One physics step: moves the bodies, keeps solid ones apart and sends the messages.</summary>
        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var c in Engine.Components())
            {
                if (!(c is Rigidbody rb) || rb.isKinematic || rb.m_Destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.angularVelocity *= Math.Max(0f, 1f - rb.angularDrag * dt);
                Transform t = rb.transform;
                t.position += rb.velocity * dt;
                float w = rb.angularVelocity.magnitude;
                if (w > 1e-5f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
                Separate(rb, colliders);
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Live || !b.Live) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    if (!Overlap(a, b, trigger ? 0f : 1e-3f)) continue;
                    now.Add((a, b));
                    bool entered = !s_Pairs.Contains((a, b));
                    if (trigger)
                    {
                        string msg = entered ? "OnTriggerEnter" : "OnTriggerStay";
                        Engine.SendToObject(a.gameObject, msg, b);
                        Engine.SendToObject(b.gameObject, msg, a);
                    }
                    else if (entered)
                    {
                        Vector3 p = ContactPoint(a, b);
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", MakeCollision(b, p));
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", MakeCollision(a, p));
                    }
                }
            // Only the pairs found this step are kept; no OnTriggerExit, OnCollisionStay or
            // OnCollisionExit is ever sent, unlike Unity, which sends them when a pair persists or
            // parts.
            s_Pairs = now;
        }

        static Collision MakeCollision(Collider other, Vector3 p)
        {
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = p } } };
        }

        static Vector3 ContactPoint(Collider a, Collider b)
        {
            a.GetBox(out var amin, out var amax);
            b.GetBox(out var bmin, out var bmax);
            Vector3 p = Vector3.zero;
            for (int i = 0; i < 3; i++) p[i] = (Math.Max(amin[i], bmin[i]) + Math.Min(amax[i], bmax[i])) * 0.5f;
            return p;
        }

        // Pushes a body's solid colliders out of other solid colliders along the shallowest axis.
        static void Separate(Rigidbody rb, List<Collider> colliders)
        {
            foreach (var mine in colliders)
            {
                if (mine.isTrigger || mine.attachedRigidbody != rb) continue;
                foreach (var other in colliders)
                {
                    if (other.isTrigger || other.attachedRigidbody == rb || !Overlap(mine, other, 0f)) continue;
                    mine.GetBox(out var amin, out var amax);
                    other.GetBox(out var bmin, out var bmax);
                    int axis = 0; float push = float.MaxValue;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = bmax[i] - amin[i], down = bmin[i] - amax[i];
                        float d = Math.Abs(up) < Math.Abs(down) ? up : down;
                        if (Math.Abs(d) < Math.Abs(push)) { push = d; axis = i; }
                    }
                    Vector3 move = Vector3.zero; move[axis] = push;
                    rb.transform.position += move;
                    Vector3 v = rb.velocity;
                    // There is no bounce or friction here: the velocity component driving into the
                    // other box is set to zero and the spin is halved, unlike Unity, whose solver
                    // applies the physic materials' bounciness and friction.
                    if (v[axis] * push < 0) { v[axis] = 0; rb.velocity = v; rb.angularVelocity *= 0.5f; }
                }
            }
        }

        static bool InMask(Collider c, int mask, QueryTriggerInteraction q)
        {
            if (c.isTrigger && q == QueryTriggerInteraction.Ignore) return false;
            return (mask & (1 << c.gameObject.layer)) != 0;
        }

        // Slab test against a box grown by `grow`; a box that holds the origin is not hit.
        static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, int mask, QueryTriggerInteraction q, Vector3 grow, out RaycastHit hit)
        {
            hit = new RaycastHit();
            dir = dir.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if (!InMask(c, mask, q)) continue;
                c.GetBox(out var min, out var max);
                min -= grow; max += grow;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) { miss = true; break; }
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                }
                if (miss || tmin > tmax || tmin < 0 || tmin > maxDistance || tmin >= best) continue;
                best = tmin;
                Vector3 n = Vector3.zero; n[axis] = -Math.Sign(dir[axis]);
                hit = new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin, normal = n };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, Vector3.zero, out hitInfo);
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
            float maxDistance = float.PositiveInfinity, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The box's orientation is ignored here and the box is swept axis-aligned, unlike
            // Unity, which rotates it by orientation.
            return Cast(center, direction, maxDistance, layerMask, queryTriggerInteraction, halfExtents, out hitInfo);
        }
    }
}
