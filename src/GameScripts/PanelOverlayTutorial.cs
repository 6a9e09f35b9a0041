using UnityEngine;

namespace GameScripts
{
    public class PanelOverlayTutorial : MonoBehaviour
    {
        public void ShowTut(Transform target, Vector2 offset, int tutIndex)
        {
        }

        public void Completed()
        {
        }
    }
}
