// Stand-in for the Etcetera Android plugin's review prompt: the prompt is logged, not shown.
public static class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string bundleId)
	{
		GeneratedPlugin.DebugLog("EtceteraAndroid.askForReview: " + title);
	}

	public static void askForReviewNow(string title, string message, string bundleId)
	{
		GeneratedPlugin.DebugLog("EtceteraAndroid.askForReviewNow: " + title);
	}
}
