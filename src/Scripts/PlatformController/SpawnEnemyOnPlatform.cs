/*
 * Every instance listens for SpawnEnemy but acts only when the message names its own game object.
 * It then spawns 1 to N enemies of the given type at the offsets in listEnemySpawnPos, relative to
 * its position.
 */
using CustomMessage;
using CustomPool;
using UnityEngine;

namespace GameScripts
{
    public class SpawnEnemyOnPlatform : MonoBehaviour
    {
        public PoolName poolEnemy;
        public Vector3[] listEnemySpawnPos;
        private Transform m_Transform;

        private void Awake()
        {
            m_Transform = transform;
            MessageManager.AddListener<GameObject, PoolKey, int>(MessageName.SpawnEnemy, SpawnEnemy);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameObject, PoolKey, int>(MessageName.SpawnEnemy, SpawnEnemy);
        }

        private void SpawnEnemy(GameObject receiver, PoolKey enemyType, int maxEnemyCanSpawn)
        {
            if (gameObject != receiver)
            {
                return;
            }

            // For example, a cap of 5 with 3 spawn points gives 1 to 3 enemies. The integer
            // Random.Range excludes its upper bound, hence the plus one.
            int maxEnemyNumber = maxEnemyCanSpawn > listEnemySpawnPos.Length ? listEnemySpawnPos.Length : maxEnemyCanSpawn;
            int randomEnemyNumber = Random.Range(1, maxEnemyNumber + 1);

            for (int i = 0; i < randomEnemyNumber; i++)
            {
                PoolManager.GetPool(poolEnemy).Spawn(enemyType, m_Transform.position + listEnemySpawnPos[i], true);
            }
        }
    }
}
