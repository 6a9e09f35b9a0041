using UnityEngine;

namespace GameScripts
{
    public class PanelPause : MonoBehaviour
    {
        public void OnShow()
        {
        }
    }
}
