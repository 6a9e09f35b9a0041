/*
 * Culls by broadcasting PoolGameObjectDespawn with poolKey and this transform, leaving the despawn
 * to the message listener.
 */
using UnityEngine;
using CustomMessage;
using CustomPool;

namespace GameScripts
{
    public class CullPoolGameObjectByMessage : CullGameObject
    {
        public PoolKey poolKey;

        public override void Despawn()
        {
            MessageManager.Broadcast<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, poolKey, m_Transform);
        }
    }
}
