/*
 * Binds the settings panel's sliders and toggle to stored audio and vibration preferences. Awake
 * hides the panel, then loads the saved values into the controls before attaching listeners, so
 * loading does not trigger the handlers. Slider moves change AudioController volumes live but
 * reach PlayerPrefManager only when SaveValue runs, whereas the vibration toggle saves at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelSetting : MonoBehaviour
    {
        public PanelTopMenu pnlTopMenu;
        public CanvasGroup cvg;
        public Button btBack;
        public Slider sldSound;     // Change sound volume on volume slider
        public Slider sldMusic;
        public Toggle tgVibration;

        void Awake() {
            cvg.interactable = false;
            cvg.alpha = 0;
            btBack.onClick.AddListener(pnlTopMenu.MoveToMainMenu);
            sldSound.value = PlayerPrefManager.GetSoundVolume();
            sldMusic.value = PlayerPrefManager.GetMusicVolume();
            sldSound.onValueChanged.AddListener(OnVolumeSoundChange);
            sldMusic.onValueChanged.AddListener(OnVolumeMusicChange);
            // Vibration state is copied from the preferences before the toggle is set, so both
            // start in agreement.
            Vibration.isEnable = PlayerPrefManager.isVibrateEnable;
            tgVibration.isOn = Vibration.isEnable;
            tgVibration.onValueChanged.AddListener(OnTgVibrationChange);
        }
        #region Audio
        /// <summary>
        /// Changes apply immediately but are not stored until SaveValue is called.
        /// </summary>
        void OnVolumeSoundChange(float v)
        {
            AudioController.soundEfxVolume = v;
        }
        void OnVolumeMusicChange(float v)
        {
            AudioController.musicBGVolume = v;
        }
        #endregion

        #region Vibration
        void OnTgVibrationChange(bool v)
        {
            AudioController.SoundClickButton();
            Vibration.isEnable = v;
            PlayerPrefManager.isVibrateEnable = v;
        }
        #endregion

        /// <summary>
        /// Writes the current slider positions; volumes changed without this call are not saved.
        /// </summary>
        public void SaveValue()
        {
            PlayerPrefManager.SetMusicVolume(sldMusic.value);
            PlayerPrefManager.SetSoundVolume(sldSound.value);
        }

        public void OnTouchSlider()
        {
            AudioController.SoundClickButton();
        }
    }
}
