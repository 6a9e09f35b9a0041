using System;

namespace GameScripts
{
    [Serializable]
    public class BossSpeed
    {
    }
}
