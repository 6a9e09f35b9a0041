using System;

namespace GameScripts
{
    [Serializable]
    public class BossSpeed
    {
        public float moveSpeed = 4f;
        public float moveForwardSpeed = 10f;
    }
}
