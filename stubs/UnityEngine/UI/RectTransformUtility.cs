// Stands in for UnityEngine.RectTransformUtility. The UI lives in screen space here (as an overlay
// canvas): a screen point is the UI world point (x, y), carried along +z onto the rectangle's plane.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 normal = rect.rotation * Vector3.forward;
            if (Mathf.Abs(normal.z) < 1e-6f) return false;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
            worldPoint = origin + Vector3.forward * (Vector3.Dot(rect.position - origin, normal) / normal.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
