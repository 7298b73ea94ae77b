// Stands in for the framework's window manager: builds windows from their layouts under UIRoot,
// keeps the open ones, and runs their open/close steps and animations.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UIManager
{
    public static Dictionary<string, List<UIWindowBase>> s_UIs = new Dictionary<string, List<UIWindowBase>>();
    public static Dictionary<string, List<UIWindowBase>> s_hideUIs = new Dictionary<string, List<UIWindowBase>>();

    static readonly List<UIWindowBase> s_open = new List<UIWindowBase>();
    static GameObject s_root;

    public static GameObject UIRoot
    {
        get
        {
            if (s_root == null)
            {
                s_root = new GameObject("UIRoot");
                s_root.AddComponent<Canvas>();
            }
            return s_root;
        }
    }

    public static IEnumerable<UIWindowBase> WindowsTopFirst =>
        Enumerable.Reverse(s_open).Where(w => w != null && w.gameObject.activeInHierarchy).ToList();

    public static void Reset()
    {
        s_UIs.Clear();
        s_hideUIs.Clear();
        s_open.Clear();
        s_root = null;
        AudioPlayManager.Reset();
    }

    public static T OpenUIWindow<T>(UICallBack callback = null, params object[] objs) where T : UIWindowBase
    {
        return (T)OpenUIWindow(typeof(T).Name, callback, objs);
    }

    public static UIWindowBase OpenUIWindow(string UIName, UICallBack callback = null, params object[] objs)
    {
        UIWindowBase window = LayoutReader.Create(UIName, UIRoot.transform).GetComponent<UIWindowBase>();
        if (!s_UIs.TryGetValue(UIName, out List<UIWindowBase> list))
        {
            list = new List<UIWindowBase>();
            s_UIs[UIName] = list;
        }
        list.Add(window);
        s_open.Add(window);
        window.OnOpen();
        window.StartCoroutine(window.EnterAnim(null, callback, objs));
        return window;
    }

    public static void CloseUIWindow<T>(bool is_play_hide_anim = true, UICallBack callback = null, params object[] objs) where T : UIWindowBase
    {
        if (s_UIs.TryGetValue(typeof(T).Name, out List<UIWindowBase> list) && list.Count > 0)
        {
            CloseUIWindow(list[list.Count - 1], is_play_hide_anim, callback, objs);
        }
    }

    public static void CloseUIWindow(UIWindowBase UI, bool isPlayAnim = true, UICallBack callback = null, params object[] objs)
    {
        if (!s_open.Remove(UI))
        {
            return;
        }
        if (s_UIs.TryGetValue(UI.name, out List<UIWindowBase> list))
        {
            list.Remove(UI);
            if (list.Count == 0)
            {
                s_UIs.Remove(UI.name);
            }
        }
        callback = callback ?? ((window, args) => DestroyUI(window));
        if (isPlayAnim && UI.gameObject.activeInHierarchy)
        {
            UI.StartCoroutine(UI.ExitAnim(null, callback, objs));
        }
        else
        {
            callback(UI, objs);
        }
    }

    public static void DestroyUI(UIWindowBase UI)
    {
        CloseUIWindow(UI, false, (window, args) => { });
        Object.Destroy(UI.gameObject);
    }
}
