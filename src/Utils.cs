using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Shared helpers: child lookup by name, press animations, weighted random picks and sorting by
/// named fields.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Depth-first search of parent's descendants (parent itself excluded) for the first one named
    /// name; null when there is none.
    /// </summary>
    public static Transform FindRecursively(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindRecursively(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindBehaviour<T>(Transform parent, string name) where T : Component
    {
        Transform child = FindRecursively(parent, name);
        return child != null ? child.GetComponent<T>() : null;
    }

    //按下缩小
    public static void DownAnim(GameObject go)
    {
        AnimSystem.Scale(go, go.transform.localScale, Vector3.one * 0.9f, 0.1f);
    }

    //松开还原
    public static void UpAnim(GameObject go)
    {
        AnimSystem.Scale(go, go.transform.localScale, Vector3.one, 0.1f);
    }

    /// <summary>
    /// Index of one NPC picked with chance weight / total weight; 0 when no weight is positive.
    /// </summary>
    public static int RandomByWeight(List<NpcWeight> list)
    {
        return RandomItemByWeight(list.Select(n => n.weight).ToList());
    }

    /// <summary>
    /// Index picked with chance weights[i] / sum of weights; 0 when no weight is positive.
    /// </summary>
    public static int RandomItemByWeight(List<int> weights)
    {
        int total = weights.Where(w => w > 0).Sum();
        if (total <= 0)
        {
            return 0;
        }
        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            if (roll < weights[i])
            {
                return i;
            }
            roll -= weights[i];
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// Stable sort by the named public fields or properties, the first name deciding first;
    /// descending[i] orders fields[i] from high to low.
    /// </summary>
    public static List<T> MultySortByFields<T>(List<T> list, string[] fields, bool[] descending)
    {
        IOrderedEnumerable<T> sorted = null;
        for (int i = 0; i < fields.Length; i++)
        {
            Func<T, object> key = KeyOf<T>(fields[i]);
            bool desc = i < descending.Length && descending[i];
            if (sorted == null)
            {
                sorted = desc ? list.OrderByDescending(key) : list.OrderBy(key);
            }
            else
            {
                sorted = desc ? sorted.ThenByDescending(key) : sorted.ThenBy(key);
            }
        }
        return sorted == null ? list : sorted.ToList();
    }

    private static Func<T, object> KeyOf<T>(string name)
    {
        FieldInfo field = typeof(T).GetField(name);
        if (field != null)
        {
            return item => field.GetValue(item);
        }
        PropertyInfo property = typeof(T).GetProperty(name);
        if (property != null)
        {
            return item => property.GetValue(item);
        }
        throw new ArgumentException(typeof(T).Name + " has no field " + name);
    }
}
