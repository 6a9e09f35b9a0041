using UnityEngine;

namespace GameScripts
{
    public class UIQuestInfo : MonoBehaviour
    {
        public void ResetValue()
        {
        }
    }
}
