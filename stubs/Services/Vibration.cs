// Stand-in for the Vibration plugin (Vibration), with the game's isEnable switch: there is no
// device, so it keeps what it was asked and writes one log line per vibration or cancel. While
// isEnable is false a request does not vibrate and is not counted. Host.onReset forgets the record
// and enables it again.
using UnityEngine;

public static class Vibration
{
    public static bool isEnable = true;

    static Vibration()
    {
        Host.onReset += () =>
        {
            isEnable = true;
            vibrateCount = 0;
            cancelCount = 0;
            lastMilliseconds = 0;
            lastPattern = null;
            lastRepeat = 0;
        };
    }

    /// <summary>How many vibrations were made (while enabled).</summary>
    public static int vibrateCount { get; private set; }

    /// <summary>How many times Cancel was called.</summary>
    public static int cancelCount { get; private set; }

    /// <summary>The length of the last single vibration, in milliseconds.</summary>
    public static long lastMilliseconds { get; private set; }

    /// <summary>The last pattern asked for (null after a single vibration).</summary>
    public static long[] lastPattern { get; private set; }

    public static int lastRepeat { get; private set; }

    public static void Vibrate(long milliseconds)
    {
        if (!isEnable)
        {
            return;
        }
        Debug.Log("Vibration: " + milliseconds + " ms");
        vibrateCount++;
        lastMilliseconds = milliseconds;
        lastPattern = null;
        lastRepeat = -1;
    }

    public static void Vibrate(long[] pattern, int repeat)
    {
        if (!isEnable)
        {
            return;
        }
        Debug.Log("Vibration: pattern " + (pattern != null ? string.Join(" ", pattern) : "") + " ms, repeat " + repeat);
        vibrateCount++;
        lastPattern = pattern != null ? (long[])pattern.Clone() : null;
        lastRepeat = repeat;
        lastMilliseconds = 0;
        if (pattern != null)
        {
            foreach (long ms in pattern)
            {
                lastMilliseconds += ms;
            }
        }
    }

    public static void Cancel()
    {
        Debug.Log("Vibration: Cancel");
        cancelCount++;
    }
}
