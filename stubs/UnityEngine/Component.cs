// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: parts of a GameObject; a Behaviour can be switched off.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        /// <summary>
        /// awoken and started record that Awake and Start have run; live, that OnEnable came
        /// without a later OnDisable.
        /// </summary>
        [NonSerialized] internal bool awoken, started, live;

        public GameObject gameObject => go;
        public Transform transform => go.tf;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string t) => go.CompareTag(t);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}
