using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class UIQuestInfo : MonoBehaviour
    {
        #region Variables

        public Text txtQuestInfo;

        private float _delayUpdateInfo;

        #endregion

        #region MonoBehaviour callbacks

        private void Update()
        {
            _delayUpdateInfo -= Time.deltaTime;
            if (_delayUpdateInfo <= 0f)
            {
                ResetValue();
            }
        }

        #endregion

        #region Public Method

        public void ResetValue()
        {
            _delayUpdateInfo = 0.5f;

            Quest quest = QuestManager.instance.currentTrackingQuest;
            string info = string.Empty;
            for (int i = 0; i < quest.listSubQuest.Length; i++)
            {
                if (i > 0)
                {
                    info += "\n";
                }

                info += quest.listSubQuest[i].GetInfo();
            }

            txtQuestInfo.text = info;
        }

        #endregion
    }
}
