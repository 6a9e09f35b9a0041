using System;

namespace GameScripts
{
    [Serializable]
    public class BaseAttackInfo : BaseSkillInfo
    {
        [Serializable]
        public struct UpgradeInfo
        {
            public int price;
        }

        public float coolDown;
        public float manaRestorePerHit;
        public UpgradeInfo[] upgradeInfo;
    }
}
