// Stand-in for the Vibration plugin (Vibration), with the game's isEnable switch: there is no
// device, so it writes one log line per vibration or cancel. While isEnable is false a request
// does not vibrate. Host.onReset enables it again.
using UnityEngine;

public static class Vibration
{
    public static bool isEnable = true;

    static Vibration()
    {
        Host.onReset += () =>
        {
            isEnable = true;
        };
    }

    public static void Vibrate(long milliseconds)
    {
        if (!isEnable)
        {
            return;
        }
        Debug.Log("Vibration: " + milliseconds + " ms");
    }

    public static void Vibrate(long[] pattern, int repeat)
    {
        if (!isEnable)
        {
            return;
        }
        Debug.Log("Vibration: pattern " + (pattern != null ? string.Join(" ", pattern) : "") + " ms, repeat " + repeat);
    }

    public static void Cancel()
    {
        Debug.Log("Vibration: Cancel");
    }
}
