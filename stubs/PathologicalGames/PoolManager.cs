// Stands in for Path-o-logical's PoolManager: the static table of named spawn pools.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        public static void Reset()
        {
            Pools.Clear();
        }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                if (pools.TryGetValue(poolName, out SpawnPool pool)) return pool;
                throw new KeyNotFoundException($"A Pool with the name '{poolName}' not found.");
            }
        }

        public SpawnPool Create(string poolName)
        {
            if (!pools.TryGetValue(poolName, out SpawnPool pool))
                pools[poolName] = pool = new SpawnPool(poolName);
            return pool;
        }

        internal void Clear()
        {
            pools.Clear();
        }
    }
}
