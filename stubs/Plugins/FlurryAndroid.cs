// Stand-in for the Flurry Android plugin (analytics and interstitial ads): sessions and events are logged, not sent;
// no ad is ever fetched.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.onStartSession");
	}

	public static void onEndSession()
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.onEndSession");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.logEvent: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.logEvent: " + eventName);
	}

	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize)
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.fetchAdsForSpace: " + adSpace + ", no ad");
	}

	public static void displayAd(string adSpace, FlurryAdPlacement adSize, int timeout)
	{
		GeneratedPlugin.DebugLog("FlurryAndroid.displayAd: " + adSpace + ", no ad");
	}
}
