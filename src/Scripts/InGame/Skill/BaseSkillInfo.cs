using System;

namespace GameScripts
{
    [Serializable]
    public class BaseSkillInfo
    {
        public int damage;
        public int upgradeNumber;
    }
}
