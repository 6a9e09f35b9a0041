namespace GameScripts
{
    public class BossWaitState : SpineBaseState
    {
        protected BaseBoss boss;

        public BossWaitState(BaseBoss boss)
        {
            this.boss = boss;
        }
    }

    public class BossAppearState : SpineBaseState
    {
        protected BaseBoss boss;

        public BossAppearState(BaseBoss boss)
        {
            this.boss = boss;
        }
    }

    public class BossIdleState : SpineBaseState
    {
        protected BaseBoss boss;

        public BossIdleState(BaseBoss boss)
        {
            this.boss = boss;
        }
    }

    public class BossGonnaDie : SpineBaseState
    {
        protected BaseBoss boss;

        public BossGonnaDie(BaseBoss boss)
        {
            this.boss = boss;
        }
    }

    public class BossDie : SpineBaseState
    {
        protected BaseBoss boss;

        public BossDie(BaseBoss boss)
        {
            this.boss = boss;
        }
    }
}
