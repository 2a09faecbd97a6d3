// Stand-in for the ad network SDK (banners and interstitials): shows nothing; a banner is 0 high; an interstitial "shown" is only counted and logged.
using System;

public static class AdNetwork
{
	// How many interstitials the game asked to show
	public static int InterstitialsShown;

	public static float GetBannerHeight()
	{
		return 0;
	}

	// No banner is ever shown, so there is nothing to hide
	public static void HideBanner()
	{
	}

	public static void ShowInterstitial()
	{
		++InterstitialsShown;
		Console.WriteLine("Ads: interstitial #" + InterstitialsShown + " requested (nothing shown)");
	}
}
