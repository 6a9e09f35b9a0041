/*
 * A BossTypeA boss that alternates melee and ranged attacks, ticks its state machine every frame,
 * and spawns pooled projectiles and a death effect. Awake adds a ready-range state and sets the
 * melee and range states after the base states exist.
 */
using Spine.Unity;
using UnityEngine;
using GameScripts;
using Spine;

namespace GameScripts
{
    public class BossHorseMan : BossTypeA
    {
        public SpineBaseState readyRangeAttackState
        {
            get;
            set;
        }

        public float offsetRangeAttackPosY;
        public Transform damageObjectSpawnPoint;

        protected override void Awake()
        {
            base.Awake();
            readyRangeAttackState = new BossHorseManReadyRangeAttack(this);
            meleAttackState = new BossTypeAMeleAttack(this);
            rangeAttackState = new BossHorseManRangeAttack(this);
        }

        /// <summary>
        /// Runs the FSM each frame; Update does not run while the object is inactive before
        /// AwakeBoss.
        /// </summary>
        private void Update()
        {
            fsm.OnUpdate();
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);
            switch (gameState)
            {
                case GameState.AwakeBoss:
                    QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossSlenderCount, ModifyType.ADD, 1);
                    break;

                default:
                    break;
            }
        }

        public override void OnDieState()
        {
            base.OnDieState();
            // The death effect spawns one unit above the boss position.
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEfx).Spawn(CustomPool.PoolKey.Efx_HorseMan_Die, m_Transform.position + Vector3.up, true);
        }

        /// <summary>
        /// Same as GetIdlePos, except Y is fixed at offsetRangeAttackPosY, so ranged attacks come
        /// from a set height.
        /// </summary>
        public void GetRangeAttackLocalPos()
        {
            float posX = Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;

            localIdlePos = new Vector3(posX, offsetRangeAttackPosY, 10f);
        }

        /// <summary>
        /// Caps streaks at two: after two melee attacks the next one is ranged, and after two
        /// ranged attacks the next one is melee. Otherwise it picks the AttackType with value 0 or
        /// 1 at random. Example: with melee, melee, the melee count resets to 0, ranged is forced
        /// and the ranged count becomes 1. The chosen state is passed to the FSM together with
        /// idleState.
        /// </summary>
        public override void MakeAttack()
        {
            base.MakeAttack();
            if (_currentMeleAttackCount >= 2)
            {
                _currentMeleAttackCount = 0;
                _currentAttackType = AttackType.RangeAttack;
            }
            else if (_currentRangeAttackCount >= 2)
            {
                _currentRangeAttackCount = 0;
                _currentAttackType = AttackType.MeleAttack;
            }
            else
            {
                _currentAttackType = (AttackType)Random.Range(0, 2);
            }
            if (_currentAttackType == AttackType.MeleAttack)
            {
                _currentMeleAttackCount++;
                fsm.ChangeState(idleState, moveForwardState);
            }
            else if (_currentAttackType == AttackType.RangeAttack)
            {
                _currentRangeAttackCount++;
                fsm.ChangeState(idleState, readyRangeAttackState);
            }
        }

        public void AttackSkill1()
        {
            bossSound.SkillSound(0, false);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEnemy).Spawn(CustomPool.PoolKey.HorseManBossSkill1, damageObjectSpawnPoint.position, true);
        }
    }
}
