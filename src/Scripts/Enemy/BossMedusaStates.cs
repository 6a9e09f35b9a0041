namespace GameScripts
{
    public class BossMedusaDie : SpineBaseState
    {
        protected BossMedusa boss;

        public BossMedusaDie(BossMedusa boss)
        {
            this.boss = boss;
        }
    }

    public class BossMedusaReadyRangeAttack : SpineBaseState
    {
        protected BossMedusa boss;

        public BossMedusaReadyRangeAttack(BossMedusa boss)
        {
            this.boss = boss;
        }
    }

    public class BossMedusaRangeAttack : SpineBaseState
    {
        protected BossMedusa boss;

        public BossMedusaRangeAttack(BossMedusa boss)
        {
            this.boss = boss;
        }
    }
}
