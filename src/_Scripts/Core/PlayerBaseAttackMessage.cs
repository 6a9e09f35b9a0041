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
            int otherLayer = other.gameObject.layer;
            if (otherLayer == 9)
            {
                if (other.GetComponent<EnemyHealth>().TakenDamage(damage))
                {
                    skillSystem.BaseAttackHit();
                }
            }
        }
    }
}
