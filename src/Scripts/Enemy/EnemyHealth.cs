using System;
using UnityEngine;

namespace GameScripts
{
    public class EnemyHealth : MonoBehaviour
    {
        #region Properties

        public bool isImmuneDamage { get; set; }

        // (current health, origin health)
        public Action<int, int> changeHealth { get; set; }

        #endregion

        #region Public Method

        public void ResetValue()
        {
        }

        // True when the damage is taken.
        public bool TakenDamage(int damage)
        {
            return false;
        }

        #endregion
    }
}
