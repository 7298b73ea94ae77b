using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short notices for the player (items gained, shop messages). No window shows them, so each is
/// logged and kept in Notices, newest last.
/// </summary>
public static class GUIData
{
    public static readonly List<string> Notices = new List<string>();

    /// <summary>
    /// showTime is how long the notice is meant to stay up; isTop asks for it above other notices.
    /// Neither changes how it is kept here.
    /// </summary>
    public static void AddNotifyData(string text, float showTime = 1.5f, bool isTop = false)
    {
        Notices.Add(text);
        Debug.Log("Notify: " + text);
    }
}
