/*
 * Applies the player's base-attack damage to any Enemy-layer collider it touches. When
 * EnemyHealth.TakenDamage returns true, it reports the hit to skillSystem, which must be set
 * before contact.
 */
using UnityEngine;

namespace GameScripts
{
    public class PlayerBaseAttackMessage : DamageMessage
    {
        public SkillSystem skillSystem
        {
            get;
            set;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer == (int)GameConstant.Layer.Enemy)
            {
                if (other.GetComponent<EnemyHealth>().TakenDamage(damage))
                {
                    skillSystem.BaseAttackHit();
                }
            }
        }
    }
}
