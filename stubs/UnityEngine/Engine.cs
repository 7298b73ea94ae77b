// Stand-in for Unity's player loop: frames, messages, coroutines, Invoke, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Eps = 1e-5;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double at)> pending = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static int prefabDepth;
        internal static double clock;

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        sealed class Scope : IDisposable
        {
            bool closed;

            public void Dispose()
            {
                if (closed || prefabDepth == 0) return;
                closed = true;
                prefabDepth--;
            }
        }

        public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && o.tf.parentT is null).ToArray();

        internal static bool InPrefabScope => prefabDepth > 0;

        // Objects created inside the scope are prefab assets: outside the scene, no messages.
        public static IDisposable PrefabScope()
        {
            prefabDepth++;
            return new Scope();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed).ToArray();

        internal static void Register(GameObject g)
        {
            if (!g.isAsset) objects.Add(g);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pending.Clear();
            prefabDepth = 0;
            clock = 0;
            Time.Restart();
            PlayerPrefs.Load();
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed)) Random.InitState(seed);
        }

        public static void Frame()
        {
            Time.Advance();
            StartNew();
            foreach (Component c in Live())
                if (c.live && c.started) Call(c, "Update");
            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine co in coroutines.ToArray())
                if (Ready(co)) Step(co);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!i.owner) invokes.Remove(i);
                else if (i.due <= clock + Eps && invokes.Remove(i)) Call(i.owner, i.method);
            }
            foreach (Component c in Live())
                if (c.live && c.started) Call(c, "LateUpdate");
            // Components made this frame start before their first physics step, as in Unity.
            StartNew();
            // Trigger messages come once per frame here, after LateUpdate and before end-of-frame
            // coroutines; Unity runs physics and its trigger messages before Update, on the fixed
            // time step.
            Physics.StepTriggers();
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && Alive(co)) Step(co);
            for (int k = 0; k < pending.Count;)
            {
                if (pending[k].at > clock + Eps) { k++; continue; }
                Object o = pending[k].obj;
                pending.RemoveAt(k);
                DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void StartNew()
        {
            foreach (Component c in Live())
                if (c.live && !c.started) { c.started = true; Call(c, "Start"); }
        }

        static List<Component> Live()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy) list.AddRange(g.components);
            return list;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            methods[(type, name, argc)] = found;
            return found;
        }

        // Calls a Unity message (public or private, own or inherited) on one component; errors are logged.
        public static void SendMessageTo(Component c, string method, params object[] args) => Call(c, method, args);

        internal static void Call(Component c, string method, object[] args = null)
        {
            MethodInfo m = FindMethod(c.GetType(), method, args?.Length ?? 0);
            if (m == null) return;
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // Update included; Unity allows this only for Start and a few other messages and
                // reports an error for Update.
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(c.GetType().Name + "." + method + ": " + e.InnerException);
            }
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.live && !c.destroyed && Enabled(c) && c.go.activeInHierarchy) { c.live = true; Call(c, "OnEnable"); }
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (Transform t in g.tf.children.ToArray())
                if (t.go.activeSelf && g.activeInHierarchy) Activate(t.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.live) { c.live = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform t in g.tf.children.ToArray())
                if (t.go.activeSelf) Deactivate(t.go);
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (g.isAsset || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now && !wasActive) Activate(g);
            else if (!now && wasActive) Deactivate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go is null || b.go.isAsset || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.go.isAsset || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb) && match(co)) co.done = true;
        }

        static bool Alive(Coroutine co)
        {
            if (co.owner && co.owner.go.activeInHierarchy) return true;
            co.done = true;
            return false;
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || !Alive(co)) return false;
            switch (co.wait)
            {
                case Coroutine.Wait.Frame: return Time.frameCount > co.frame;
                case Coroutine.Wait.Seconds: return Time.frameCount > co.frame && clock + Eps >= co.resumeAt;
                case Coroutine.Wait.Routine: return co.waitFor.done;
                default: return false;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    co.done = true;
                    Debug.LogError(co.owner.GetType().Name + " coroutine: " + ex);
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                co.frame = Time.frameCount;
                switch (e.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done) continue;
                        co.wait = Coroutine.Wait.Routine;
                        co.waitFor = other;
                        return;
                    case WaitForSeconds w:
                        co.wait = Coroutine.Wait.Seconds;
                        co.resumeAt = clock + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.wait = Coroutine.Wait.EndOfFrame;
                        return;
                    // Any value not matched above, null included, resumes on the next frame here;
                    // in Unity, a WaitForFixedUpdate or an AsyncOperation would instead wait for
                    // the fixed step or for the operation to finish.
                    default:
                        co.wait = Coroutine.Wait.Frame;
                        return;
                }
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time)
        {
            // Call looks the method up only when it comes due, and a name the owner lacks is then
            // skipped in silence; Unity instead logs that the Invoke couldn't be called.
            invokes.Add(new Invocation { owner = mb, method = method, due = clock + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, mb) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, mb) && i.method == method);
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!(obj is null)) pending.Add((obj, clock + t));
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (!g.isAsset && g.activeInHierarchy) Deactivate(g);
                Kill(g, !g.isAsset);
                g.tf.parentT?.children.Remove(g.tf);
            }
            else if (o is Transform)
                Debug.LogError("Can't destroy the Transform of '" + o.name + "'; destroy its GameObject.");
            else if (o is Component c)
            {
                if (c.live) { c.live = false; Call(c, "OnDisable"); }
                if (c.awoken && !c.go.isAsset) Call(c, "OnDestroy");
                c.go.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g, bool messages)
        {
            foreach (Transform t in g.tf.children.ToArray()) Kill(t.go, messages);
            foreach (Component c in g.components.ToArray())
            {
                if (messages && c.awoken) Call(c, "OnDestroy");
                Forget(c);
            }
            g.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            c.live = false;
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb, co => true);
            CancelInvoke(mb, null);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject g) return Clone(g, parent, map);
            if (original is Component c)
            {
                Clone(c.go, parent, map);
                return (Object)map[c];
            }
            Object copy = original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (object o in map.Values.ToArray())
                if (o is Component c && !(c is Transform)) FixFields(c, c.GetType(), map);
            Transform rt = root.tf;
            if (parent is null)
            {
                rt.localPosition = src.tf.position;
                rt.localRotation = src.tf.rotation;
            }
            else
            {
                rt.parentT = parent;
                parent.children.Add(rt);
            }
            if (root.isAsset) return root;
            RegisterTree(root);
            if (root.activeInHierarchy) Activate(root);
            return root;
        }

        static void RegisterTree(GameObject g)
        {
            objects.Add(g);
            foreach (Transform t in g.tf.children) RegisterTree(t.go);
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.SetActiveSilently(src.activeSelf);
            map[src] = g;
            foreach (Component c in src.components)
            {
                Component n = (Component)c.Copy();
                n.go = g;
                n.awoken = n.started = n.live = false;
                if (n is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentT = null;
                    t.awoken = true;
                    g.tf = t;
                }
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.tf.children)
            {
                Transform ct = CloneTree(child.go, map).tf;
                ct.parentT = g.tf;
                g.tf.children.Add(ct);
            }
            return g;
        }

        // Points fields at the copies of objects inside the copied tree; collections and
        // serializable/engine data get their own copies, anything else is shared as it is.
        static void FixFields(object obj, Type type, Dictionary<object, object> map)
        {
            // Every instance field below Component is walked, private and [NonSerialized] ones
            // included, and re-pointed or copied; Unity's Instantiate carries over only serialized
            // fields and leaves the others as the constructor sets them.
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(obj);
                    object n = CopyValue(v, map);
                    if (!ReferenceEquals(v, n)) f.SetValue(obj, n);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object || t.IsValueType || v is string || v is Delegate || v is YieldInstruction) return v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            // Dictionaries get their own copy here, though Unity's serializer skips dictionary
            // fields.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                map[v] = dict;
                foreach (DictionaryEntry e in (IDictionary)v) dict[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return dict;
            }
            string ns = t.Namespace ?? "";
            if (t.Assembly == typeof(Engine).Assembly && (t.IsDefined(typeof(SerializableAttribute), false) || ns.StartsWith("UnityEngine") || ns.StartsWith("Spine")))
            {
                object copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                FixFields(copy, t, map);
                return copy;
            }
            // An object of any other class is shared by the original and the clone; Unity's
            // serializer skips such a field, so a Unity clone gets the value its own initializer
            // gives.
            return v;
        }
    }
}
