using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelMainMenu : BasePanelUI
    {
        public PanelChooseCharacter pnlChooseCharacter;
        public Text txtCoin;
        public Text txtGem;

        #region MonoBehaviour callbacks

        private void Awake()
        {
            GameManager.onCoinChange += OnCoinChange;
            GameManager.onGemChange += OnGemChange;
        }

        private void Start()
        {
            UpdateMoney();
        }

        private void OnDestroy()
        {
            GameManager.onCoinChange -= OnCoinChange;
            GameManager.onGemChange -= OnGemChange;
        }

        #endregion

        #region Show / Hide

        public override void OnShow()
        {
            base.OnShow();
            UpdateMoney();
        }

        public override void OnShowComplete()
        {
            base.OnShowComplete();

            if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
            {
                int index = (int)pnlChooseCharacter.currentChoosedPlayer;
                MainMenuUIController.instance.pnlTutorial.ShowTut(pnlChooseCharacter.listBtUpgradeHero[index].transform, Vector2.zero, 2);
            }
        }

        #endregion

        #region Money

        private void UpdateMoney()
        {
            txtCoin.text = PlayerPrefManager.GetCoin().ToString();
            txtGem.text = PlayerPrefManager.GetGem().ToString();
        }

        private void OnCoinChange(int newCoin)
        {
            txtCoin.text = newCoin.ToString();
        }

        private void OnGemChange(int newGem)
        {
            txtGem.text = newGem.ToString();
        }

        #endregion
    }
}
