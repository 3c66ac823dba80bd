// Stand-in for the PoolManager spawn-pool package (PathologicalGames): a working pool that reuses
// despawned instances of its prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        internal readonly Transform prefab;
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<string, PrefabPool> _prefabPools = new Dictionary<string, PrefabPool>();
        private readonly Dictionary<Transform, PrefabPool> _spawned = new Dictionary<Transform, PrefabPool>();

        /// <summary>How many instances are spawned now.</summary>
        public int Count { get { return _spawned.Count; } }

        public void CreatePrefabPool(PrefabPool prefabPool) { _prefabPools[prefabPool.prefab.name] = prefabPool; }

        /// <summary>A despawned instance of the named prefab if there is one, else a new one, active under the pool.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool = _prefabPools[prefabName];
            Transform instance;
            if (0 < prefabPool.despawned.Count)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            else
            {
                instance = ((GameObject)Instantiate(prefabPool.prefab.gameObject)).transform;
                instance.SetParent(transform, false);
            }
            _spawned.Add(instance, prefabPool);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool;
            if (false == _spawned.TryGetValue(instance, out prefabPool)) return;
            _spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            prefabPool.despawned.Add(instance);
        }

        /// <summary>Despawns after the given seconds of scaled time.</summary>
        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform instance in new List<Transform>(_spawned.Keys)) Despawn(instance);
        }
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        /// <summary>Adds a SpawnPool to owner under this name.</summary>
        public SpawnPool Create(string poolName, GameObject owner)
        {
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            this[poolName] = pool;
            return pool;
        }
    }

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
