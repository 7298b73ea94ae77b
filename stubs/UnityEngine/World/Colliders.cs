// Stands in for UnityEngine.Collider, BoxCollider, SphereCollider and Rigidbody: axis-aligned shapes (rotation ignored).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody only holds isKinematic and useGravity: nothing here moves a body or applies
    /// gravity, unlike Unity, where a non-kinematic body with gravity falls.
    /// </summary>
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        internal Rigidbody Body => GetComponentInParent<Rigidbody>();

        internal Vector3 Scaled(Vector3 v)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }

        // Nearest point of the shape to p (p itself when inside).
        internal abstract Vector3 Closest(Vector3 p);

        // Entry distance along the ray, or -1.
        internal abstract float Hit(Ray r);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + Scaled(center), h = Scaled(size) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h;
            max = c + h;
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Box(out Vector3 a, out Vector3 b);
            return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
        }

        internal override float Hit(Ray r)
        {
            Box(out Vector3 a, out Vector3 b);
            return Physics.RayBox(r.origin, r.direction, a, b);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 Centre => transform.position + Scaled(center);

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Centre, d = p - c;
            float r = Radius, m = d.magnitude;
            return m <= r ? p : c + d * (r / m);
        }

        internal override float Hit(Ray r)
        {
            Vector3 c = Centre, o = r.origin - c;
            float rad = Radius, b = Vector3.Dot(o, r.direction), q = Vector3.Dot(o, o) - rad * rad, disc = b * b - q;
            if (disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            // A sphere that contains the ray origin counts as hit at distance 0, whereas Unity's
            // raycasts miss colliders they start inside.
            if (t < 0) t = q <= 0 ? 0 : -1;
            return t;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }
}
