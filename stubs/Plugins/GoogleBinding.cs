// Stand-in for the Google Analytics binding: the session and events are logged, not sent; the epoch time is the
// clock's.
using System;
using System.Collections.Generic;

public class GoogleBinding
{
	public long TimeFirstPlayed;
	public long TimeLastPlayed;
	public int NumPlays;

	public static long GetEpochTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public void StartSession(string accountId, string domain)
	{
		GeneratedPlugin.DebugLog("GoogleBinding.StartSession: " + domain);
	}

	public void TagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
	{
		GeneratedPlugin.DebugLog("GoogleBinding.TagEventWithAttributes: " + eventName);
	}
}
