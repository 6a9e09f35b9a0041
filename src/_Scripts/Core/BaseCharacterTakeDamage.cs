/*
 * Base component whose TakeDamage does nothing; subclasses override it to react to damage.
 */
using UnityEngine;

namespace GameScripts
{
    public class BaseCharacterTakeDamage : MonoBehaviour
    {
        public virtual void TakeDamage(float dmg)
        {
        }
    }
}
