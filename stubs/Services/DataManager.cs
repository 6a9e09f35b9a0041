// Stand-in for the company SDK's DataManager (called by PanelShop): keeps the remove-ads flag it is
// given and writes a log line. Host.onReset clears the flag.
using UnityEngine;

public static class DataManager
{
    static DataManager()
    {
        Host.onReset += () => isRemoveAds = false;
    }

    public static bool isRemoveAds { get; private set; }

    public static void SetRemoveAds(bool value)
    {
        isRemoveAds = value;
        Debug.Log("DataManager: SetRemoveAds " + value);
    }
}
