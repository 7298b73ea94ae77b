// Stands in for the framework's object factory: instances of layouts (by name) or of templates,
// under a parent; the pool's asynchronous load hands its object over on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public delegate void CallBack<T>(T arg);

public static class GameObjectManager
{
    public static GameObject CreateGameObject(string name, GameObject parent = null)
    {
        return LayoutReader.Create(name, parent == null ? null : parent.transform);
    }

    public static GameObject CreateGameObject(GameObject prefab, GameObject parent = null)
    {
        return parent == null ? Object.Instantiate(prefab) : Object.Instantiate(prefab, parent.transform);
    }

    public static void CreateGameObjectByPoolAsync(string name, CallBack<GameObject> callback, GameObject parent = null, bool isSetActive = true)
    {
        GameObject root = UIManager.UIRoot;
        PoolLoader loader = root.GetComponent<PoolLoader>() ?? root.AddComponent<PoolLoader>();
        loader.loads.Add(() =>
        {
            // A parent destroyed while loading (a game left) takes the load with it.
            if (parent is object && parent == null)
            {
                return;
            }
            GameObject go = CreateGameObject(name, parent);
            go.SetActive(isSetActive);
            callback?.Invoke(go);
        });
    }
}

public class PoolLoader : MonoBehaviour
{
    public readonly List<Action> loads = new List<Action>();

    void Update()
    {
        Action[] now = loads.ToArray();
        loads.Clear();
        foreach (Action load in now)
        {
            load();
        }
    }
}
