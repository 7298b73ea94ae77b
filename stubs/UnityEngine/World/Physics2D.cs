// Stands in for UnityEngine.Physics2D, RaycastHit2D, Collider2D and BoxCollider2D: boxes in the world x/y plane.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        // First (nearest) enabled box on an active object that the ray from origin along direction meets; a zero direction tests the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D best = default;
            Vector3 o = new Vector3(origin.x, origin.y, 0), d = new Vector3(direction.x, direction.y, 0).normalized;
            foreach (GameObject root in Engine.Roots)
                foreach (BoxCollider2D c in root.GetComponentsInChildren<BoxCollider2D>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    Vector3 p = c.transform.position, s = c.transform.lossyScale;
                    Vector3 h = new Vector3(Math.Abs(c.size.x * s.x), Math.Abs(c.size.y * s.y), 0) * 0.5f;
                    Vector3 m = new Vector3(p.x + c.offset.x * s.x, p.y + c.offset.y * s.y, 0);
                    float t = Physics.RayBox(o, d, m - h, m + h);
                    if (t >= 0 && (best.collider == null || t < best.distance))
                        best = new RaycastHit2D { collider = c, distance = t, point = origin + (Vector2)(d * t) };
                }
            return best;
        }
    }
}
