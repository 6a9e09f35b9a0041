using System;
using System.Collections.Generic;
using CustomMessage;
using UnityEngine;

namespace CustomPool
{
    public enum PoolName
    {
        PoolAllScene,
        PoolEfx,
        PoolEnemy,
        PoolItem
    }

    public enum PoolKey
    {
        Efx_Player_ColGround,
        Efx_Player_DoubleJump,
        Efx_HorseMan_Die,
        Efx_Medusa_Die,
        HorseManBossSkill1,
        LilithSkill1,
        LilithSkill2,
        EnemyUnit,
        EnemyTrap,
        SoulBox,
        Coin,
        Magnet,
        Shield
    }

    public class PoolManager : MonoBehaviour
    {
        [Serializable]
        public class PoolPrefab
        {
            public PoolName poolName;
            public PoolKey poolKey;
            public GameObject prefab;
        }

        #region Variables

        public List<PoolPrefab> listPoolPrefab = new List<PoolPrefab>();

        private static readonly Dictionary<PoolName, Pool> _dicPool = new Dictionary<PoolName, Pool>();

        #endregion

        #region Static Method

        public static Pool GetPool(PoolName poolName)
        {
            Pool pool;
            if (!_dicPool.TryGetValue(poolName, out pool))
            {
                pool = new Pool(poolName);
                _dicPool.Add(poolName, pool);
            }

            return pool;
        }

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            for (int i = 0; i < listPoolPrefab.Count; i++)
            {
                GetPool(listPoolPrefab[i].poolName).AddPrefab(listPoolPrefab[i].poolKey, listPoolPrefab[i].prefab, transform);
            }

            MessageManager.AddListener<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, OnPoolGameObjectDespawn);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, OnPoolGameObjectDespawn);

            for (int i = 0; i < listPoolPrefab.Count; i++)
            {
                GetPool(listPoolPrefab[i].poolName).RemovePrefab(listPoolPrefab[i].poolKey, listPoolPrefab[i].prefab);
            }
        }

        #endregion

        #region Private Method

        private void OnPoolGameObjectDespawn(PoolKey poolKey, Transform item)
        {
            for (int i = 0; i < listPoolPrefab.Count; i++)
            {
                if (listPoolPrefab[i].poolKey == poolKey)
                {
                    GetPool(listPoolPrefab[i].poolName).Despawn(poolKey, item);
                }
            }
        }

        #endregion
    }

    public class Pool
    {
        private class PoolEntry
        {
            public GameObject prefab;
            public Transform parent;
            public readonly List<Transform> items = new List<Transform>();
            // copies handed out inactive, until their caller activates them or they are despawned
            public readonly HashSet<Transform> handedOut = new HashSet<Transform>();
        }

        #region Variables

        private readonly Dictionary<PoolKey, PoolEntry> _dicEntry = new Dictionary<PoolKey, PoolEntry>();

        public PoolName poolName { get; private set; }

        #endregion

        public Pool(PoolName name)
        {
            poolName = name;
        }

        #region Public Method

        public void AddPrefab(PoolKey poolKey, GameObject prefab, Transform parent)
        {
            _dicEntry[poolKey] = new PoolEntry { prefab = prefab, parent = parent };
        }

        public void RemovePrefab(PoolKey poolKey, GameObject prefab)
        {
            PoolEntry entry;
            if (_dicEntry.TryGetValue(poolKey, out entry) && entry.prefab == prefab)
            {
                _dicEntry.Remove(poolKey);
            }
        }

        public Transform Spawn(PoolKey poolKey, Vector3 position, bool isActive)
        {
            PoolEntry entry;
            if (!_dicEntry.TryGetValue(poolKey, out entry) || entry.prefab == null)
            {
                Debug.LogWarning("Pool " + poolName + " has no prefab for " + poolKey);
                return null;
            }

            // copies destroyed with their scene are forgotten
            entry.items.RemoveAll(item => item == null);

            for (int i = 0; i < entry.items.Count; i++)
            {
                Transform item = entry.items[i];
                if (item.gameObject.activeSelf)
                {
                    entry.handedOut.Remove(item);
                }
                else if (!entry.handedOut.Contains(item))
                {
                    item.position = position;
                    item.gameObject.SetActive(isActive);
                    if (!isActive) entry.handedOut.Add(item);
                    return item;
                }
            }

            GameObject copy = UnityEngine.Object.Instantiate(entry.prefab, position, entry.prefab.transform.rotation, entry.parent);
            copy.SetActive(isActive);
            entry.items.Add(copy.transform);
            if (!isActive) entry.handedOut.Add(copy.transform);
            return copy.transform;
        }

        public void Despawn(PoolKey poolKey, Transform item)
        {
            if (item == null)
            {
                return;
            }

            item.gameObject.SetActive(false);
            PoolEntry entry;
            if (_dicEntry.TryGetValue(poolKey, out entry))
            {
                entry.handedOut.Remove(item);
            }
        }

        #endregion
    }
}
