// Stands in for UnityEngine.Camera and Ray: a fixed top-down orthographic view, no rendering.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Screen centre = camera x,z; screen x = (wx-cx)*PPU + W/2, y = (wz-cz)*PPU + H/2; rays drop from y=Eye; screen z = Eye - wy.
        const float PPU = 40f, Eye = 100f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PPU + Screen.width / 2f, (p.z - c.z) * PPU + Screen.height / 2f, Eye - p.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / PPU + c.x, Eye - s.z, (s.y - Screen.height / 2f) / PPU + c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.down);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }
}
