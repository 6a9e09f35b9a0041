/*
 * A boss that uses only ranged attacks: it alternates two types with at most two of one type in a
 * row, and fires more type-1 projectiles as its health falls. Unlike the base boss, it forwards
 * Spine events and completed animations to the FSM's current state. On PlayerReborn it resumes
 * attacking if it is still alive.
 */
using GameScripts;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GameScripts
{
    public class BossLilith : BaseBoss
    {
        public Transform damageObjectSpawnPoint;
        public Vector2[] listRangeOffsetYAttackSkill1;
        /// <summary>
        /// Projectile count for range attack type 1: set to 5 in Awake and raised by OnHurt up to
        /// 9.
        /// </summary>
        public int numberProjectileRangeAttackType1
        {
            get;
            set;
        }

        public AttackType currentAttackType
        {
            get;
            set;
        }

        public SpineBaseState stateReadyRangeAttackType
        {
            get;
            set;
        }

        public SpineBaseState stateRangeAttack1
        {
            get;
            set;
        }
        public SpineBaseState stateRangeAttack2
        {
            get;
            set;
        }

        [Header("Inspector")]
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rangeAttackType1_1Name = "rangeAttack1_1";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rangeAttackType1_2Name = "rangeAttack1_2";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rangeAttackType1_3Name = "rangeAttack1_3";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rangeAttackType2Name = "rangeAttack2";
        public enum AttackType
        {
            RangeAttackType1,
            RangeAttackType2
        }

        /// <summary>
        /// Streak counters read by MakeAttack to force a switch after two attacks of one type.
        /// </summary>
        private int _attackType1Count = 0;
        private int _attackType2Count = 0;
        protected override void Awake()
        {
            base.Awake();
            dieState = new BossLilithDie(this);
            stateReadyRangeAttackType = new BossLilithReadyRangeAttackType(this);
            stateRangeAttack1 = new BossLilithRangeAttackType1(this);
            stateRangeAttack2 = new BossLilithRangeAttackType2(this);
            numberProjectileRangeAttackType1 = 5;
        }

        private void Update()
        {
            fsm.OnUpdate();
        }

        /// <summary>
        /// The current state has to be a SpineBaseState, or this cast throws.
        /// </summary>
        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            ((SpineBaseState)fsm.currentState).HandleEvent(trackEntry, e);
        }

        protected override void OnAnimationComplete(TrackEntry entry)
        {
            ((SpineBaseState)fsm.currentState).OnAnimationComplete(entry);
        }

        protected override void OnHurt(int currentHealth, int originHealth)
        {
            base.OnHurt(currentHealth, originHealth);
            // The float cast avoids integer division, which would give 0 for any damaged health.
            // Example: 30 of 100 gives 0.3, which fails < 0.2 but passes < 0.4, so the count is 8.
            float rate = (float)currentHealth / originHealth;
            if (rate < 0.2f)
            {
                numberProjectileRangeAttackType1 = 9;
            }
            else if (rate < 0.4f)
            {
                numberProjectileRangeAttackType1 = 8;
            }
            else if (rate < 0.6f)
            {
                numberProjectileRangeAttackType1 = 7;
            }
            else if (rate < 0.8f)
            {
                numberProjectileRangeAttackType1 = 6;
            }
            else if (rate < 1)
            {
                numberProjectileRangeAttackType1 = 5;
            }
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);
            switch (gameState)
            {
                // PlayerDie sent the boss to waitState in the base handler; a living boss waits a
                // random time and attacks again.
                case GameState.PlayerReborn:
                    if (isBossAlive)
                    {
                        GetWaitNextAttackTime();
                        MakeAttack();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Spawns one projectile just past the camera's right edge, in world space. X is camera x
        /// plus half-width plus 1 to 1.5 plus 0.25 per indexSpawn, so index 4 starts 1.0 further
        /// out. Y is camera y plus a value from a randomly chosen min/max entry of
        /// listRangeOffsetYAttackSkill1. An empty list makes the lookup throw.
        /// </summary>
        public void AttackSkill1(int indexSpawn)
        {
            int randomRangeIndex = Random.Range(0, listRangeOffsetYAttackSkill1.Length);
            float spawnPosX = _camTransform.position.x + _camSize.x + Random.Range(1f, 1.5f) + 0.25f * indexSpawn;
            float spawnPosY = _camTransform.position.y + Random.Range(listRangeOffsetYAttackSkill1[randomRangeIndex].x, listRangeOffsetYAttackSkill1[randomRangeIndex].y);
            Vector3 spawnPos = new Vector3(spawnPosX, spawnPosY, 10f);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEnemy).Spawn(CustomPool.PoolKey.LilithSkill1, spawnPos, true);
        }

        public void AttackSkill2()
        {
            bossSound.SkillSound(1, false);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEnemy).Spawn(CustomPool.PoolKey.LilithSkill2, damageObjectSpawnPoint.position, true);
        }

        /// <summary>
        /// Same two-in-a-row rule as the type-A bosses. Example: type 1, type 1 forces type 2,
        /// resets the type-1 count and sets the type-2 count to 1. Both types go through
        /// stateReadyRangeAttackType.
        /// </summary>
        public override void MakeAttack()
        {
            base.MakeAttack();
            if (_attackType1Count >= 2)
            {
                _attackType1Count = 0;
                currentAttackType = AttackType.RangeAttackType2;
            }
            else if (_attackType2Count >= 2)
            {
                _attackType2Count = 0;
                currentAttackType = AttackType.RangeAttackType1;
            }
            else
            {
                currentAttackType = (AttackType)Random.Range(0, 2);
            }
            if(currentAttackType == AttackType.RangeAttackType1)
            {
                _attackType1Count++;
            }
            else if(currentAttackType == AttackType.RangeAttackType2)
            {
                _attackType2Count++;
            }
            fsm.ChangeState(idleState, stateReadyRangeAttackType);
        }
    }
}
