/*
 * Deals damage on trigger contact only when the other collider's layer matches the side chosen by
 * messageName: the enemy layer for EnemyTakenDamage and the player layer for PlayerTakenDamage.
 * Contacts on other layers, and message types not listed, do nothing.
 */
using UnityEngine;
namespace GameScripts
{
    public class SendTriggerDamageMessage : SendDamageMessage
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            switch (messageName)
            {
                case DamageMessageType.EnemyTakenDamage:
                    if (other.gameObject.layer == (int)GameConstant.Layer.Enemy)
                    {
                        other.GetComponent<EnemyHealth>().TakenDamage(damage);
                    }
                    break;

                case DamageMessageType.PlayerTakenDamage:
                    if (other.gameObject.layer == (int)GameConstant.Layer.Player)
                    {
                        other.GetComponent<BaseCharacterTakeDamage>().TakeDamage(damage);
                    }
                    break;
            }
        }
    }
}
