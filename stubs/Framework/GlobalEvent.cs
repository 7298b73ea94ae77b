// Stands in for the framework's event bus: handlers keyed by any enum value, called with boxed
// arguments.
using System;
using System.Collections.Generic;

public delegate void EventHandle(params object[] args);

public static class GlobalEvent
{
    class Entry { public EventHandle handle; public bool once; }

    static readonly Dictionary<Enum, List<Entry>> s_events = new Dictionary<Enum, List<Entry>>();

    public static void Reset()
    {
        s_events.Clear();
    }

    public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
    {
        if (!s_events.TryGetValue(type, out List<Entry> list))
        {
            list = new List<Entry>();
            s_events[type] = list;
        }
        list.Add(new Entry { handle = handle, once = isUseOnce });
    }

    public static void RemoveEvent(Enum type)
    {
        if (s_events.TryGetValue(type, out List<Entry> list))
        {
            list.Clear();
        }
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        if (s_events.TryGetValue(type, out List<Entry> list))
        {
            list.RemoveAll(e => e.handle == handle);
        }
    }

    public static void DispatchEvent(Enum type, params object[] args)
    {
        if (!s_events.TryGetValue(type, out List<Entry> list))
        {
            return;
        }
        foreach (Entry e in list.ToArray())
        {
            if (!list.Contains(e))
            {
                continue;
            }
            if (e.once)
            {
                list.Remove(e);
            }
            e.handle(args);
        }
    }
}
