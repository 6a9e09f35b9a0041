using System;

namespace GameScripts
{
    [Serializable]
    public class BonusItem
    {
        public bool isHealth;
        public bool isMagnet;
        public bool isShield;
        public bool isSkipZone1;
    }
}
