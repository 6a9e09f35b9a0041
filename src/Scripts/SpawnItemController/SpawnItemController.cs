/*
 * Timed spawner built on BaseSpawnController. Once triggered and past its trigger delay, it spawns
 * one random pool key at its own x and z and a random height. It then waits a delay between
 * delaySpawnTimeMin and delaySpawnTimeMax and repeats until objectNumber items are out, then fires
 * OnSpawnEnd.
 */
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class SpawnItemController : BaseSpawnController
    {
        public PoolName poolName;
        public Vector2 rangePosSpawnY;
        public PoolKey[] poolKeys = new PoolKey[1];

        private Vector3 spawnPos = Vector3.zero;

        private void Update()
        {
            if (isTriggered == false)
            {
                return;
            }

            if (tmp_delayTriggerTime > 0)
            {
                tmp_delayTriggerTime -= Time.deltaTime;
                return;
            }

            Spawn();
        }

        private void Spawn()
        {
            if (infiniteSpawn == false && tmp_objectNumber <= 0)
            {
                // Clearing isTriggered stops Update, so OnSpawnEnd runs once per run.
                if (isTriggered)
                {
                    isTriggered = false;
                    OnSpawnEnd();
                }
                return;
            }

            if (tmp_delaySpawnTime > 0)
            {
                tmp_delaySpawnTime -= Time.deltaTime;

                return;
            }

            tmp_objectNumber--;

            // Equal or reversed bounds fall back to the fixed delaySpawnTimeMin. For example, min
            // 1 and max 3 give a random 1 to 3 s gap.
            if (delaySpawnTimeMax <= delaySpawnTimeMin)
            {
                tmp_delaySpawnTime = delaySpawnTimeMin;
            }
            else
            {
                tmp_delaySpawnTime = Random.Range(delaySpawnTimeMin, delaySpawnTimeMax);
            }

            int index = Random.Range(0, poolKeys.Length);
            spawnPos.Set(m_Transform.position.x, Random.Range(rangePosSpawnY.x, rangePosSpawnY.y), m_Transform.position.z);
            PoolManager.GetPool(poolName).Spawn(poolKeys[index], spawnPos, true);
        }
    }
}
