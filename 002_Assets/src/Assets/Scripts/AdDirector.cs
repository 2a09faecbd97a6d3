using UnityEngine;
using System;

[Serializable]
public class AdDirector : MonoBehaviour
{
    // Levels loaded through the ad director since the program started
    static int levelLoadCount = 0;

    public static void HideAds()
    {
        AdNetwork.HideBanner();
    }

    // Menus are lifted above the banner
    public static float GetBannerHeight()
    {
        return AdNetwork.GetBannerHeight();
    }

    // Loads a level; the unpaid edition shows an interstitial every
    // interstitialInterval-th time
    public static void LoadLevel(string levelName, int interstitialInterval)
    {
        ++levelLoadCount;
        if (FeatureVersionType.Free == FeatureDirector.Version &&
            interstitialInterval > 0 &&
            0 == levelLoadCount % interstitialInterval)
            AdNetwork.ShowInterstitial();

        Application.LoadLevel(levelName);
    }
}
