using Spine;
using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    public class BossTypeA : BaseBoss
    {
        public enum AttackType
        {
            MeleAttack,
            RangeAttack
        }

        #region Properties

        public SpineBaseState moveForwardState { get; set; }
        public SpineBaseState meleAttackState { get; set; }
        public SpineBaseState rangeAttackState { get; set; }

        #endregion

        #region Variables

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string meleAttackAnimationName = "meleAttack";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rangeAttackAnimationName = "rangeAttack";
        // Hits the player where it stands (a damage message) when it is set active at the melee attack's event.
        public GameObject meleAttackDamageObject;

        protected AttackType _currentAttackType;
        protected int _currentMeleAttackCount;
        protected int _currentRangeAttackCount;

        #endregion

        #region MonoBehaviour callbacks

        protected override void Awake()
        {
            base.Awake();
            moveForwardState = new BossTypeAMoveForward(this);
            meleAttackDamageObject.SetActive(false);
        }

        #endregion

        #region Override Method

        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            ((SpineBaseState)fsm.currentState).HandleEvent(trackEntry, e);
        }

        protected override void OnAnimationComplete(TrackEntry entry)
        {
            ((SpineBaseState)fsm.currentState).OnAnimationComplete(entry);
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);
            switch (gameState)
            {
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

        public override void OnMoveForwardComplete()
        {
            fsm.ChangeState(meleAttackState);
        }

        #endregion
    }

    // Runs up to the player for a melee attack.
    public class BossTypeAMoveForward : SpineBaseState
    {
        protected BossTypeA boss;

        public BossTypeAMoveForward(BossTypeA boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.PlayAnimation(boss.idleAnimationName, true);
        }

        public override void OnUpdateState()
        {
            Vector3 playerPos = GameController.instance.player.transform.position;
            Vector3 target = boss.m_Transform.parent.InverseTransformPoint(playerPos + new Vector3(boss.meleAttackOffsetX, boss.meleAttackOffsetY, 0f));
            target.z = boss.m_Transform.localPosition.z;
            if (BossStateUtils.MoveTo(boss, target, boss.moveSpeed.moveForwardSpeed))
            {
                boss.OnMoveForwardComplete();
            }
        }
    }

    // Strikes at the animation's event, then waits for the next attack.
    public class BossTypeAMeleAttack : SpineBaseState
    {
        protected BossTypeA boss;

        public BossTypeAMeleAttack(BossTypeA boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.PlayAnimation(boss.meleAttackAnimationName, false);
        }

        public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            if (BossStateUtils.Is(e, boss.eventAttack))
            {
                boss.bossSound.MeleAttackSound();
                boss.meleAttackDamageObject.SetActive(true);
            }
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.meleAttackAnimationName))
            {
                boss.GetWaitNextAttackTime();
                boss.MakeAttack();
            }
        }

        public override void OnExitState()
        {
            boss.meleAttackDamageObject.SetActive(false);
        }
    }
}
