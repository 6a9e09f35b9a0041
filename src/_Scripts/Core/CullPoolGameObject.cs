/*
 * Culls by returning the object to pool poolName under poolKey instead of deactivating it.
 */
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class CullPoolGameObject : CullGameObject
    {
        public PoolName poolName;
        public PoolKey poolKey;

        public override void Despawn()
        {
            PoolManager.GetPool(poolName).Despawn(poolKey, transform);
        }
    }
}
