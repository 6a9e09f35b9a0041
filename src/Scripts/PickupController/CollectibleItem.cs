using CustomPool;
using UnityEngine;

namespace GameScripts
{
    public class CollectibleItem : MonoBehaviour
    {
        #region Variables

        public CollectiblesItemType itemType;
        public PoolKey poolKey;

        private Transform m_Transform;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            m_Transform = transform;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            BaseItemCollect itemCollect = other.GetComponentInParent<BaseItemCollect>();
            if (itemCollect == null)
            {
                return;
            }

            itemCollect.CollectItem(itemType);
            PoolManager.GetPool(PoolName.PoolItem).Despawn(poolKey, m_Transform);
        }

        #endregion
    }
}
