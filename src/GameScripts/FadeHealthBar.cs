/*
 * Drives a two-layer health bar. When health drops, the front bar jumps down at once and the
 * trailing bar tweens down to it over one second. When health rises, the trailing bar jumps up and
 * the front bar tweens up. Fill values are health divided by the starting health read from
 * GameManager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace GameScripts
{
    public class FadeHealthBar : MonoBehaviour
    {
        public Image imgFadeHealthBar;
        public Image imgHealthBar;

        private float _originHealth;
        private float _fadeHealthBarFillValue = 1;
        private float _healthBarFillValue = 1;
        private float _currentFillValue;
        private float _newFillValue;
        private Tweener tween;

        // Use this for initialization
        void Start()
        {
            ResetValue();
        }

        public void SetPlayerHealth(float newHealth)
        {
            // Killing the running tween first stops an older animation from overwriting the fill
            // values set below.
            if (tween != null)
            {
                tween.Kill();
            }

            // Gives a clamped ratio: 30 of 120 starting health gives 0.25, and health above the
            // starting value stays at 1.
            _newFillValue = Mathf.Clamp01(newHealth / _originHealth);
            if (_newFillValue < _currentFillValue)
            {
                _healthBarFillValue = _newFillValue;
                imgHealthBar.fillAmount = _newFillValue;
                tween = DOTween.To(() => _fadeHealthBarFillValue, x => { _fadeHealthBarFillValue = x; imgFadeHealthBar.fillAmount = x; }, _healthBarFillValue, 1);
            }
            else
            {
                _fadeHealthBarFillValue = _newFillValue;
                imgFadeHealthBar.fillAmount = _newFillValue;
                tween = DOTween.To(() => _healthBarFillValue, x => { _healthBarFillValue = x;imgHealthBar.fillAmount = x; }, _fadeHealthBarFillValue, 1);
            }

            _currentFillValue = _newFillValue;
        }

        private void ResetValue()
        {
            if (tween != null)
                tween.Kill();

            // The starting health is read once here, so later changes to GameManager's value do
            // not rescale the bar.
            _originHealth = GameManager.instance.playerStartHealth;
            _fadeHealthBarFillValue = 1;
            _healthBarFillValue = 1;
            _currentFillValue = 1;
            _newFillValue = 1;

            imgHealthBar.fillAmount = 1;
            imgFadeHealthBar.fillAmount = 1;
        }
    }
}
