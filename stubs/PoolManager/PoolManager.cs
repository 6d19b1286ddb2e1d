// Stand-in for PathologicalGames' PoolManager and SpawnPool: pools by name handing out preloaded instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The pools of the scene by pool name.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The name it is registered under; the GameObject's name when left empty.</summary>
        public string poolName = string.Empty;

        private readonly List<Transform> _instances = new List<Transform>();
        private readonly Dictionary<Transform, Vector3> _home = new Dictionary<Transform, Vector3>();
        private readonly List<Transform> _spawned = new List<Transform>();

        protected void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools[poolName] = this;
        }

        protected void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        /// <summary>Preloads an instance, kept inactive under the pool and handed out by its name, each time from the place it had here.</summary>
        public void Add(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            _home[instance] = instance.localPosition;
            _instances.Add(instance);
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab.name);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = Take(prefab.name);
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public Transform Spawn(string prefabName)
        {
            Transform instance = Take(prefabName);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            _spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.parent = transform;
        }

        public void DespawnAll()
        {
            foreach (Transform instance in _spawned.ToArray())
            {
                Despawn(instance);
            }
        }

        /// <summary>A free instance of that name, or else the one of that name spawned longest ago.</summary>
        private Transform Take(string prefabName)
        {
            Transform instance = _instances.Find(t => t.name == prefabName && !_spawned.Contains(t));
            if (instance == null)
            {
                instance = _spawned.Find(t => t.name == prefabName);
                if (instance == null)
                {
                    throw new System.InvalidOperationException("pool " + poolName + " holds no instance named " + prefabName);
                }
                Despawn(instance);
            }
            _spawned.Add(instance);
            instance.localPosition = _home[instance];
            return instance;
        }
    }
}
