using UnityEngine;

namespace GameScripts
{
    public abstract class ResetValueObject : MonoBehaviour
    {
        public abstract void ResetValue();
    }
}
