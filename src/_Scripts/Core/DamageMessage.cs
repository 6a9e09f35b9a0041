/*
 * Holds a damage value for an attacking object; subclasses such as PlayerBaseAttackMessage apply
 * it on contact.
 */
using UnityEngine;

namespace GameScripts
{
    public class DamageMessage : MonoBehaviour
    {
        public int damage;
    }
}
