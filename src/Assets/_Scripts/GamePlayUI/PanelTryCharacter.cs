using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelTryCharacter : MonoBehaviour
    {
        #region Variables

        public Text txtHeroName;
        public Button btTry;
        public Button btClose;

        private PlayerName _heroToTry;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            btTry.onClick.AddListener(OnClickTry);
            btClose.onClick.AddListener(OnClickClose);
        }

        #endregion

        #region Public Method

        // Offers a hero to try; false when there is none to offer.
        public bool Show()
        {
            List<PlayerName> listHero = new List<PlayerName>();
            for (int i = (int)PlayerName.Edger; i <= (int)PlayerName.Worgen; i++)
            {
                PlayerName heroName = (PlayerName)i;
                PlayerUpgradeInfo info = Resources.Load<PlayerUpgradeInfo>("PlayerUpgradeInfo/PlayerUpgradeInfo_" + i);
                if (!info.isDeveloping && !PlayerPrefManager.CheckUnlockedPlayer(heroName))
                {
                    listHero.Add(heroName);
                }
            }

            if (listHero.Count == 0)
            {
                return false;
            }

            _heroToTry = listHero[Random.Range(0, listHero.Count)];
            txtHeroName.text = "Try " + _heroToTry + " for one run !";
            gameObject.SetActive(true);
            return true;
        }

        #endregion

        #region Private Method

        private void OnClickTry()
        {
            AudioController.SoundClickButton();
            gameObject.SetActive(false);
            GameManager.instance.tryCharacter = _heroToTry;
            GamePlayUIController.instance.pnlGameOver.ImmediatelyHide();
            GameController.instance.RestartGame();
        }

        private void OnClickClose()
        {
            AudioController.SoundClickButton();
            gameObject.SetActive(false);
        }

        #endregion
    }
}
