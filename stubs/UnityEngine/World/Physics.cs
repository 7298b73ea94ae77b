// Stands in for UnityEngine.Physics and RaycastHit: queries over the scene's colliders and the trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Queries read every enabled collider on active scene objects with no layer filter, so objects
    /// on the Ignore Raycast layer are hit too, unlike Unity's default mask; a ray that starts
    /// inside a box or sphere hits it at distance 0, while Unity's rays miss colliders they start
    /// inside.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody b = collider.Body;
                return b != null ? b.transform : collider.transform;
            }
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairEq());

        // Enabled colliders on active scene objects.
        internal static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject root in Engine.Roots)
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                    if (c.Live) list.Add(c);
            return list;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live())
            {
                float t = c.Hit(ray);
                if (t >= 0) hits.Add(new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t });
            }
            // RaycastAll comes back nearest first and Raycast takes that first hit, whereas Unity
            // leaves the order of RaycastAll undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            RaycastHit[] all = RaycastAll(ray);
            hit = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live().FindAll(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            Vector3 min = center - halfExtents, max = center + halfExtents;
            return Live().FindAll(c => BoxTouches(c, min, max)).ToArray();
        }

        static bool BoxTouches(Collider c, Vector3 min, Vector3 max)
        {
            if (c is BoxCollider b)
            {
                b.Box(out Vector3 a, out Vector3 z);
                return a.x <= max.x && z.x >= min.x && a.y <= max.y && z.y >= min.y && a.z <= max.z && z.z >= min.z;
            }
            SphereCollider s = (SphereCollider)c;
            Vector3 p = s.Centre, q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (q - p).sqrMagnitude <= s.Radius * s.Radius;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return (b.Closest(s.Centre) - s.Centre).sqrMagnitude <= s.Radius * s.Radius;
            ((BoxCollider)a).Box(out Vector3 min, out Vector3 max);
            return BoxTouches(b, min, max);
        }

        // Slab test of a ray against an axis-aligned box; entry distance (0 inside) or -1.
        internal static float RayBox(Vector3 origin, Vector3 dir, Vector3 lo, Vector3 hi)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }

        // Called by Engine.Frame: Enter/Stay/Exit for trigger pairs where one side has a Rigidbody.
        internal static void StepTriggers()
        {
            List<Collider> live = Live();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairEq());
            foreach (Collider a in live)
            {
                Rigidbody ra = a.Body;
                if (ra == null) continue;
                foreach (Collider b in live)
                {
                    if (ReferenceEquals(a, b) || !(a.isTrigger || b.isTrigger)) continue;
                    Rigidbody rb = b.Body;
                    if (ReferenceEquals(ra, rb) || now.Contains((a, b))) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) p in now)
                Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) p in touching)
                if (!now.Contains(p)) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            SendTo(p.a, p.b, message);
            SendTo(p.b, p.a, message);
        }

        static void SendTo(Collider self, Collider other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            Rigidbody body = self.Body;
            foreach (MonoBehaviour m in self.GetComponents<MonoBehaviour>())
                Engine.SendMessageTo(m, message, other);
            if (body != null && body.gameObject != self.gameObject)
                foreach (MonoBehaviour m in body.GetComponents<MonoBehaviour>())
                    Engine.SendMessageTo(m, message, other);
        }

        class PairEq : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2) ||
                ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);

            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
