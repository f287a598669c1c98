using UnityEngine;

/// <summary>
/// The game's wrapper around the ConsoliAds SDK. Once "RemoveAds" is 1 the interstitials, the
/// exit ad and the banner show nothing; the rewarded video stays, as the player asks for it.
/// </summary>
public class ConsoliPELDERIXUtills
{
    const int appExitScene = 0;

    static bool adsRemoved()
    {
        return PlayerPrefs.GetInt("RemoveAds") == 1;
    }

    public static void showAd(int sceneIndex)
    {
        if (!adsRemoved())
        {
            ConsoliAds.Instance.ShowInterstitial(sceneIndex);
        }
    }

    public static void showExitAd()
    {
        showAd(appExitScene);
    }

    public static void showBanner()
    {
        if (!adsRemoved())
        {
            ConsoliAds.Instance.ShowBanner();
        }
    }

    public static void showRewardedVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo();
    }

    public static void logScreen(string screenName)
    {
        ConsoliAds.Instance.LogScreen(screenName);
    }

    public static void removeAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
    }
}
