// Stand-in for the device and the renderer: the player's typed commands (touches, clicks, joystick,
// keys, waiting) and a text print of the screen and the world.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PathologicalGames;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static bool Quit;

        public static string Start()
        {
            Quit = false;
            Engine.Reset();
            UIManager.Reset();
            GlobalEvent.Reset();
            PoolManager.Reset();
            ApplicationStatusManager.Reset();
            Input.Reset();
            GUIData.Reset();
            EventSystem.pointerOver = null;
            StringBuilder sb = new StringBuilder();
            foreach (Type t in typeof(Host).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                        sb.Append(Guard(() => { m.Invoke(null, null); return ""; })).AppendLine();
            return (sb + Guard(() => { Step(); return "started"; })).TrimStart();
        }

        public static string Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string rest = line.Trim().Substring(w[0].Length).TrimStart();
            return Guard(() => Command(w[0], w.Skip(1).ToArray(), rest));
        }

        // Runs a command. The errors the engine logs meanwhile (exceptions in game messages and
        // coroutines) still go to stderr and are also told, one line each with their first stack
        // frame; an exception thrown straight out of game code ends the command and is told too.
        static string Guard(Func<string> act)
        {
            StringBuilder output = new StringBuilder();
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                output.Append(act());
            }
            catch (HostError e)
            {
                output.Append(e.Message);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string frame = (e.StackTrace ?? "").Split('\n')[0].Trim();
                log.WriteLine("Error: " + e.GetType().FullName + ": " + e.Message + "\n" + frame);
            }
            finally
            {
                Console.SetError(stderr);
            }
            stderr.Write(log.ToString());
            string[] lines = log.ToString().Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith("Error: ")) continue;
                string at = i + 1 < lines.Length && lines[i + 1].TrimStart().StartsWith("at ") ? " " + lines[i + 1].Trim() : "";
                if (output.Length > 0) output.AppendLine();
                output.Append(lines[i].TrimEnd() + at);
            }
            return output.ToString();
        }

        static string Command(string verb, string[] a, string rest)
        {
            switch (verb)
            {
                case "click": return a.Length == 1 ? OnUi(a[0], true, true, true) : Usage("click PATH");
                case "down": return a.Length == 1 ? OnUi(a[0], true, false, false) : Usage("down PATH");
                case "up": return a.Length == 1 ? OnUi(a[0], false, true, false) : Usage("up PATH");
                case "drag": return a.Length >= 2 ? Drag(a[0], a.Skip(1).ToArray()) : Usage("drag PATH TARGET");
                case "tap": return a.Length == 2 ? Touch(a[0], a[1], "0", new string[0]) : Usage("tap X Z");
                case "hold": return a.Length == 3 || a.Length == 5 ? Touch(a[0], a[1], a[2], a.Skip(3).ToArray()) : Usage("hold X Z SECONDS [X2 Z2]");
                case "stick": return a.Length == 2 ? Stick(Num(a[0]), Num(a[1])) : Usage("stick X Y");
                case "type": return a.Length >= 1 ? Type(a[0], rest.Length > a[0].Length ? rest.Substring(a[0].Length + 1) : "") : Usage("type PATH TEXT");
                case "key":
                    if (a.Length != 1 || !Enum.TryParse(a[0], true, out KeyCode key) || !key.ToString().Equals(a[0], StringComparison.OrdinalIgnoreCase)) return "unknown key: " + string.Join(" ", a);
                    Input.PressKey(key);
                    Step();
                    return "key " + key;
                case "wait":
                    if (a.Length != 1) return Usage("wait SECONDS");
                    int n = Frames(Num(a[0]));
                    for (int i = 0; i < n; i++) Step();
                    return "waited " + n + " frames";
                case "screen": return ScreenText();
                case "world": return WorldText(a.Length > 0 ? a[0] : null);
                case "quit": Quit = true; return "bye";
                default: return "unknown command: " + verb;
            }
        }

        class HostError : Exception
        {
            public HostError(string message) : base(message) { }
        }

        static string Usage(string form) => "usage: " + form;

        static float Num(string s)
        {
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) throw new HostError("not a number: " + s);
            return f;
        }

        static int Frames(float seconds) => (int)Math.Round(seconds * 30f);

        static void Step()
        {
            Engine.Frame();
            Input.EndFrame();
        }

        // ---- UI pointer ----

        static Camera UiCamera()
        {
            GameObject go = GameObject.Find("UICamera");
            return go != null ? go.GetComponent<Camera>() : null;
        }

        // The UI lives in screen space (see RectTransformUtility): its x, y are the screen point.
        static Vector2 ScreenPoint(GameObject go) => go.transform.position;

        static PointerEventData Pointer(Vector2 point, GameObject over) => new PointerEventData
        {
            position = point,
            pointerEnter = over,
            pointerCurrentRaycast = new RaycastResult { gameObject = over },
            pressEventCamera = UiCamera(),
        };

        // Calls the handlers of the nearest object from go upward that has any, logging what they
        // throw, as Unity's events do.
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                T[] hs = t.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToArray();
                if (hs.Length == 0) continue;
                foreach (T h in hs)
                {
                    try { call(h); }
                    catch (Exception e) { Debug.LogError(h.GetType().Name + ": " + e); }
                }
                return;
            }
        }

        static void Press(GameObject ui, Vector2 point)
        {
            EventSystem.pointerOver = ui;
            Input.Press(point);
            if (ui != null) Send<IPointerDownHandler>(ui, h => h.OnPointerDown(Pointer(point, ui)));
            Step();
        }

        static void Release(GameObject ui, Vector2 point, bool click)
        {
            Input.Release();
            if (ui != null)
            {
                Send<IPointerUpHandler>(ui, h => h.OnPointerUp(Pointer(point, ui)));
                if (click) Send<IPointerClickHandler>(ui, h => h.OnPointerClick(Pointer(point, ui)));
            }
            Step();
            EventSystem.pointerOver = null;
        }

        static string OnUi(string path, bool down, bool up, bool click)
        {
            // The target is found by name in the open windows, not by a raycast at a screen point,
            // so a sibling drawn over it in the same window does not take the touch as it would in
            // Unity.
            GameObject go = Find(path, out string why);
            if (go == null) return why;
            // A graphic that is not a raycast target lets the touch through, as Unity's raycaster does.
            Graphic g = go.GetComponent<Graphic>();
            // Only the named object's own Graphic is checked, so an object with no Graphic at all
            // still takes the touch; Unity's GraphicRaycaster hits only graphics that are raycast
            // targets.
            if (g != null && !g.raycastTarget) return path + " is not a raycast target";
            Vector2 p = ScreenPoint(go);
            if (down) Press(go, p);
            if (up) Release(go, p, click);
            return (click ? "clicked " : down ? "down on " : "up on ") + path;
        }

        static string Drag(string path, string[] target)
        {
            GameObject go = Find(path, out string why);
            if (go == null) return why;
            GameObject over = null;
            Vector2 p;
            if (target[0] == "world")
            {
                if (target.Length != 3) return Usage("drag PATH world X Z");
                if (Camera.main == null) return "no main camera";
                p = Camera.main.WorldToScreenPoint(new Vector3(Num(target[1]), 0f, Num(target[2])));
            }
            else
            {
                over = Find(target[0], out why);
                if (over == null) return why;
                p = ScreenPoint(over);
            }
            Vector2 from = ScreenPoint(go);
            // Begin, drag and end are sent in one go with no press or release, the drag jumps
            // straight to the end point, and no drop handler is called on the target; in Unity a
            // drag needs a held pointer moved past the drag threshold and ends with a drop on the
            // object under it.
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(Pointer(from, go)));
            if (Input.GetMouseButton(0)) Input.Move(p);
            Send<IDragHandler>(go, h => h.OnDrag(Pointer(p, over)));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(Pointer(p, over)));
            Step();
            return "dragged " + path + " to " + string.Join(" ", target);
        }

        // ---- world touch ----

        // With an end point the finger then moves there over a few frames and is released there.
        static string Touch(string xs, string zs, string seconds, string[] to)
        {
            if (Camera.main == null) return "no main camera";
            float x = Num(xs), z = Num(zs);
            Vector2 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
            UIWindowBase box = Blocker();
            GameObject blocker = box == null ? null : box.m_bgMask != null && box.m_bgMask.activeInHierarchy ? box.m_bgMask : box.gameObject;
            Press(blocker, p);
            int n = Frames(Num(seconds));
            for (int i = 0; i < n; i++) Step();
            Vector2 end = to.Length == 2 ? (Vector2)Camera.main.WorldToScreenPoint(new Vector3(Num(to[0]), 0f, Num(to[1]))) : p;
            for (int i = 1; i <= 5 && to.Length == 2; i++)
            {
                Input.Move(Vector2.Lerp(p, end, i / 5f));
                Step();
            }
            Release(blocker, end, true);
            return (n == 0 ? "tapped " : "held ") + x.ToString(CultureInfo.InvariantCulture) + " " + z.ToString(CultureInfo.InvariantCulture)
                + " at screen " + Fmt(p.x) + " " + Fmt(p.y) + (to.Length == 2 ? " to " + to[0] + " " + to[1] : "") + (blocker != null ? ", on " + blocker.name : "");
        }

        static string Stick(float x, float y)
        {
            ETCJoystick j = Object.FindObjectOfType<ETCJoystick>();
            if (j == null) return "no joystick";
            if (j.thumb == null) return "the joystick has no thumb";
            UIWindowBase box = Blocker();
            if (box != null) return "blocked by " + box.GetType().Name;
            bool on = x != 0f || y != 0f;
            j.thumb.anchoredPosition = new Vector2(x, y) * 100f;
            if (on != j.isTouch) (on ? j.onTouchStart : j.onTouchUp).Invoke();
            j.isTouch = j.isOnDrag = on;
            Step();
            return on ? "stick " + Fmt(x) + " " + Fmt(y) : "stick released";
        }

        static string Type(string path, string text)
        {
            GameObject go = Find(path, out string why);
            if (go == null) return why;
            InputField f = go.GetComponent<InputField>();
            if (f == null) return path + " has no InputField";
            f.text = text;
            f.onEndEdit.Invoke(f.text);
            Step();
            return "typed into " + path;
        }

        // ---- finding UI objects ----

        static bool Blocks(UIWindowBase w) =>
            w.GetType().Name == "MessageBoxWindow" || (w.m_bgMask != null && w.m_bgMask.activeInHierarchy);

        // The top window that takes every touch, if any is open.
        static UIWindowBase Blocker() => UIManager.WindowsTopFirst.FirstOrDefault(Blocks);

        static GameObject Find(string path, out string why)
        {
            string[] segs = path.Split('/');
            foreach (UIWindowBase w in UIManager.WindowsTopFirst)
            {
                GameObject at = w.gameObject;
                for (int i = 0; i < segs.Length && at != null; i++) at = Search(at.transform, segs[i], i == 0);
                if (at != null) { why = null; return at; }
                if (Blocks(w)) { why = "blocked by " + w.GetType().Name; return null; }
            }
            why = "nothing named " + path;
            return null;
        }

        static GameObject Search(Transform t, string name, bool self)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (self && (t.name == name || t.name == name + "(Clone)")) return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = Search(t.GetChild(i), name, true);
                if (found != null) return found;
            }
            return null;
        }

        // ---- printing ----

        static string Fmt(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static string ScreenText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (UIWindowBase w in UIManager.WindowsTopFirst)
            {
                sb.AppendLine("[" + w.GetType().Name + "]" + (Blocks(w) ? " (blocks below)" : ""));
                for (int i = 0; i < w.transform.childCount; i++) PrintUi(sb, w.transform.GetChild(i), 1);
            }
            foreach (string notice in GUIData.Shown) sb.AppendLine("notice \"" + notice + "\"");
            return sb.Length == 0 ? "no open window" : sb.ToString().TrimEnd();
        }

        static void PrintUi(StringBuilder sb, Transform t, int depth)
        {
            if (!t.gameObject.activeSelf) return;
            List<string> parts = new List<string>();
            Text text = t.GetComponent<Text>();
            if (text != null) parts.Add("\"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
            Button b = t.GetComponent<Button>();
            if (b != null) parts.Add(b.interactable ? "[button]" : "[button off]");
            Toggle tg = t.GetComponent<Toggle>();
            if (tg != null) parts.Add(tg.isOn ? "[toggle on]" : "[toggle off]");
            InputField f = t.GetComponent<InputField>();
            if (f != null) parts.Add("[input \"" + f.text + "\"]");
            Image img = t.GetComponent<Image>();
            if (img != null && img.sprite != null) parts.Add("<" + img.sprite.name + ">" + (img.fillAmount < 1f ? " fill " + Fmt(img.fillAmount) : ""));
            if (parts.Count > 0) sb.AppendLine(new string(' ', depth * 2) + t.name + " " + string.Join(" ", parts));
            for (int i = 0; i < t.childCount; i++) PrintUi(sb, t.GetChild(i), depth + 1);
        }

        static string WorldText(string tag)
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
                if (root.name != "UIRoot") PrintWorld(sb, root.transform, tag, true);
            return sb.Length == 0 ? "nothing" + (tag != null ? " tagged " + tag : "") : sb.ToString().TrimEnd();
        }

        // Without a tag: the roots and every tagged object; with one: the objects with that tag.
        static void PrintWorld(StringBuilder sb, Transform t, string tag, bool root)
        {
            if (!t.gameObject.activeSelf || t.GetComponent<UIWindowBase>() != null) return;
            string own = t.gameObject.tag;
            if (tag != null ? own == tag : root || own != "Untagged")
            {
                Vector3 p = t.position;
                sb.AppendLine(t.name + " #" + own + " (" + Fmt(p.x) + ", " + Fmt(p.y) + ", " + Fmt(p.z) + ")");
            }
            for (int i = 0; i < t.childCount; i++) PrintWorld(sb, t.GetChild(i), tag, false);
        }
    }
}
