// Stand-ins for the ad networks (Google Mobile Ads, StartApp, Leadbolt): each prints the ad it
// shows; a requested ad counts as loaded until it is shown.
using UnityEngine;

public class GoogleMobileAdsScript : MonoBehaviour
{
	public Ad bannerView, interstitial;

	public void RequestBanner() => bannerView = new Ad { kind = "Google banner" };
	public void RequestInterstitial() => interstitial = new Ad { kind = "Google interstitial" };
	public void ShowInterstitial() => interstitial.Show();

	public class Ad
	{
		internal string kind;
		bool loaded = true;

		public bool IsLoaded() => loaded;

		public void Show()
		{
			Debug.Log("Ad shown: " + kind);
			loaded = false;
		}
	}
}

public class StartAppAds : MonoBehaviour
{
	bool loaded;

	public void loadAd() => loaded = true;
	public bool isAdLoaded() => loaded;

	public void showAd()
	{
		Debug.Log("Ad shown: StartApp interstitial");
		loaded = false;
	}
}

public static class LeadBoltAds
{
	public static bool isLeadboltLoaded;

	public static void initialize() { }
	public static void loadModuleToCache() => isLeadboltLoaded = true;

	public static void loadModule()
	{
		Debug.Log("Ad shown: Leadbolt interstitial");
		isLeadboltLoaded = false;
	}
}
