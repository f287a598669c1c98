// Stand-in for the ConsoliAds ad SDK. Not the SDK: no ad network is reached; showing an ad prints a
// line saying which ad a player would see, and a rewarded video, once shown, raises
// onRewardedVideoAdShownEvent.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdShownEvent;

    public string rateUsURL;
    public string moreFunURL;

    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;

    public void LogScreen(string screenName) => Debug.Log("ConsoliAds screen: " + screenName);

    public void ShowInterstitial(int sceneIndex) => Debug.Log("Ad shown: interstitial of scene " + sceneIndex);

    public void ShowBanner() => Debug.Log("Ad shown: banner");

    public void ShowRewardedVideo()
    {
        Debug.Log("Ad shown: rewarded video");
        onRewardedVideoAdShownEvent?.Invoke();
    }
}
