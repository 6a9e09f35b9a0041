using UnityEngine;

namespace GameScripts
{
    public class PanelTopMenu : BasePanelUI
    {
        public GameObject gojTitle;
        public PanelSetting pnlSetting;
        public PanelCredit pnlCredit;

        #region MonoBehaviour callbacks

        private void Start()
        {
            if (!GameManager.instance.isPlayOnce)
            {
                MainMenuUIController.instance.isTopMenuShowing = true;
            }
            gojTitle.SetActive(!GameManager.instance.isPlayOnce);
        }

        private void Update()
        {
            if (MainMenuUIController.instance.isTopMenuShowing && !PopupController.isShowing)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    MoveToMainMenu();
                }
            }
        }

        #endregion

        #region Public Method

        public void ShowSetting()
        {
            ShowPanel(pnlSetting.cvg);
        }

        public void ShowCredit()
        {
            ShowPanel(pnlCredit.cvg);
        }

        public void MoveToMainMenu()
        {
            if (!MainMenuUIController.instance.isTopMenuShowing)
                return;

            AudioController.SoundClickButton();
            GameManager.instance.isPlayOnce = true;
            pnlSetting.SaveValue();
            MainMenuUIController.instance.MoveFromTopToMainMenu();
        }

        public override void OnHideComplete()
        {
            base.OnHideComplete();
            gojTitle.SetActive(false);
            SetPanelVisible(pnlSetting.cvg, false);
            SetPanelVisible(pnlCredit.cvg, false);
        }

        #endregion

        #region Private Method

        private void ShowPanel(CanvasGroup cvg)
        {
            if (!MainMenuUIController.instance.isMainMenuShowing)
                return;

            AudioController.SoundClickButton();
            SetPanelVisible(cvg, true);
            MainMenuUIController.instance.MoveTopMenu();
        }

        private void SetPanelVisible(CanvasGroup cvg, bool isVisible)
        {
            cvg.alpha = isVisible ? 1 : 0;
            cvg.interactable = isVisible;
            cvg.blocksRaycasts = isVisible;
        }

        #endregion
    }
}
