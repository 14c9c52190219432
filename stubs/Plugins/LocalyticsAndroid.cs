// Stand-in for the Localytics Android plugin (analytics): sessions, events and screens are logged, not sent.
using System.Collections.Generic;

public static class LocalyticsAndroid
{
	/// <summary>
	/// The app key goes unused here; Localytics opens its session under it.
	/// </summary>
	public static void startSession(string appKey)
	{
		GeneratedPlugin.DebugLog("LocalyticsAndroid.startSession");
	}

	public static void endSession()
	{
		GeneratedPlugin.DebugLog("LocalyticsAndroid.endSession");
	}

	public static void tagEvent(string eventName)
	{
		GeneratedPlugin.DebugLog("LocalyticsAndroid.tagEvent: " + eventName);
	}

	public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
	{
		GeneratedPlugin.DebugLog("LocalyticsAndroid.tagEventWithAttributes: " + eventName);
	}

	public static void tagScreen(string screenName)
	{
		GeneratedPlugin.DebugLog("LocalyticsAndroid.tagScreen: " + screenName);
	}
}
