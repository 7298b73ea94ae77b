// Stands in for UnityEngine.EventSystems.EventTrigger: the pointer down/up events a prefab wires
// to a script's handlers in the inspector.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent pointerDown = new UnityEvent();
        public UnityEvent pointerUp = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData) => pointerDown.Invoke();
        public void OnPointerUp(PointerEventData eventData) => pointerUp.Invoke();
    }
}
