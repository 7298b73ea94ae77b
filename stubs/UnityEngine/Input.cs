// Stands in for UnityEngine's Input (touches, mouse, keys) with Touch, TouchPhase, KeyCode and
// TouchScreenKeyboardType; the Host sets the state between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { None, P, Q }

    public enum TouchScreenKeyboardType { Default, NumberPad }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount => current.Count;
        public static Touch[] touches => current.ToArray();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Count) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }

        /// <summary>
        /// Only button 0 is ever reported here, so every other button gives false, whereas Unity
        /// also reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void Reset()
        {
            current.Clear();
            keysDown.Clear();
            held = down = up = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = false;
        }

        // The finger (and mouse button 0) goes down at a screen point.
        internal static void Press(Vector2 point)
        {
            // At most one touch exists at a time and its fingerId stays 0, unlike Unity, which
            // tracks several fingers, each with its own id.
            current.Clear();
            current.Add(new Touch { position = point, phase = TouchPhase.Began });
            mousePosition = point;
            held = down = true;
        }

        // The held finger moves to a screen point.
        internal static void Move(Vector2 point)
        {
            if (current.Count > 0)
                current[0] = new Touch { position = point, deltaPosition = point - current[0].position, phase = TouchPhase.Moved };
            mousePosition = point;
        }

        internal static void Release()
        {
            if (current.Count > 0) current[0] = new Touch { position = current[0].position, phase = TouchPhase.Ended };
            held = false;
            up = true;
        }

        internal static void PressKey(KeyCode key) => keysDown.Add(key);

        // After a frame: one-frame states end, an ended touch is gone, a new or moved one rests.
        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
            if (current.Count == 0) return;
            Touch t = current[0];
            if (t.phase == TouchPhase.Ended) current.Clear();
            else current[0] = new Touch { position = t.position, phase = TouchPhase.Stationary };
        }
    }
}
