// Stand-in for the Unity engine: colliders (box, sphere, capsule, mesh as a box) that rays can hit; no simulation.
using System;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Collider() { }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // World-space bounding box.
        public virtual Bounds bounds { get { return BoxBounds(Vector3.zero, Vector3.zero); } }

        // Distance along the (unit) direction to where the ray enters the collider, and the surface normal there.
        internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        // Ray against an axis-aligned box in this object's local frame (its rotation and lossy scale).
        internal bool IntersectLocalBox(Vector3 center, Vector3 size, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale;
            Vector3 o = Div(inv * (origin - t.position), s);
            Vector3 d = Div(inv * direction, s);
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float enterSign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; enterSign = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = enterSign; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            // A ray starting inside the box does not hit it (as in Unity).
            if (axis < 0 || tmin < 0f) return false;
            Vector3 ln = Vector3.zero;
            ln[axis] = sign;
            distance = tmin;
            normal = (t.rotation * Div(ln, s)).normalized;
            return true;
        }

        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                b.Encapsulate(t.TransformPoint(center + c));
            }
            return b;
        }

        internal static bool IntersectSphere(Vector3 center, float radius, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 m = origin - center;
            float c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f) return false; // starts inside
            float b = Vector3.Dot(m, direction);
            if (b > 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f) distance = 0f;
            normal = (origin + direction * distance - center).normalized;
            return true;
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }

        internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public BoxCollider() { }

        public override Bounds bounds { get { return BoxBounds(center, size); } }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return IntersectLocalBox(center, size, origin, direction, out distance, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public SphereCollider() { }

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), MaxAbs(s.y, s.z)); }
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return IntersectSphere(transform.TransformPoint(center), WorldRadius, origin, direction, out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1; // 0 = x, 1 = y, 2 = z

        public CapsuleCollider() { }

        public override Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                size[direction] = Math.Max(height, radius * 2f);
                return BoxBounds(center, size);
            }
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 axisLocal = Vector3.zero;
            axisLocal[direction] = 1f;
            float axisScale = Math.Abs(s[direction]);
            float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Math.Max(0f, height * 0.5f * axisScale - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 axis = (t.rotation * axisLocal).normalized;
            Vector3 a = c - axis * half, b = c + axis * half;

            // Starting inside: no hit.
            Vector3 onSeg = a + axis * Mathf.Clamp(Vector3.Dot(origin - a, axis), 0f, half * 2f);
            if ((origin - onSeg).sqrMagnitude <= r * r) return false;

            bool found = false;
            float best = float.PositiveInfinity;
            Vector3 bestN = Vector3.zero;

            // The side: the cylinder around the segment.
            Vector3 m = origin - a;
            Vector3 dPerp = dir - axis * Vector3.Dot(dir, axis);
            Vector3 mPerp = m - axis * Vector3.Dot(m, axis);
            float qa = Vector3.Dot(dPerp, dPerp);
            if (qa > 1E-12f)
            {
                float qb = Vector3.Dot(mPerp, dPerp);
                float qc = Vector3.Dot(mPerp, mPerp) - r * r;
                float disc = qb * qb - qa * qc;
                if (disc >= 0f)
                {
                    float tt = (-qb - (float)Math.Sqrt(disc)) / qa;
                    if (tt >= 0f)
                    {
                        Vector3 p = origin + dir * tt;
                        float along = Vector3.Dot(p - a, axis);
                        if (along >= 0f && along <= half * 2f)
                        {
                            found = true;
                            best = tt;
                            bestN = (p - (a + axis * along)).normalized;
                        }
                    }
                }
            }
            // The two end caps.
            float d;
            Vector3 n;
            if (IntersectSphere(a, r, origin, dir, out d, out n) && d < best) { found = true; best = d; bestN = n; }
            if (IntersectSphere(b, r, origin, dir, out d, out n) && d < best) { found = true; best = d; bestN = n; }
            if (!found) return false;
            distance = best;
            normal = bestN;
            return true;
        }
    }

    // A mesh collider is taken as a unit box around its object's origin, scaled and turned with the object.
    public class MeshCollider : Collider
    {
        public MeshCollider() { }

        /// <summary>
        /// Unity builds a mesh collider's bounds and its ray hits from the mesh's triangles, but
        /// this stub holds no mesh, so both always come from the unit box, whatever shape the
        /// object has.
        /// </summary>
        public override Bounds bounds { get { return BoxBounds(Vector3.zero, Vector3.one); } }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return IntersectLocalBox(Vector3.zero, Vector3.one, origin, direction, out distance, out normal);
        }
    }
}
