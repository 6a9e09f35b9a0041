/*
 * Holds the player's timed magnet and item-shield effects plus a count of skill shields, and shows
 * or hides their objects. Update counts the timers down with scaled time and hides an object when
 * its timer runs out. PlayerHealth reads isProtected to ignore damage. All effects are cleared on
 * GameRestart and on PlayerDie.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class PlayerStatusEffect : MonoBehaviour
    {
        /// <summary>
        /// True while the item-shield timer is positive or at least one skill shield is active.
        /// </summary>
        public bool isProtected => _currentProtectByItemDuration > 0 || _protectedBySkillCount > 0;

        #region Variables

        public GameObject gojMagetTrigger;
        public GameObject gojItemProtectEfx;

        /// <summary>
        /// Kept as a count, so overlapping skill shields each need their own RemoveEffect; two
        /// applies and one remove leave 1, still protected.
        /// </summary>
        private int _protectedBySkillCount;

        private float _currentMagnetEffectDuration;
        private float _currentProtectByItemDuration;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            ResetValue();
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void Update()
        {
            // Timers at zero or below are skipped, so each object is hidden once, on the frame its
            // timer crosses zero.
            if (_currentMagnetEffectDuration > 0)
            {
                _currentMagnetEffectDuration -= Time.deltaTime;
                if (_currentMagnetEffectDuration <= 0)
                {
                    gojMagetTrigger.SetActive(false);
                }
            }

            if (_currentProtectByItemDuration > 0)
            {
                _currentProtectByItemDuration -= Time.deltaTime;
                if (_currentProtectByItemDuration <= 0)
                {
                    gojItemProtectEfx.SetActive(false);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-applying a timed effect resets its timer to the full duration instead of adding to
        /// it.
        /// </summary>
        public void ApplyEffect(PlayerEffectType effectType)
        {
            switch (effectType)
            {
                case PlayerEffectType.Magnet:
                {
                    _currentMagnetEffectDuration = GameConstant.magnetEffectDuration;
                    gojMagetTrigger.SetActive(true);
                    break;
                }
                case PlayerEffectType.ProtectBySkill:
                {
                    _protectedBySkillCount++;
                    break;
                }
                case PlayerEffectType.ProtectByItem:
                {
                    _currentProtectByItemDuration = GameConstant.protectByItemDuration;
                    gojItemProtectEfx.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Only skill protection is removed here; timed effects end through Update or ResetValue.
        /// The count never drops below zero.
        /// </summary>
        public void RemoveEffect(PlayerEffectType effectType)
        {
            switch (effectType)
            {
                case PlayerEffectType.ProtectBySkill:
                {
                    if (_protectedBySkillCount  >0 )
                    {
                        _protectedBySkillCount--;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Also runs in Awake before the listener is added, so both effect objects start hidden.
        /// </summary>
        public void ResetValue()
        {
            _currentProtectByItemDuration = 0;
            _protectedBySkillCount = 0;
            _currentMagnetEffectDuration = 0;
            gojMagetTrigger.SetActive(false);
            gojItemProtectEfx.SetActive(false);
        }

        #endregion

        #region Private Method

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                {
                    ResetValue();
                    break;
                }
                case GameState.PlayerDie:
                {
                    ResetValue();
                    break;
                }
            }
        }

        #endregion
    }
}
