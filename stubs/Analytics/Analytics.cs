// Stand-in for the company's analytics wrapper (Analytics): every Log... call writes one log line.
using UnityEngine;

public static class Analytics
{
    public static void LogEndGameLose(string distance)
    {
        Debug.Log("Analytics: EndGameLose " + distance);
    }

    public static void LogCustomData(string eventName, int value)
    {
        Debug.Log("Analytics: CustomData " + eventName + " = " + value);
    }

    public static void LogRespawnByVideo()
    {
        Debug.Log("Analytics: RespawnByVideo");
    }

    public static void LogSpentCredit(string itemName, int amount)
    {
        Debug.Log("Analytics: SpentCredit " + itemName + " " + amount);
    }

    public static void LogSceneName(string sceneName)
    {
        Debug.Log("Analytics: SceneName " + (sceneName ?? "(none)"));
    }

    public static void LogDailyLogin(int dayCount)
    {
        Debug.Log("Analytics: DailyLogin " + dayCount);
    }

    public static void LogVideoShop()
    {
        Debug.Log("Analytics: VideoShop");
    }

    public static void LogPurchase(float price, string currency, string productId)
    {
        Debug.Log("Analytics: Purchase " + productId + " " + price + " " + currency);
    }
}
