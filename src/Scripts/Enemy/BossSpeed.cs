using System;

namespace GameScripts
{
    /// <summary>How fast a boss moves (units a second, in the camera's frame).</summary>
    [Serializable]
    public class BossSpeed
    {
        public float moveSpeed = 4f;
        public float moveForwardSpeed = 10f;
    }
}
