namespace GameScripts
{
    public class BossLilithDie : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithDie(BossLilith boss)
        {
            this.boss = boss;
        }
    }

    public class BossLilithReadyRangeAttackType : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithReadyRangeAttackType(BossLilith boss)
        {
            this.boss = boss;
        }
    }

    public class BossLilithRangeAttackType1 : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithRangeAttackType1(BossLilith boss)
        {
            this.boss = boss;
        }
    }

    public class BossLilithRangeAttackType2 : SpineBaseState
    {
        protected BossLilith boss;

        public BossLilithRangeAttackType2(BossLilith boss)
        {
            this.boss = boss;
        }
    }
}
