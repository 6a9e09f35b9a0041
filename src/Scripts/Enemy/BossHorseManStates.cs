using Spine;

namespace GameScripts
{
    // Goes down to the ground line it shoots along, then attacks.
    public class BossHorseManReadyRangeAttack : SpineBaseState
    {
        protected BossHorseMan boss;

        public BossHorseManReadyRangeAttack(BossHorseMan boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.GetRangeAttackLocalPos();
            boss.PlayAnimation(boss.idleAnimationName, true);
        }

        public override void OnUpdateState()
        {
            if (BossStateUtils.MoveTo(boss, boss.localIdlePos, boss.moveSpeed.moveSpeed))
            {
                boss.fsm.ChangeState(boss.rangeAttackState);
            }
        }
    }

    // Throws its skill at the animation's event, then waits for the next attack.
    public class BossHorseManRangeAttack : SpineBaseState
    {
        protected BossHorseMan boss;

        public BossHorseManRangeAttack(BossHorseMan boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.PlayAnimation(boss.rangeAttackAnimationName, false);
        }

        public override void HandleEvent(TrackEntry trackEntry, Event e)
        {
            if (BossStateUtils.Is(e, boss.eventAttack))
            {
                boss.AttackSkill1();
            }
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.rangeAttackAnimationName))
            {
                boss.GetWaitNextAttackTime();
                boss.MakeAttack();
            }
        }
    }
}
