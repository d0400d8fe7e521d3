// Stand-in for the AdMob Android plugin, which these machines lack: no network and no ads; each call
// prints one line, such as "ad: banner shown".
using System;

public enum AdMobAndroidAd { SmartBanner }

public enum AdMobAdPlacement { TOP_LEFT }

public static class AdMobAndroid {

	static bool interstitialReady;

	public static void createBanner (string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { Console.WriteLine("ad: banner shown"); }
	public static void destroyBanner () { Console.WriteLine("ad: banner removed"); }

	// The interstitial is ready once requested, until it is shown.
	public static void requestInterstital (string adUnitId) {
		interstitialReady = true;
		Console.WriteLine("ad: interstitial requested");
	}

	public static bool isInterstitalReady () { return interstitialReady; }

	public static void displayInterstital () {
		interstitialReady = false;
		Console.WriteLine("ad: interstitial shown");
	}
}
