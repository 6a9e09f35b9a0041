/*
 * Each time the object is enabled, it damages every collider inside a circle around it on the
 * chosen layers. It sends the damage to enemy or player health depending on messageName. Hits are
 * gathered only once per enable, so a pooled explosion strikes again only when it is re-enabled.
 */
using UnityEngine;
namespace GameScripts
{
    public class SendExplosionDamageMessage : SendDamageMessage
    {
        public float radius;
        public LayerMask damageEffectLayerMask;

        /// <summary>
        /// Fixed buffer of ten: OverlapCircleNonAlloc fills at most this many hits and allocates
        /// nothing, so any hits beyond ten get no damage.
        /// </summary>
        private Collider2D[] effectedColliders = new Collider2D[10];
        private void OnEnable()
        {
            int effectedCount = Physics2D.OverlapCircleNonAlloc(transform.position, radius, effectedColliders, damageEffectLayerMask);
            if (effectedCount == 0)
                return;
            if (effectedCount > effectedColliders.Length)
            {
                effectedCount = effectedColliders.Length;
            }
            switch (messageName)
            {
                case DamageMessageType.EnemyTakenDamage:
                    for (int i = 0; i < effectedCount; i++)
                    {
                        // Every collider the layer mask admits is expected to carry EnemyHealth
                        // (or BaseCharacterTakeDamage below), because GetComponent's result is
                        // used without a check.
                        effectedColliders[i].GetComponent<EnemyHealth>().TakenDamage(damage);
                    }
                    break;

                case DamageMessageType.PlayerTakenDamage:
                    for (int i = 0; i < effectedCount; i++)
                    {
                        effectedColliders[i].GetComponent<BaseCharacterTakeDamage>().TakeDamage(damage);
                    }
                    break;
            }
        }
    }
}
