// Stand-in for the SGAgent Android analytics plugin: events are logged, not sent.
using System.Collections.Generic;

public static class SGAgentAndroid
{
	public static void init(string gameKey, string gameId)
	{
		GeneratedPlugin.DebugLog("SGAgentAndroid.init: " + gameId);
	}

	public static void logEvent(string eventName)
	{
		GeneratedPlugin.DebugLog("SGAgentAndroid.logEvent: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		GeneratedPlugin.DebugLog("SGAgentAndroid.logEvent: " + eventName);
	}
}
