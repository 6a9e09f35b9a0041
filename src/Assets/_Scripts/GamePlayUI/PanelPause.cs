using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelPause : MonoBehaviour
    {
        #region Variables

        public CanvasGroup m_CanvasGroup;
        public Button btResume;
        public Button btRestart;
        public Button btExit;
        public float showTime = 0.3f;

        private float _timeScale = 1f;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            btResume.onClick.AddListener(OnClickResume);
            btRestart.onClick.AddListener(OnClickRestart);
            btExit.onClick.AddListener(OnClickExit);
            m_CanvasGroup.interactable = false;
        }

        #endregion

        #region Public Method

        public void OnShow()
        {
            _timeScale = Time.timeScale;
            Time.timeScale = 0f;
            AudioController.PauseAudio(true);
            CameraController.instance.PauseVibrationShakeEvent();

            m_CanvasGroup.alpha = 0f;
            gameObject.SetActive(true);
            m_CanvasGroup.DOFade(1f, showTime).SetUpdate(true).OnComplete(() =>
            {
                m_CanvasGroup.interactable = true;
            });
        }

        #endregion

        #region Private Method

        private void Hide()
        {
            m_CanvasGroup.DOKill();
            m_CanvasGroup.interactable = false;
            gameObject.SetActive(false);
            AudioController.PauseAudio(false);
        }

        private void OnClickResume()
        {
            AudioController.SoundClickButton();
            Hide();
            Time.timeScale = _timeScale;
            CameraController.instance.ContinueVibrationShakeEvent();
            GamePlayUIController.instance.pnlGamePlay.OnShow();
        }

        private void OnClickRestart()
        {
            AudioController.SoundClickButton();
            Hide();
            GameController.instance.RestartGame();
        }

        private void OnClickExit()
        {
            AudioController.SoundClickButton();
            Hide();
            GameController.instance.ExitGame();
        }

        #endregion
    }
}
