// Stands in for the framework's asset loader: prefabs come from their layouts, art (Sprite,
// SpriteAtlas, Material...) is a blank placeholder of the asked name.
using System;
using UnityEngine;

public static class ResourceManager
{
    public static T Load<T>(string name)
    {
        if (typeof(T) == typeof(GameObject))
        {
            return (T)(object)LayoutReader.Load(name);
        }
        return (T)Activator.CreateInstance(typeof(T), name);
    }
}
