// Stand-in for the company's AdMob wrapper (AdmobAds, reached through PersistentSingleton<AdmobAds>)
// and the ad result (ShowResult): no ad is ever loaded. A rewarded video answers Failed through
// its callback, unless a test has set another answer with SetRewardedVideoAnswer. Interstitial
// calls only write a log line. Host.onReset puts the answer back to Failed.
using System;
using UnityEngine;

public enum ShowResult
{
    Failed,
    Skipped,
    Finished
}

public class AdmobAds : MonoBehaviour
{
    private static ShowResult _rewardedVideoAnswer = ShowResult.Failed;

    static AdmobAds()
    {
        Host.onReset += () => _rewardedVideoAnswer = ShowResult.Failed;
    }

    // Test hook: the answer every rewarded video gives from now on (Failed until set).
    public static void SetRewardedVideoAnswer(ShowResult answer)
    {
        _rewardedVideoAnswer = answer;
    }

    // Whether an interstitial is loaded: never.
    public bool IsLoaded()
    {
        return false;
    }

    public void RequestInterstitial()
    {
        Debug.Log("Ads: RequestInterstitial (no ad network)");
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: ShowInterstitial (no ad loaded)");
    }

    public void ShowVideoReward(Action<ShowResult> callback)
    {
        ShowResult answer = _rewardedVideoAnswer;
        Debug.Log("Ads: ShowVideoReward -> " + answer);
        if (callback != null)
        {
            callback(answer);
        }
    }
}
