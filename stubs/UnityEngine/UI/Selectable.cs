// Stands in for UnityEngine.UI's controls (Selectable, Button, Toggle, InputField): their state and
// events; the Host's click and type commands drive them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Button and Toggle answer a click whenever the control is interactable, enabled and active in
    /// the hierarchy, whatever pointer button the event carries and with no CanvasGroup check,
    /// unlike Unity, which also needs the left button and its groups to allow interaction.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        protected bool Usable => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public class StringEvent : UnityEvent<string> { }

        public StringEvent onValueChanged { get; } = new StringEvent();
        public StringEvent onEndEdit { get; } = new StringEvent();
        public TouchScreenKeyboardType keyboardType;
        public Text textComponent;
        string value = "";

        public string text
        {
            get => value;
            set
            {
                string v = value ?? "";
                if (this.value == v) return;
                this.value = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
