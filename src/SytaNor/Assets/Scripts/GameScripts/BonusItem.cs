using System;

namespace GameScripts
{
    /// <summary>
    /// The start items bought for the next run.
    /// </summary>
    [Serializable]
    public class BonusItem
    {
        public bool isHealth;
        public bool isMagnet;
        public bool isShield;
        public bool isSkipZone1;
    }
}
