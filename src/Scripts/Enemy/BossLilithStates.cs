using Spine;

namespace GameScripts
{
    public class BossLilithDie : BossDie
    {
        public BossLilithDie(BossLilith boss) : base(boss)
        {
        }
    }

    // Reaches her place, then casts the attack chosen by MakeAttack.
    public class BossLilithReadyRangeAttackType : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithReadyRangeAttackType(BossLilith boss)
        {
            this.boss = boss;
        }

        public override void OnUpdateState()
        {
            if (BossStateUtils.MoveTo(boss, boss.localIdlePos, boss.moveSpeed.moveSpeed))
            {
                if (boss.currentAttackType == BossLilith.AttackType.RangeAttackType1)
                {
                    boss.fsm.ChangeState(boss.stateRangeAttack1);
                }
                else
                {
                    boss.fsm.ChangeState(boss.stateRangeAttack2);
                }
            }
        }
    }

    // A volley of projectiles from the right of the screen, one at each event of the casting loop.
    public class BossLilithRangeAttackType1 : SpineBaseState
    {
        protected BossLilith boss;
        private int _projectileCount;

        public BossLilithRangeAttackType1(BossLilith boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            _projectileCount = 0;
            boss.bossSound.SkillSound(0, false);
            boss.PlayAnimation(boss.rangeAttackType1_1Name, false);
            boss.AddAnimation(boss.rangeAttackType1_2Name, true);
        }

        public override void HandleEvent(TrackEntry trackEntry, Event e)
        {
            if (!BossStateUtils.Is(e, boss.eventAttack) || _projectileCount >= boss.numberProjectileRangeAttackType1)
            {
                return;
            }

            boss.AttackSkill1(_projectileCount);
            _projectileCount++;
            if (_projectileCount >= boss.numberProjectileRangeAttackType1)
            {
                boss.PlayAnimation(boss.rangeAttackType1_3Name, false);
            }
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.rangeAttackType1_3Name))
            {
                boss.GetWaitNextAttackTime();
                boss.MakeAttack();
            }
        }
    }

    // One projectile at the animation's event.
    public class BossLilithRangeAttackType2 : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithRangeAttackType2(BossLilith boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.PlayAnimation(boss.rangeAttackType2Name, false);
        }

        public override void HandleEvent(TrackEntry trackEntry, Event e)
        {
            if (BossStateUtils.Is(e, boss.eventAttack))
            {
                boss.AttackSkill2();
            }
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.rangeAttackType2Name))
            {
                boss.GetWaitNextAttackTime();
                boss.MakeAttack();
            }
        }
    }
}
