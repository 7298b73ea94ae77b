// Stands in for Path-o-logical's SpawnPool: instances built from layouts (LayoutReader), reused
// after Despawn. Its group is a scene object named after the pool that holds the instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool
    {
        readonly List<(string prefab, Transform instance)> spawned = new List<(string prefab, Transform instance)>();
        readonly List<(string prefab, Transform instance)> despawned = new List<(string prefab, Transform instance)>();
        Transform group;

        public SpawnPool(string poolName)
        {
            this.poolName = poolName;
        }

        public string poolName { get; }

        /// <summary>
        /// Made on first use as a new scene object; in Path-o-logical's SpawnPool the pool is
        /// itself a component, and its group is that component's own transform.
        /// </summary>
        Transform Group
        {
            get
            {
                if (group == null) group = new GameObject(poolName).transform;
                return group;
            }
        }

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(d => d.instance == null);
            spawned.RemoveAll(d => d.instance == null);
            int found = despawned.FindIndex(d => d.prefab == prefabName);
            Transform instance;
            if (found < 0)
            {
                instance = LayoutReader.Create(prefabName, Group).transform;
            }
            else
            {
                instance = despawned[found].instance;
                despawned.RemoveAt(found);
                instance.parent = Group;
            }
            instance.position = Vector3.zero;
            instance.rotation = Quaternion.identity;
            instance.gameObject.SetActive(true);
            spawned.Add((prefabName, instance));
            return instance;
        }

        public bool IsSpawned(Transform instance)
        {
            return IndexOf(spawned, instance) >= 0;
        }

        public void Despawn(Transform instance)
        {
            int index = IndexOf(spawned, instance);
            if (index < 0)
            {
                Debug.LogWarning($"SpawnPool {poolName}: {instance.name} was not spawned by this pool");
                return;
            }
            despawned.Add(spawned[index]);
            spawned.RemoveAt(index);
            instance.gameObject.SetActive(false);
            instance.parent = Group;
        }

        static int IndexOf(List<(string prefab, Transform instance)> list, Transform instance)
        {
            return list.FindIndex(d => ReferenceEquals(d.instance, instance));
        }
    }
}
