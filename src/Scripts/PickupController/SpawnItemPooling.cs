/*
 * SpawnItemPooling places one random pooled item at its own position whenever it is re-enabled,
 * and returns that item to the pool when disabled. It skips the very first OnEnable; Start spawns
 * on that first activation only when isCanSpawn is set. BaseSpawnController holds the shared state
 * of timed spawners: counters copied from the inspector values on each enable, a trigger flag, and
 * a list of other spawners to trigger once this one ends.
 */
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class SpawnItemPooling : MonoBehaviour
    {
        public bool isCanSpawn;
        public PoolKey[] listItemSpawn;

        private PoolKey _currentItemKey;
        private Transform m_Transform;
        private Transform _currentItemTransform;
        private bool isInit;

        private void Awake()
        {
            m_Transform = transform;
        }

        private void OnEnable()
        {
            // On activation the first OnEnable comes before Start, so here it only marks the
            // object, and Start decides whether to spawn.
            if (!isInit)
            {
                isInit = true;
                return;
            }

            _currentItemKey = listItemSpawn[Random.Range(0, listItemSpawn.Length)];
            _currentItemTransform = PoolManager.GetPool(PoolName.PoolItem).Spawn(_currentItemKey, m_Transform.position, true);
        }

        private void Start()
        {
            if (isCanSpawn)
            {
                OnEnable();
            }
        }

        private void OnDisable()
        {
            if (_currentItemTransform == null)
            {
                return;
            }

            // The item goes back to the pool under the same key it was taken with.
            PoolManager.GetPool(PoolName.PoolItem).Despawn(_currentItemKey, _currentItemTransform);
        }
    }

    public abstract class BaseSpawnController : MonoBehaviour
    {
        public bool isTriggered { get; set; }
        public bool isSpawnEnd { get; set; }
        public float delayTriggerTime;
        public float delaySpawnTimeMin;
        public float delaySpawnTimeMax = 5;

        public int objectNumber;
        public bool isAutoTrigger = true;
        public System.Collections.Generic.List<BaseSpawnController> listTriggerWhenSpawnEnd = new System.Collections.Generic.List<BaseSpawnController>();

        public float tmp_delayTriggerTime { get; protected set; }
        public float tmp_delaySpawnTime { get; protected set; }
        public int tmp_objectNumber { get; protected set; }

        protected Transform m_Transform;
        protected bool infiniteSpawn;

        protected virtual void Awake()
        {
            m_Transform = transform;

            // Zero objects means spawning never ends. This is decided once, in Awake.
            if (objectNumber == 0)
            {
                infiniteSpawn = true;
            }
        }

        protected virtual void OnEnable()
        {
            Reset();
        }

        public virtual void Reset()
        {
            // tmp_delaySpawnTime starts at zero, so the first object appears as soon as the
            // trigger delay has passed.
            isTriggered = isAutoTrigger;
            isSpawnEnd = false;
            tmp_delayTriggerTime = delayTriggerTime;
            tmp_delaySpawnTime = 0;
            tmp_objectNumber = objectNumber;
        }

        protected virtual void OnSpawnEnd()
        {
            isTriggered = false;
            isSpawnEnd = true;

            // Sets isTriggered on each chained spawner so it begins its own run.
            for (int i = 0; i < listTriggerWhenSpawnEnd.Count; i++)
            {
                listTriggerWhenSpawnEnd[i].isTriggered = true;
            }
        }
    }
}
