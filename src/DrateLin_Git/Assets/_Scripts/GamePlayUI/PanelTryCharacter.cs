using UnityEngine;

namespace GameScripts
{
    public class PanelTryCharacter : MonoBehaviour
    {
        // Offers a hero to try; false when there is none to offer.
        public bool Show()
        {
            return false;
        }
    }
}
