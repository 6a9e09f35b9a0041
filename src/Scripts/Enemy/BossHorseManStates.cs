namespace GameScripts
{
    public class BossHorseManReadyRangeAttack : SpineBaseState
    {
        protected BossHorseMan boss;

        public BossHorseManReadyRangeAttack(BossHorseMan boss)
        {
            this.boss = boss;
        }
    }

    public class BossHorseManRangeAttack : SpineBaseState
    {
        protected BossHorseMan boss;

        public BossHorseManRangeAttack(BossHorseMan boss)
        {
            this.boss = boss;
        }
    }
}
