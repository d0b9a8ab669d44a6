// Stand-in for the Chartboost Android plugin, an ad service: it shows no ad, it prints what it would show.
using System;

public static class ChartboostAndroid {
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) {
		Console.WriteLine("Chartboost: init " + appId);
	}

	public static void showInterstitial(string location) {
		Console.WriteLine("Chartboost: interstitial at " + location);
	}

	public static void showMoreApps() {
		Console.WriteLine("Chartboost: more apps");
	}
}

public static class CBLocation {
	public const string ItemStore = "Item Store";
}
