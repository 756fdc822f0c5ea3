// Stand-in for PoolManager (PathologicalGames): named SpawnPools that reuse despawned instances or
// instantiate the prefab from Resources/<pool name>/<prefab name>; an unknown pool name throws.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string poolName]
        {
            get
            {
                if (m_pools.TryGetValue(poolName, out SpawnPool p) && p) return p;
                throw new KeyNotFoundException("A pool with the name '" + poolName + "' not found.");
            }
        }
        internal void Add(SpawnPool p) { m_pools[p.poolName] = p; }
        internal void Remove(SpawnPool p) { if (m_pools.TryGetValue(p.poolName, out SpawnPool q) && q == p) m_pools.Remove(p.poolName); }
    }

    /// <summary>A scene component; its instances live under its transform.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<string, GameObject> m_prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<Transform, string> m_spawned = new Dictionary<Transform, string>();
        readonly Dictionary<string, List<Transform>> m_despawned = new Dictionary<string, List<Transform>>();

        void Awake()
        {
            if (poolName.Length == 0) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }
        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public Transform Spawn(string prefabName)
        {
            if (m_despawned.TryGetValue(prefabName, out var free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    Transform t = free[0]; free.RemoveAt(0);
                    Transform prefab = m_prefabs[prefabName].transform;
                    t.SetParent(transform, false);
                    t.localPosition = prefab.localPosition; t.localRotation = prefab.localRotation; t.localScale = prefab.localScale;
                    m_spawned[t] = prefabName;
                    t.gameObject.SetActive(true);
                    return t;
                }
            }
            if (!m_prefabs.TryGetValue(prefabName, out GameObject p))
            {
                p = Resources.Load<GameObject>(poolName + "/" + prefabName);
                if (p == null) { Debug.LogError(poolName + ": no prefab " + prefabName); return null; }
                m_prefabs[prefabName] = p;
            }
            GameObject go = Instantiate(p, transform);
            go.name = prefabName;
            m_spawned[go.transform] = prefabName;
            return go.transform;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null || !m_spawned.TryGetValue(instance, out string name)) { Debug.LogError(poolName + ": not spawned here: " + (instance ? instance.name : "null")); return; }
            m_spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            if (!m_despawned.TryGetValue(name, out var free)) m_despawned[name] = free = new List<Transform>();
            free.Add(instance);
        }
    }
}
