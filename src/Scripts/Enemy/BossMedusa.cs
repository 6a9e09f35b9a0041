/*
 * A BossTypeA boss that mixes melee and laser range attacks with the same two-in-a-row cap, and
 * uses its own ready, range and die states. It hides both lasers on reset by clearing their start
 * colour. ChangeLazerSize pulses their width while firing, stepping it by Time.deltaTime on each
 * call.
 */
using Spine.Unity;
using UnityEngine;
using GameScripts;

namespace GameScripts
{
    public class BossMedusa : BossTypeA
    {
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string readyRangeAttackAnimationName = "ready";
        public SpineBaseState readyRangeAttackState
        {
            get;
            set;
        }

        public LineRenderer rangeAttackLazer1;
        public LineRenderer rangeAttackLazer2;
        public float offsetRangeAttackPosY;
        public ParticleSystem efxHitPlayer;

        /// <summary>
        /// Ping-pong timer between 0 and timeChangeLazerSizel; pingPongDirect is +1 while it rises
        /// and -1 while it falls.
        /// </summary>
        private float currentTimeChangeLazerSizel;
        public float rangeAttackTime = 1.5f;
        /// <summary>
        /// Timing values in seconds, read by the range attack state.
        /// </summary>
        public float rangeAttackDelayDmg = 0.25f;
        public float rangeAttackDmg = 0.75f;
        private float timeChangeLazerSizel = 0.25f;
        private int pingPongDirect = 1;
        
        protected override void Awake()
        {
            base.Awake();
            dieState = new BossMedusaDie(this);
            readyRangeAttackState = new BossMedusaReadyRangeAttack(this);
            rangeAttackState = new BossMedusaRangeAttack(this);
            meleAttackState = new BossTypeAMeleAttack(this);
            // Sets both lasers' sorting layer from the MediumFront enum value so they draw in that
            // layer.
            rangeAttackLazer1.sortingLayerID = (int)GameConstant.SortingLayers.MediumFront;
            rangeAttackLazer2.sortingLayerID = (int)GameConstant.SortingLayers.MediumFront;
        }

        public override void ResetValue()
        {
            base.ResetValue();
            // A clear start colour hides the start of each laser until the range attack sets it
            // again.
            rangeAttackLazer1.startColor = Color.clear;
            rangeAttackLazer2.startColor = Color.clear;
        }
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
                    QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossMedusaCount, ModifyType.ADD, 1);
                    break;

                default:
                    break;
            }
        }

        public override void OnDieState()
        {
            base.OnDieState();
            // The death effect spawns at the boss position.
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEfx).Spawn(CustomPool.PoolKey.Efx_Medusa_Die, m_Transform.position, true);
        }

        /// <summary>
        /// Adds deltaTime in the current direction, flips direction at either end, then maps the
        /// timer to a width between 0.35 and 0.45. Example: 0.125 s of 0.25 s gives 0.4. The timer
        /// can pass an end by one frame, but Mathf.Lerp clamps its factor, so the width stays in
        /// range.
        /// </summary>
        public void ChangeLazerSize()
        {
            currentTimeChangeLazerSizel += pingPongDirect * Time.deltaTime;
            if (currentTimeChangeLazerSizel >= timeChangeLazerSizel)
            {
                pingPongDirect = -1;
            }
            else if (currentTimeChangeLazerSizel <= 0)
            {
                pingPongDirect = 1;
            }
            float width = Mathf.Lerp(0.35f, 0.45f, currentTimeChangeLazerSizel / timeChangeLazerSizel);
            rangeAttackLazer1.widthMultiplier = width;
            rangeAttackLazer2.widthMultiplier = width;
        }

        #region public function
        /// <summary>
        /// Same as GetIdlePos, except Y is fixed at offsetRangeAttackPosY.
        /// </summary>
        public void GetRangeAttackLocalPos()
        {
            float posX = Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;

            localIdlePos = new Vector3(posX, offsetRangeAttackPosY, 10f);
        }
        /// <summary>
        /// Caps melee and ranged streaks at two each, then passes idleState and the next state to
        /// the FSM. Example: ranged, ranged resets the ranged count and forces melee, so the next
        /// state is moveForwardState.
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
        #endregion
    }
}
