using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Short notices for the player (items gained, shop messages), each up for its showTime seconds
/// of game time; the screen shows those still up, a top one first, then oldest to newest.
/// </summary>
public static class GUIData
{
    private static readonly List<KeyValuePair<string, float>> notices = new List<KeyValuePair<string, float>>();

    public static IEnumerable<string> Shown => notices.Where(n => n.Value > Time.time).Select(n => n.Key).ToArray();

    /// <summary>
    /// A new game world starts with no notices.
    /// </summary>
    public static void Reset()
    {
        notices.Clear();
    }

    /// <summary>
    /// isTop puts the notice above the others.
    /// </summary>
    public static void AddNotifyData(string text, float showTime = 1.5f, bool isTop = false)
    {
        notices.RemoveAll(n => n.Value <= Time.time);
        notices.Insert(isTop ? 0 : notices.Count, new KeyValuePair<string, float>(text, Time.time + showTime));
        Debug.Log("Notify: " + text);
    }
}
