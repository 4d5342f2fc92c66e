// Stand-in for the Google Mobile Ads service: no ad is ever shown; a rewarded ad counts as watched, so its reward callback runs.
using UnityEngine;
using UnityEngine.Events;

public class GoogleMobileAdsManager
{
    private static GoogleMobileAdsManager instance;

    public static GoogleMobileAdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GoogleMobileAdsManager();
            }
            return instance;
        }
    }

    public void ShowInterstitial()
    {
        Debug.Log("Interstitial ad (stand-in: none shown)");
    }

    /// <summary>
    /// The callbacks run in the order an ad would give them: started, rewarded, closed. Each may be null.
    /// </summary>
    public void ShowRewardingAd(UnityAction onStarted, UnityAction onClosed, UnityAction onRewarded)
    {
        Debug.Log("Rewarded ad (stand-in: none shown, counted as watched)");
        if (onStarted != null)
        {
            onStarted();
        }
        if (onRewarded != null)
        {
            onRewarded();
        }
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
