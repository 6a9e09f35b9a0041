using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// An object that puts back its starting values when the object holding it is reused.
    /// </summary>
    public abstract class ResetValueObject : MonoBehaviour
    {
        public abstract void ResetValue();
    }
}
