// Stands in for UnityEngine.EventSystems' EventSystem: the current one, and whether the pointer is
// over a UI object (the Host sets what the pointer is over).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem active;
        internal static GameObject pointerOver;

        public static EventSystem current => active == null ? null : active;

        void OnEnable() => active = this;

        void OnDisable()
        {
            if (active == this) active = null;
        }

        public bool IsPointerOverGameObject(int pointerId) => pointerOver != null && pointerOver.activeInHierarchy;
    }
}
