// Stands in for EasyTouch Controls' on-screen joystick: its touch and drag state and its thumb,
// which the Host's `stick X Y` command sets.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public bool isTouch;
    public bool isOnDrag;
    public RectTransform thumb;
    public UnityEvent onTouchStart = new UnityEvent();
    public UnityEvent onTouchUp = new UnityEvent();
}
