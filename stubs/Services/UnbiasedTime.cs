// Stand-in for the UnbiasedTime plugin (UnbiasedTime): a clock the player cannot cheat by changing
// the device's time. Here it is the local clock.
using System;

public class UnbiasedTime
{
    private static UnbiasedTime _instance;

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
        return DateTime.Now;
    }
}
