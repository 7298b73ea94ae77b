// Stands in for Unity's prefab assets: builds a prefab from its layout file
// Resources/Prefabs/<Name>.txt (objects, components, inspector fields) and instantiates it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class LayoutReader
{
    class Binding { public GameObject go; public string component, member, value, where; }

    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    static readonly Dictionary<string, GameObject> s_assets = new Dictionary<string, GameObject>();
    static Dictionary<string, Type> s_types;

    static string PathOf(string name) => Path.Combine(Resources.Root, "Prefabs", name + ".txt");

    public static GameObject Load(string name)
    {
        if (s_assets.TryGetValue(name, out GameObject asset) && asset != null)
        {
            return asset;
        }
        return File.Exists(PathOf(name)) ? Build(name, File.ReadAllLines(PathOf(name))) : null;
    }

    public static GameObject Create(string name, Transform parent = null)
    {
        GameObject asset = Load(name);
        if (asset == null)
        {
            throw new FileNotFoundException("No layout " + name, PathOf(name));
        }
        GameObject go = parent == null ? Object.Instantiate(asset) : Object.Instantiate(asset, parent);
        // Each instance takes the layout's name exactly; Unity's Instantiate instead names a copy
        // after its source with "(Clone)" appended.
        go.name = name;
        return go;
    }

    static GameObject Build(string name, string[] lines)
    {
        List<GameObject> path = new List<GameObject>();
        List<Binding> bindings = new List<Binding>();
        using (Engine.PrefabScope())
        {
            for (int i = 0; i < lines.Length; i++)
            {
                string where = name + ".txt line " + (i + 1);
                string text = lines[i].TrimEnd('\r', ' ', '\t');
                string line = text.TrimStart(' ');
                int depth = (text.Length - line.Length) / 2;
                if (line.Length == 0 || line.StartsWith("//"))
                {
                    continue;
                }
                if (depth > path.Count || (line[0] == '.' ? depth == 0 : depth == 0 && path.Count > 0))
                {
                    throw new FormatException(where + ": bad indentation");
                }
                int sep = line.IndexOf(line[0] == '.' ? '=' : ':');
                if (sep < 0)
                {
                    throw new FormatException(where + ": no " + (line[0] == '.' ? "'='" : "':'"));
                }
                if (line[0] == '.')
                {
                    string lhs = line.Substring(1, sep - 1).Trim();
                    int dot = lhs.IndexOf('.');
                    if (dot < 0)
                    {
                        throw new FormatException(where + ": expected .Component.field = value");
                    }
                    bindings.Add(new Binding
                    {
                        go = path[depth - 1], component = lhs.Substring(0, dot), member = lhs.Substring(dot + 1),
                        value = line.Substring(sep + 1).Trim(), where = where
                    });
                    continue;
                }
                string head = line.Substring(0, sep).Trim();
                bool inactive = head == "-" || head.EndsWith(" -");
                if (inactive)
                {
                    head = head.Substring(0, head.Length - 1).TrimEnd();
                }
                string tag = null;
                int hash = head.LastIndexOf(" #", StringComparison.Ordinal);
                if (hash >= 0)
                {
                    tag = head.Substring(hash + 2).Trim();
                    head = head.Substring(0, hash).TrimEnd();
                }
                GameObject go = new GameObject(head);
                path.RemoveRange(depth, path.Count - depth);
                if (depth > 0)
                {
                    go.transform.SetParent(path[depth - 1].transform, false);
                }
                path.Add(go);
                foreach (string component in line.Substring(sep + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Type type = FindType(component, where);
                    if (!typeof(Transform).IsAssignableFrom(type))
                    {
                        go.AddComponent(type);
                    }
                }
                if (tag != null)
                {
                    go.tag = tag;
                }
                if (inactive)
                {
                    go.SetActive(false);
                }
            }
        }
        if (path.Count == 0)
        {
            throw new FormatException(name + ".txt: no objects");
        }
        GameObject root = path[0];
        s_assets[name] = root;
        foreach (Binding b in bindings)
        {
            Bind(b, root);
        }
        return root;
    }

    static void Bind(Binding b, GameObject root)
    {
        object target = b.component == "GameObject" ? b.go : (object)b.go.GetComponent(FindType(b.component, b.where));
        if (target == null)
        {
            throw new FormatException(b.where + ": " + b.go.name + " has no " + b.component);
        }
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(b.member, Members);
            PropertyInfo property = t.GetProperty(b.member, Members);
            if ((field != null ? field.GetValue(target) : property?.GetValue(target)) is UnityEngine.Events.UnityEventBase unityEvent)
            {
                // `path:Component.Method[(argument)]`, a persistent call wired in the inspector.
                string[] call = b.value.TrimEnd(')').Split(':', '(');
                int dot = call[1].LastIndexOf('.');
                unityEvent.persistentCalls.Add(new UnityEngine.Events.PersistentCall
                {
                    target = Find(call[0], root, b.where).GetComponent(FindType(call[1].Substring(0, dot), b.where)),
                    method = call[1].Substring(dot + 1),
                    argument = call.Length > 2 ? call[2] : null
                });
                return;
            }
            if (field != null)
            {
                field.SetValue(target, Value(b.value, field.FieldType, root, b.where));
                return;
            }
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, Value(b.value, property.PropertyType, root, b.where));
                return;
            }
        }
        throw new FormatException(b.where + ": " + b.component + " has no field " + b.member);
    }

    static object Value(string value, Type type, GameObject root, string where)
    {
        Type element = type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        if (element != null)
        {
            string[] parts = value.Length == 0 ? new string[0] : value.Split(',').Select(p => p.Trim()).ToArray();
            IList list = type.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < parts.Length; i++)
            {
                object item = Value(parts[i], element, root, where);
                if (type.IsArray)
                {
                    list[i] = item;
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }
        if (type == typeof(string))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
        {
            float[] f = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return type == typeof(Vector2) ? new Vector2(f[0], f[1])
                : type == typeof(Vector3) ? new Vector3(f[0], f[1], f[2]) : (object)new Color(f[0], f[1], f[2], f[3]);
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Find(value, root, where);
            if (type == typeof(GameObject))
            {
                return go;
            }
            Component c = go.GetComponent(type);
            if (c == null)
            {
                throw new FormatException(where + ": " + value + " has no " + type.Name);
            }
            return c;
        }
        // Art placeholders (Sprite, Material, AudioClip...) are made from their name.
        return Activator.CreateInstance(type, value);
    }

    static GameObject Find(string path, GameObject root, string where)
    {
        if (path.StartsWith("@"))
        {
            return Load(path.Substring(1)) ?? throw new FormatException(where + ": no layout " + path.Substring(1));
        }
        Transform t = root.transform;
        if (path != ".")
        {
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                for (int i = 0; i < t.childCount && next == null; i++)
                {
                    if (t.GetChild(i).name == part)
                    {
                        next = t.GetChild(i);
                    }
                }
                t = next ?? throw new FormatException(where + ": no object " + path);
            }
        }
        return t.gameObject;
    }

    static Type FindType(string name, string where)
    {
        if (s_types == null)
        {
            s_types = new Dictionary<string, Type>();
            foreach (Type t in typeof(LayoutReader).Assembly.GetTypes()
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsGenericTypeDefinition)
                .OrderBy(t => t.Namespace == null ? 1 : t.Namespace.StartsWith("UnityEngine") ? 0 : 2))
            {
                if (!s_types.ContainsKey(t.Name))
                {
                    s_types[t.Name] = t;
                }
            }
        }
        return s_types.TryGetValue(name, out Type type) ? type : throw new FormatException(where + ": unknown component " + name);
    }
}
