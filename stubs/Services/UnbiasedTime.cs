// Stand-in for the UnbiasedTime plugin (UnbiasedTime): a clock the player cannot cheat by changing
// the device's time. Here it is the local clock plus an offset that a test or the host may set
// (UnbiasedTime.Instance.offset); Host.onReset sets the offset back to zero.
using System;
using UnityEngine;

public class UnbiasedTime
{
    private static UnbiasedTime _instance;

    /// <summary>Host/test hook: added to the local clock.</summary>
    public TimeSpan offset = TimeSpan.Zero;

    static UnbiasedTime()
    {
        Host.onReset += () =>
        {
            if (_instance != null)
            {
                _instance.offset = TimeSpan.Zero;
            }
        };
    }

    public static UnbiasedTime Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnbiasedTime();
            }
            return _instance;
        }
    }

    public DateTime Now()
    {
        return DateTime.Now + offset;
    }
}
