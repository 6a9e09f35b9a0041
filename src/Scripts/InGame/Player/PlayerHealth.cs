/*
 * Keeps the player's health as a float against a maximum read from GameManager.playerStartHealth,
 * and mirrors each change to the gameplay UI panel. Damage is ignored while PlayerStatusEffect
 * reports protection or after death. Reaching zero marks death, calls PlayerController.Death and
 * broadcasts PlayerDie, except in tutorial mode, where health refills instead. Healing arrives by
 * direct call or the HealingPlayer message, and GameRestart or PlayerReborn restores full health.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class PlayerHealth : BaseCharacterTakeDamage
    {
        #region Properties

        public bool isDeath { get; private set; }

        #endregion

        #region Variables

        public PlayerController playerController;
        public PlayerStatusEffect playerStatus;
        public ParticleSystem ptcsHurtBlood;
        public ParticleSystem ptcsDeadBlood;

        private int _originHealth;
        private float _currentHealth;
        /// <summary>
        /// Fixed in Awake: true whenever the tutorial step is not Completed, so the player cannot
        /// die there.
        /// </summary>
        private bool _tutorialMode;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            if (GameManager.instance.tutorialStep != TutorialStep.Completed)
            {
                _tutorialMode = true;
            }
            MessageManager.AddListener<int, bool>(MessageName.HealingPlayer, Healing);
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void Start()
        {
            ResetValue();
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<int, bool>(MessageName.HealingPlayer, Healing);
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// restoreAll ignores amount. Otherwise health rises but is capped at the maximum, so 80 +
        /// 30 with a maximum of 100 gives 100.
        /// </summary>
        public void Healing(int amount, bool restoreAll = false)
        {
            if (restoreAll)
            {
                _currentHealth = _originHealth;
            }
            else
            {
                _currentHealth += amount;
                if (_currentHealth > _originHealth)
                {
                    _currentHealth = _originHealth;
                }
            }

            GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
        }

        public override void TakeDamage(float dmg)
        {
            // Protection from an item or a skill blocks the whole hit, including the shake, the
            // combo reset and the particles.
            if (playerStatus.isProtected || isDeath) return;

            CameraController.instance.ShakeOnHit();
            GameController.instance.combo = 0; // reset combo
            _currentHealth -= dmg;
            // If the hurt particles are already running, 20 extra are emitted instead of
            // restarting the system.
            if (ptcsHurtBlood.isPlaying)
            {
                ptcsHurtBlood.Emit(20);
            }
            else
            {
                ptcsHurtBlood.Play();
            }

            if (_currentHealth <= 0)
            {
                // Health refills to maximum, and the early return skips both the death path and
                // the final UI update, so the UI is set inside this branch.
                if (_tutorialMode)
                {
                    _currentHealth = _originHealth;
                    playerController.playerSound.PlayerHurt();
                    GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
                    return;
                }
                // Set first, so later hits are stopped by the guard at the top.
                isDeath = true;
                ptcsDeadBlood.Play();
                playerController.Death();
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.PlayerDie);
                playerController.playerSound.PlayerDie();
            }
            else
            {
                playerController.playerSound.PlayerHurt();
            }

            GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Runs from Start and on GameRestart. The UI step is skipped when
        /// GamePlayUIController.instance is not set.
        /// </summary>
        private void ResetValue()
        {
            _originHealth = GameManager.instance.playerStartHealth;
            _currentHealth = _originHealth;
            isDeath = false;
            ptcsDeadBlood.Stop();
            ptcsHurtBlood.Stop();
            if (GamePlayUIController.instance)
            {
                GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
            }
        }

        /// <summary>
        /// Same restore as ResetValue; it runs on PlayerReborn after the controller's reborn
        /// animation finishes.
        /// </summary>
        private void Reborn()
        {
            _originHealth = GameManager.instance.playerStartHealth;
            _currentHealth = _originHealth;
            isDeath = false;
            ptcsDeadBlood.Stop();
            ptcsHurtBlood.Stop();
            if (GamePlayUIController.instance)
            {
                GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
            }
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;
                case GameState.PlayerReborn:
                    Reborn();
                    break;
            }
        }

        #endregion
    }
}
