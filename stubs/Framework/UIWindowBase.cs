// Stands in for the framework's window base class: parts found by name in the window's tree,
// click listeners on parts, and the open/close animation hooks that UIManager runs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void UICallBack(UIWindowBase UI, params object[] objs);
public delegate void UIAnimCallBack(UIWindowBase UI);

public class UIWindowBase : MonoBehaviour
{
    readonly Dictionary<string, GameObject> m_parts = new Dictionary<string, GameObject>();

    public GameObject m_bgMask => FindPart("m_bgMask");

    public GameObject m_uiRoot => FindPart("m_uiRoot") ?? gameObject;

    public virtual void OnOpen() { }

    public virtual void OnRefresh() { }

    public virtual IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete?.Invoke(this);
        callBack?.Invoke(this, objs);
        yield break;
    }

    public virtual IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete?.Invoke(this);
        callBack?.Invoke(this, objs);
        yield break;
    }

    public GameObject GetGameObject(string name)
    {
        GameObject go = FindPart(name);
        if (go == null)
        {
            throw new ArgumentException(this.name + " has no part " + name);
        }
        return go;
    }

    public Text GetText(string name) => GetGameObject(name).GetComponent<Text>();
    public Image GetImage(string name) => GetGameObject(name).GetComponent<Image>();
    public RectTransform GetRectTransform(string name) => GetGameObject(name).GetComponent<RectTransform>();
    public Button GetButton(string name) => GetGameObject(name).GetComponent<Button>();
    public InputField GetInputField(string name) => GetGameObject(name).GetComponent<InputField>();
    public ScrollRect GetScrollRect(string name) => GetGameObject(name).GetComponent<ScrollRect>();
    public Toggle GetToggle(string name) => GetGameObject(name).GetComponent<Toggle>();

    public void AddOnClickListener(string buttonName, InputEventHandle<InputUIOnClickEvent> callback, string parm = null)
    {
        GameObject go = GetGameObject(buttonName);
        UIClickListener listener = go.GetComponent<UIClickListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIClickListener>();
        }
        listener.Add(buttonName, callback, parm);
    }

    public void RemoveOnClickListener(string buttonName, InputEventHandle<InputUIOnClickEvent> callback, string parm = null)
    {
        UIClickListener listener = GetGameObject(buttonName).GetComponent<UIClickListener>();
        if (listener != null)
        {
            listener.Remove(callback);
        }
    }

    GameObject FindPart(string name)
    {
        if (m_parts.TryGetValue(name, out GameObject go) && go != null)
        {
            return go;
        }
        Transform t = Search(transform, name);
        go = t == null ? null : t.gameObject;
        m_parts[name] = go;
        return go;
    }

    static Transform Search(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name)
            {
                return c;
            }
            Transform found = Search(c, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
