/*
 * Serializable skill settings: mana cost, usage flags, a trigger type and a table of per-upgrade
 * price, duration and extra integer.
 */
using System;
using UnityEngine;

namespace GameScripts
{
    [Serializable]
    public class SkillInfo : BaseSkillInfo
    {
        #region Properties

        /// <summary>
        /// Reads the upgrade entry for the inherited upgradeNumber, clamped into the table. For
        /// example, upgradeNumber 5 with three entries reads index 2, and a negative number reads
        /// index 0; the table needs at least one entry.
        /// </summary>
        public float duration
        {
            get
            {
                int idx = Mathf.Clamp(upgradeNumber, 0, upgradeInfo.Length - 1);
                return upgradeInfo[idx].duration;
            }
        }

        /// <summary>
        /// Same clamped lookup as duration.
        /// </summary>
        public int addtionalDataInt1
        {
            get
            {
                int idx = Mathf.Clamp(upgradeNumber, 0, upgradeInfo.Length - 1);
                return upgradeInfo[idx].addtionalDataInt1;
            }
        }

        #endregion

        #region Variables

        public enum TriggerType
        {
            TriggerOnUse,
            TriggerByBaseAttack,
            TriggerCustom
        }

        [Serializable]
        public struct UpgradeInfo
        {
            public int price;
            public float duration;
            public int addtionalDataInt1;
        }
        
        public float manaCost = 100;
        public bool canUseWithBaseAttack = true;
        public bool invincibleDuringUse;
        public bool isControlMove;
        public TriggerType triggerType;
        public UpgradeInfo[] upgradeInfo;

        #endregion
    }
}
