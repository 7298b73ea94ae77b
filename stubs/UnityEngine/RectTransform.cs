// Stand-in for UnityEngine.RectTransform: a Transform with a size; anchoredPosition is the local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        // Places the rectangle `inset` from the given edge of its parent, `size` wide (or high).
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool across = edge == Edge.Left || edge == Edge.Right;
            Vector2 parentSize = parentT is RectTransform p ? p.sizeDelta : Vector2.zero;
            float centre = -(across ? parentSize.x : parentSize.y) / 2 + inset + size / 2;
            if (edge == Edge.Right || edge == Edge.Top) centre = -centre;
            Vector3 pos = localPosition;
            if (across) { sizeDelta.x = size; pos.x = centre; }
            else { sizeDelta.y = size; pos.y = centre; }
            localPosition = pos;
        }
    }
}
