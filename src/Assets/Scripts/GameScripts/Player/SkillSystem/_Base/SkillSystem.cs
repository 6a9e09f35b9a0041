/*
 * Shared base for a character's skill kit. It wires three input buttons to a base attack and two
 * mana-driven skills, tracks cooldown, skill durations and mana, and keeps the gameplay panel's
 * buttons and overlays in step. A base attack plays an animation on track 1. The Spine eventAttack
 * event then either enables the melee collider for 0.1 seconds or, while a skill triggered by base
 * attacks is active, runs that skill's attack instead. Subclasses supply AttackSkill1 and
 * AttackSkill2 and must call BaseUpdate every frame, because it is not a Unity message and it
 * drives regen, timers and skill endings.
 */
using SimpleQuests.Functions;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.Analytics;
using CustomMessage;

namespace GameScripts
{
    public abstract class SkillSystem : MonoBehaviour
    {
        #region Animation Event
        [HeaderAttribute("Animation Event")]
        [SpineEvent("", "skeletonAnimation")]
        public string eventAttack = "eventAttack";
        [SpineEvent("", "skeletonAnimation")]
        public string eventEndAttack = "eventEndAttack";
        #endregion
        public SkillData skillData;
        public PlayerController playerController;
        public GameObject baseAttackCollider;
        public Transform endSkillEfx;
        public PlayerHealth playerHealth;
        public PlayerStatusEffect playerStatus;

        /// <summary>
        /// Reused buffer for the velocity set when attacking while falling.
        /// </summary>
        private Vector2 _velocityWhenAttacking;

        #region Check skill activate
        protected float _skill1Duration;
        protected float _skill2Duration;
        #endregion

        #region Check can activate skill
        protected float _currentSkill1Mana;
        protected float _currentSkill2Mana;
        private float _currentBaseAttackCooldown;
        private float _baseAttackCooldown;
        #endregion

        #region Skill Effect On Hit
        /// <summary>
        /// Seconds left before the melee collider is switched off again; BaseAttack sets this to
        /// 0.1.
        /// </summary>
        private float _delayDisableMeleAttackCollider;

        private float _manaRestorePerHit;

        /// <summary>
        /// Mana regained per second, added to both skills at once.
        /// </summary>
        private float _manaRegenPerSecond = 2f;
        #endregion

        #region Unity event
        protected virtual void Awake()
        {
            #region Input
            // These are static events, so the matching removals in OnDestroy are needed to stop a
            // destroyed instance from still receiving presses.
            InputController.bt0 += UseBaseAttack;
            InputController.bt1 += UseSkill1;
            InputController.bt2 += UseSkill2;
            #endregion

            // The assigned prefab reference is replaced with a hidden clone parented to this
            // object, and later code only touches the clone.
            endSkillEfx = Instantiate(endSkillEfx, transform);
            endSkillEfx.gameObject.SetActive(false);
            endSkillEfx.transform.localPosition = Vector3.zero;

            // The base-attack collider's message component gets its damage from skillData plus a
            // reference back to this system.
            baseAttackCollider.GetComponent<PlayerBaseAttackMessage>().damage = skillData.baseAttack.damage;
            baseAttackCollider.GetComponent<PlayerBaseAttackMessage>().skillSystem = this;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void Start()
        {
            playerController.skeletonAnimation.state.Event += HandleEvent;
            ResetValue();
        }

        protected virtual void OnDestroy()
        {
            #region Input
            InputController.bt0 -= UseBaseAttack;
            InputController.bt1 -= UseSkill1;
            InputController.bt2 -= UseSkill2;
            #endregion
            playerController.skeletonAnimation.state.Event -= HandleEvent;
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }
        #endregion

        #region GameStateChange
        protected virtual void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;
                case GameState.PlayerReborn:
                    OnSkillEndEfx();
                    // Mana is not clamped, so adding 1000 makes both skills usable at once for any
                    // cost up to 1000.
                    RestoreMana(1000);
                    break;
                case GameState.PlayerDie:
                    // Ending active skills on death undoes their invincibility, movement lock and
                    // base-attack block. The end effect is skipped because the player is dead.
                    if (_skill1Duration > 0)
                        OnSkillEnd(1);
                    if (_skill2Duration > 0)
                        OnSkillEnd(2);
                    break;
            }
        }

        protected virtual void ResetValue()
        {
            _skill1Duration = 0;
            _skill2Duration = 0;
            _baseAttackDisablingSkillCount = 0;

            _baseAttackCooldown = skillData.baseAttack.coolDown;
            // Both skills start with full mana, and their buttons turn interactable on the next
            // RestoreMana call from BaseUpdate.
            _currentSkill1Mana = skillData.skill1.manaCost;
            _currentSkill2Mana = skillData.skill2.manaCost;
            _manaRestorePerHit = skillData.baseAttack.manaRestorePerHit;

            _currentBaseAttackCooldown = 0;
            _delayDisableMeleAttackCollider = 0;

            // Hides any melee collider or end effect left visible when the game restarts.
            baseAttackCollider.SetActive(false);
            endSkillEfx.gameObject.SetActive(false);
            endSkillEfx.localScale = Vector3.one;
        }
        #endregion

        #region Update
        protected void BaseUpdate()
        {
            #region Mana restore
            // With regen 2, a skill costing 20 refills from 0 in 10 seconds without hits.
            RestoreMana(_manaRegenPerSecond * Time.deltaTime);
            #endregion

            #region Disable melee attack collider
            if (_delayDisableMeleAttackCollider > 0)
            {
                _delayDisableMeleAttackCollider -= Time.deltaTime;
                if (_delayDisableMeleAttackCollider <= 0)
                {
                    baseAttackCollider.SetActive(false);
                }
            }
            #endregion

            #region Skill activate duration
            if (_skill1Duration > 0)
            {
                _skill1Duration -= Time.deltaTime;
                if (_skill1Duration <= 0)
                {
                    OnSkillEnd(1);
                }
            }
            if (_skill2Duration > 0)
            {
                _skill2Duration -= Time.deltaTime;
                if (_skill2Duration <= 0)
                {
                    OnSkillEnd(2);
                }
            }
            #endregion

            #region Handle cooldown/Mana
            if (_currentBaseAttackCooldown > 0)
            {
                _currentBaseAttackCooldown -= Time.deltaTime;

                // This is the fill ratio of the cooldown; with cooldown 0.5 and 0.2 left, the
                // overlay shows 0.6.
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackOverlay((_baseAttackCooldown - _currentBaseAttackCooldown) / _baseAttackCooldown);
                // The button returns only when the cooldown is over and no active skill blocks
                // base attacks.
                if (_currentBaseAttackCooldown <= 0 && _baseAttackDisablingSkillCount == 0)
                {
                    GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                }
            }
            #endregion
        }

        protected virtual void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (string.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                var isBaseAttack = true;
                // Each skill triggered by base attacks replaces the melee hit while it is active;
                // if both qualify, both fire on the same event.
                if (_skill1Duration > 0 && skillData.skill1.triggerType == SkillInfo.TriggerType.TriggerByBaseAttack)
                {
                    AttackSkill1();
                    isBaseAttack = false;
                }
                if (_skill2Duration > 0 && skillData.skill2.triggerType == SkillInfo.TriggerType.TriggerByBaseAttack)
                {
                    AttackSkill2();
                    isBaseAttack = false;
                }

                if (isBaseAttack)
                {
                    BaseAttack();
                }
            }
        }
        #endregion

        #region On Skill end
        protected virtual void OnSkillEnd(int skillIndex)
        {
            // The end effect plays only for a living player, so endings caused by death show
            // nothing.
            if (!playerHealth.isDeath)
                OnSkillEndEfx();

            switch (skillIndex)
            {
                case 1:
                    _skill1Duration = 0;
                    // Movement stays locked if the other skill is still active and also takes
                    // control of movement.
                    playerController.isCanControlMove = !(_skill2Duration > 0 && skillData.skill2.isControlMove);

                    if (!skillData.skill1.canUseWithBaseAttack)
                    {
                        // This counter means that with two skills blocking base attacks, the
                        // button comes back only after both have ended.
                        _baseAttackDisablingSkillCount--;
                        if (_baseAttackDisablingSkillCount == 0 && _currentBaseAttackCooldown <= 0)
                        {
                            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                        }
                    }

                    if (skillData.skill1.invincibleDuringUse)
                    {
                        playerStatus.RemoveEffect(PlayerEffectType.ProtectBySkill);
                    }

                    break;
                case 2:
                    _skill2Duration = 0;
                    playerController.isCanControlMove = !(_skill1Duration > 0 && skillData.skill1.isControlMove);

                    if (!skillData.skill2.canUseWithBaseAttack)
                    {
                        _baseAttackDisablingSkillCount--;
                        if (_baseAttackDisablingSkillCount == 0 && _currentBaseAttackCooldown <= 0)
                        {
                            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                        }
                    }

                    if (skillData.skill2.invincibleDuringUse)
                    {
                        playerStatus.RemoveEffect(PlayerEffectType.ProtectBySkill);
                    }
                    break;
            }
        }

        private void OnSkillEndEfx()
        {
            // Scale is reset to 1 first, so each ending replays the full 0.35-second linear growth
            // to 7 before the effect hides.
            endSkillEfx.localScale = Vector3.one;
            endSkillEfx.gameObject.SetActive(true);
            endSkillEfx.DOScale(7f, 0.35f).SetEase(Ease.Linear).OnComplete(() => { endSkillEfx.gameObject.SetActive(false); });
        }
        #endregion

        #region Animation event
        protected virtual void UseBaseAttack()
        {
            if (!IsCanUseBaseAttack()) return;

            // When falling faster than 0.1 units per second, the vertical speed is replaced by 0.5
            // for a small lift, and horizontal speed is kept.
            if (playerController.m_Rigidbody2D.velocity.y < -0.1f)
            {
                _velocityWhenAttacking.Set(playerController.m_Rigidbody2D.velocity.x, 0.5f);
                playerController.m_Rigidbody2D.velocity = _velocityWhenAttacking;
            }
            playerController.playerSound.PlayBaseAttackSound();

            PlayAnimationBaseAttack();

            // The cooldown restarts on each accepted press; BaseUpdate counts it down and refills
            // the overlay.
            _currentBaseAttackCooldown = _baseAttackCooldown;
            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackOverlay(0);
        }

        protected virtual void PlayAnimationBaseAttack()
        {
            playerController.skeletonAnimation.state.SetAnimation(1, playerController.getBaseAttackAnimationName, false);
            // Queued with delay 0, the empty entry starts after the attack clip ends and clears
            // track 1, so the lower tracks show again.
            playerController.skeletonAnimation.state.AddEmptyAnimation(1, 0, 0);
        }

        protected virtual void UseSkill1()
        {
            if (!IsCanUseSkill1()) return;

            // Quest tracking counts each successful activation.
            QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.ADD, 1);
            GamePlayUIController.instance.pnlGamePlay.SetSkill1Interactable(false);
            GamePlayUIController.instance.pnlGamePlay.SetSkill1Overlay(0);

            _skill1Duration = skillData.skill1.duration;
            // All mana is spent, not just the cost, so any surplus above the cost is lost and
            // regen starts again from 0.
            _currentSkill1Mana = 0;
            // A skill with isControlMove set takes movement away from the player until OnSkillEnd.
            playerController.isCanControlMove = (!skillData.skill1.isControlMove);

            if (!skillData.skill1.canUseWithBaseAttack)
            {
                _baseAttackDisablingSkillCount++;
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            }

            if (skillData.skill1.invincibleDuringUse)
            {
                playerStatus.ApplyEffect(PlayerEffectType.ProtectBySkill);
            }

            // TriggerOnUse skills strike immediately; TriggerByBaseAttack skills strike on later
            // eventAttack events while their duration lasts.
            if (skillData.skill1.triggerType == SkillInfo.TriggerType.TriggerOnUse)
            {
                AttackSkill1();
            }
        }

        protected virtual void UseSkill2()
        {
            if (!IsCanUseSkill2()) return;
            QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.ADD, 1);
            GamePlayUIController.instance.pnlGamePlay.SetSkill2Interactable(false);
            GamePlayUIController.instance.pnlGamePlay.SetSkill2Overlay(0);

            _skill2Duration = skillData.skill2.duration;
            _currentSkill2Mana = 0;
            playerController.isCanControlMove = (!skillData.skill2.isControlMove);

            if (!skillData.skill2.canUseWithBaseAttack)
            {
                _baseAttackDisablingSkillCount++;
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            }

            if (skillData.skill2.invincibleDuringUse)
            {
                playerStatus.ApplyEffect(PlayerEffectType.ProtectBySkill);
            }

            if (skillData.skill2.triggerType == SkillInfo.TriggerType.TriggerOnUse)
            {
                AttackSkill2();
            }
        }

        protected virtual void BaseAttack()
        {
            if (playerHealth.isDeath) return;
            // The collider stays live for 0.1 seconds, after which BaseUpdate disables it.
            _delayDisableMeleAttackCollider = 0.1f;
            baseAttackCollider.SetActive(true);
        }

        protected virtual void AttackSkill1() { }

        protected virtual void AttackSkill2() { }

        public virtual void BaseAttackHit()
        {
            RestoreMana(_manaRestorePerHit);
        }
        #endregion

        #region Utility
        protected bool IsCanUseBaseAttack()
        {
            if (playerHealth.isDeath) return false;
            return _currentBaseAttackCooldown <= 0;
        }

        protected bool IsCanUseSkill1()
        {
            if (playerHealth.isDeath) return false;
            // A skill is ready once its mana reaches the cost, and a dead player can use nothing.
            return _currentSkill1Mana >= skillData.skill1.manaCost;
        }

        protected bool IsCanUseSkill2()
        {
            if (playerHealth.isDeath) return false;
            return _currentSkill2Mana >= skillData.skill2.manaCost;
        }

        /// <summary>
        /// Number of active skills that disallow base attacks; it is raised on use and lowered on
        /// end.
        /// </summary>
        private int _baseAttackDisablingSkillCount;

        private void RestoreMana(float amount)
        {
            _currentSkill1Mana += amount;
            _currentSkill2Mana += amount;

            if (_currentSkill1Mana >= skillData.skill1.manaCost)
            {
                // Buttons are only switched on here; UseSkill1 and UseSkill2 switch them off.
                GamePlayUIController.instance.pnlGamePlay.SetSkill1Interactable(true);
            }
            if (_currentSkill2Mana >= skillData.skill2.manaCost)
            {
                GamePlayUIController.instance.pnlGamePlay.SetSkill2Interactable(true);
            }

            // The overlay is the ratio of mana to cost, so 5 of 20 gives 0.25; with no clamp, it
            // can go above 1.
            GamePlayUIController.instance.pnlGamePlay.SetSkill1Overlay(_currentSkill1Mana / skillData.skill1.manaCost);
            GamePlayUIController.instance.pnlGamePlay.SetSkill2Overlay(_currentSkill2Mana / skillData.skill2.manaCost);
        }
        #endregion
    }
}
