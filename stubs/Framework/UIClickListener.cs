// Stands in for the framework's click proxy: AddOnClickListener puts this on a window part, and a
// pointer click on the part calls every handler registered for it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public delegate void InputEventHandle<T>(T inputEvent);

public class InputUIOnClickEvent
{
    public string m_compName;
    public string m_pram;
}

public class UIClickListener : MonoBehaviour, IPointerClickHandler
{
    class Entry { public GameObject owner; public string name; public InputEventHandle<InputUIOnClickEvent> handler; public string parm; }

    readonly List<Entry> m_entries = new List<Entry>();

    public void Add(string name, InputEventHandle<InputUIOnClickEvent> handler, string parm)
    {
        if (!m_entries.Exists(e => e.owner == gameObject && e.handler == handler && e.parm == parm))
        {
            m_entries.Add(new Entry { owner = gameObject, name = name, handler = handler, parm = parm });
        }
    }

    public void Remove(InputEventHandle<InputUIOnClickEvent> handler)
    {
        m_entries.RemoveAll(e => e.handler == handler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Selectable selectable = GetComponent<Selectable>();
        if (selectable != null && !selectable.interactable)
        {
            return;
        }
        foreach (Entry e in m_entries.ToArray())
        {
            // Entries copied along by Instantiate belong to the original part, as in Unity.
            if (m_entries.Contains(e) && e.owner == gameObject)
            {
                e.handler(new InputUIOnClickEvent { m_compName = e.name, m_pram = e.parm });
            }
        }
    }
}
