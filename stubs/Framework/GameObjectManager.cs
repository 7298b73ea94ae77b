// Stands in for the framework's object factory: instances of layouts (by name) or of templates,
// under a parent.
using UnityEngine;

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
        GameObject go = CreateGameObject(name, parent);
        go.SetActive(isSetActive);
        callback?.Invoke(go);
    }
}
