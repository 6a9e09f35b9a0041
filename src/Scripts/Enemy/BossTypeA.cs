namespace GameScripts
{
    /// <summary>
    /// A boss that alternates melee and range attacks.
    /// </summary>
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

        protected AttackType _currentAttackType;
        protected int _currentMeleAttackCount;
        protected int _currentRangeAttackCount;

        #endregion
    }

    public class BossTypeAMeleAttack : SpineBaseState
    {
        protected BossTypeA boss;

        public BossTypeAMeleAttack(BossTypeA boss)
        {
            this.boss = boss;
        }
    }
}
