using System;
using CustomPool;
using UnityEngine;

namespace GameScripts
{
    public class EnemyHealth : MonoBehaviour
    {
        public enum EnemyType
        {
            Unit,
            Trap,
            Boss
        }

        #region Properties

        public bool isImmuneDamage { get; set; }

        // (current health, origin health)
        public Action<int, int> changeHealth { get; set; }

        #endregion

        #region Variables

        public BaseEnemy baseEnemy;
        public EnemyType enemyType;
        public int originHealth = 1;

        [Header("Pool (Unit and Trap)")]
        public PoolName poolName = PoolName.PoolEnemy;
        public PoolKey poolKey;

        private int _currentHealth;

        #endregion

        #region Public Method

        public void ResetValue()
        {
            _currentHealth = originHealth;
            if (changeHealth != null)
            {
                changeHealth(_currentHealth, originHealth);
            }
        }

        // True when the damage is taken.
        public bool TakenDamage(int damage)
        {
            if (isImmuneDamage || _currentHealth <= 0)
            {
                return false;
            }

            _currentHealth = Mathf.Max(_currentHealth - damage, 0);
            if (changeHealth != null)
            {
                changeHealth(_currentHealth, originHealth);
            }

            if (_currentHealth <= 0)
            {
                OnDeath();
            }
            return true;
        }

        #endregion

        #region Private Method

        private void OnDeath()
        {
            baseEnemy.OnDeath();
            switch (enemyType)
            {
                case EnemyType.Unit:
                    GameController.instance.unitKillCount++;
                    GameController.instance.combo++;
                    PoolManager.GetPool(poolName).Despawn(poolKey, transform);
                    break;
                case EnemyType.Trap:
                    GameController.instance.trapKillCount++;
                    GameController.instance.combo++;
                    PoolManager.GetPool(poolName).Despawn(poolKey, transform);
                    break;
            }
        }

        #endregion
    }
}
