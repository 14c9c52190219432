/*
 * Collects gameplay analytics into static per-session and per-level tables and pushes them to the
 * Analytics wrapper. Counters add up between reports. Bucketed counters become band labels through
 * Analytics.Bucketize, using thresholds that AddDefaults loads from the settings JSON, while the
 * NoBuckets tables report raw counts. ReportSession and ReportLevel turn counters into event
 * pairs, send one event with all collected pairs, and then clear tables. Persistent values such as
 * launch and session counts live in the Saveable dictionary, with Load and Save bracketing them.
 * Start opens the provider sessions, and the pause and quit hooks report the session.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AnalyticsManager : Saveable 
{		
	/// <summary>
	/// Bucketed counters are summed per key by the Counter methods and turned into band labels only
	/// at report time, so a key with no entry in counterBuckets is logged as an error and left out
	/// of the report.
	/// </summary>
	static Dictionary<string,int> sessionCounterData = new Dictionary<string,int>();
	static Dictionary<string,int> levelCounterData = new Dictionary<string,int>();
	static Dictionary<string,int> sessionCounterDataNoBuckets = new Dictionary<string,int>();
	static Dictionary<string,int> levelCounterDataNoBuckets = new Dictionary<string,int>();
	/// <summary>
	/// Thresholds per counter key, filled from the settings' buckets in AddDefaults; both bucketed
	/// reports look up each counter key here.
	/// </summary>
	public static Dictionary<string,int[]> counterBuckets = new Dictionary<string, int[]>();
	/// <summary>
	/// Key/value pairs sent as the parameters of one event per report; a repeated key keeps only
	/// its latest value.
	/// </summary>
	static Dictionary<string,string> sessionData = new Dictionary<string,string>();
	static Dictionary<string,string> levelData = new Dictionary<string,string>();
	/// <summary>
	/// Number of sessions started for each device identifier; restored in Load and written back in
	/// Save.
	/// </summary>
	static Hashtable uniqueIds = new Hashtable();
	static AnalyticsSettingsData analyticsSettingsData;
	
	/// <summary>
	/// Set only at the end of Start, so pause callbacks that arrive earlier return without doing
	/// anything.
	/// </summary>
	bool initted = false;
	
	public static AnalyticsManager instance{
		get{ return Singleton<AnalyticsManager>.instance; }
	}
	
	public void Start()
	{
		// don't destroy the object
		//
		DontDestroyOnLoad( this );
		
		// SG Agent
		//
		Analytics.StartSGAgentSession("YOUR_SG_AGENT_KEY", "25");

		// Localytics
		//
		if(string.IsNullOrEmpty(MasterObject.build.localyticsID)) {
			GeneratedPlugin.DebugLogWarning("no localytics key");
			Analytics.useLocalytics = false;
		}
		else if (GeneratedBuild.type == BuildType.Store) {
			// Store builds use the main ID. Other builds also need the debug ID, and without it
			// Localytics stays off even though a main ID exists.
			Analytics.StartLocalyticsSession(MasterObject.build.localyticsID);
		} else {
			if(string.IsNullOrEmpty(MasterObject.build.debugLocalyticsID)) {
			GeneratedPlugin.DebugLogWarning("no debug localytics key");
			Analytics.useLocalytics = false;
			}
			else {
				Analytics.StartLocalyticsSession(MasterObject.build.debugLocalyticsID);
			}
		}
		
		//Flurry
		if(string.IsNullOrEmpty(MasterObject.build.flurryID)) {
			GeneratedPlugin.DebugLogWarning("no flurry key");
			Analytics.useFlurry = false;
		}
		else if (GeneratedBuild.type == BuildType.Store) {
			// Same rule as Localytics: a non-store build without a debug ID turns Flurry off.
			Analytics.StartFlurrySession(MasterObject.build.flurryID);
		} else {
			if(string.IsNullOrEmpty(MasterObject.build.debugFlurryID)) {
			GeneratedPlugin.DebugLogWarning("no debug flurry key");
			Analytics.useFlurry = false;
			}
			else {
				Analytics.StartFlurrySession(MasterObject.build.debugFlurryID);
			}
		}
		
		//Google
		if(string.IsNullOrEmpty(MasterObject.build.googleID)) {
			GeneratedPlugin.DebugLogWarning("No Google ID");
			Analytics.useGoogle = false;
		}
		else {
			// Google has no debug ID and starts with the same ID in every build type.
			Analytics.StartGoogleSession(MasterObject.build.googleID, MasterObject.build.googleDomainName);
		}
		
		//Apsalar
		if(string.IsNullOrEmpty(MasterObject.build.apsalarKey)) {
			GeneratedPlugin.DebugLogWarning("no apsalar key");
			Analytics.useApsalar = false;
		}
		else if(string.IsNullOrEmpty(MasterObject.build.apsalarSecret)) {
			GeneratedPlugin.DebugLogWarning("no apsalar secret");
			Analytics.useApsalar = false;
		}
		else {
		}
		
		GlobalEvent("Application.Start");
		
		// Forcing intitial screen tagging
		Analytics.Screen("Startup");
		
		initted = true;
	}
	
	public override void AddDefaults()
	{
		// Settings come from JSON already loaded by JsonManager; GetSessionString reads the stored
		// result, so AddDefaults has to run before any session report.
		analyticsSettingsData = (AnalyticsSettingsData)JsonManager.JsonData["assets/template/resources/analytics_settings.json.txt"];
		
		foreach(CategoryBucketData cD in analyticsSettingsData.categoryBuckets) {
			// Each category bucket and each counter bucket gets a persistent count starting at 0,
			// which GetSessionString later reads back as int.
			AddDictionaryValue(cD.bucketData.Name, 0);
		}
		foreach(BucketData bucketData in analyticsSettingsData.buckets) {
			AddDictionaryValue(bucketData.Name,0);
			counterBuckets[bucketData.Name] = bucketData.buckets;
		}
		
		AddDictionaryValue("Launches",0);
		AddDictionaryValue("Sessions",0);
		// Both timestamps are stored as strings of the epoch time; Load parses them back with
		// Convert.ToInt64.
		AddDictionaryValue("Created",GoogleBinding.GetEpochTime().ToString());
		AddDictionaryValue("Last",GoogleBinding.GetEpochTime().ToString());
		
		AddDictionaryValue("InGameCurrencyPurchase",0);
		AddDictionaryValue("RealCurrenyPurchase",0);
		
		uniqueIds = new Hashtable();
		
		AddDictionaryValue("UniqueIdentifiers",uniqueIds);
	}
	
	public override void Save()
	{	
		// Writes the per-device table back into the saved dictionary and stamps Last with the
		// current epoch time.
		SetDictionaryValue("UniqueIdentifiers",uniqueIds);
		SetDictionaryValue("Last",GoogleBinding.GetEpochTime().ToString());
	}
	
	public override void Load()
	{
		uniqueIds = (Hashtable)GetDictionaryValue("UniqueIdentifiers");
		
		instance.Increment("Launches");
		
		// Read after the Increment call; Launch_1 and Launch_2 go out only when this read gives
		// exactly 1 or 2, and other values send no launch event.
		int launches = (int)GetDictionaryValue("Launches");
		
		if(launches == 1){
			GlobalEvent("Launch_1");
		}else if(launches == 2)
		{
			GlobalEvent("Launch_2");
		}
		
		if(Analytics.useGoogle) {
			// Passes the launch count and the saved Created and Last epoch times to the Google
			// session.
			Analytics.SetGoogleCookieFromPlayerPrefs(launches, Convert.ToInt64(GetDictionaryValue("Created")), Convert.ToInt64(GetDictionaryValue("Last")));
		}	
	}
	
	// proxy for buttons, etc.
	//
	
	public static void IncrementKey(string key)
	{
		instance.Increment(key);
	}
	
	public static void SessionStart()
	{				
		GeneratedPlugin.DebugLog("AnalyticsManager.StartSession()");
		
		// Recorded as a session pair, so the device model reaches the provider with the next
		// ReportSession.
		SessionEvent("Device", SystemInfo.deviceModel);
		
		instance.Increment("Sessions");
		
		if(uniqueIds.ContainsKey(SystemInfo.deviceUniqueIdentifier)) {
			// Convert.ToInt32 accepts whichever boxed number type the table holds after loading;
			// an identifier seen for the first time starts at 1.
			uniqueIds[SystemInfo.deviceUniqueIdentifier] = Convert.ToInt32(uniqueIds[SystemInfo.deviceUniqueIdentifier])+1;
		}
		else {
			uniqueIds[SystemInfo.deviceUniqueIdentifier] = 1;
		}
		
		// Persists the updated counts at once rather than waiting for the next save.
		SaveDataInterface.Save();
	}
	
	public static void LevelStart()
	{
		LevelEvent("Device", SystemInfo.deviceModel);
	}	

	public static void GlobalAndSessionEvent(string key, string value)
	{
		GlobalEvent(key, value);
		SessionEvent(key, value);
	}
	
	public static void LevelAndSessionEvent(string key, string value)
	{
		LevelEvent(key, value);
		SessionEvent(key, value);
	}

	public static void LevelAndSessionCounter(string key)
	{
		LevelAndSessionCounter(key, 1);
	}

	public static void LevelAndSessionCounter(string key, int value)
	{
		LevelCounter(key, value);
		SessionCounter(key, value);
	}
	
	public static void GlobalEvent(string key)
	{
		Analytics.Event(key);
	}
	
	public static void GlobalEvent(string key, string value)
	{
		Analytics.Event(key, value);
	}
	
	public static void GlobalEvent(string key, Dictionary<string,string> value)
	{
		Analytics.Event(key, value);
	}

	public static void LevelCounter(string key)
	{
		LevelCounter(key, 1);
	}
	
	/// <summary>
	/// Adds value to the running total for key, creating the key on first use; for example
	/// LevelCounter("k") twice and then LevelCounter("k", 3) leaves 5 until ReportLevel clears the
	/// table.
	/// </summary>
	public static void LevelCounter(string key, int value)
	{
		if(levelCounterData.ContainsKey(key)) {
			levelCounterData[key] += value;
		}
		else {
			levelCounterData.Add(key,value);
		}
	}

	public static void SessionCounter(string key)
	{
		SessionCounter(key, 1);
	}
	
	public static void SessionCounter(string key, int value)
	{
		if(sessionCounterData.ContainsKey(key)) {
			sessionCounterData[key] += value;
		}
		else {
			sessionCounterData.Add(key,value);
		}
	}
	
	public static void LevelCounterNoBuckets(string key)
	{
		LevelCounterNoBuckets(key, 1);
	}
	
	/// <summary>
	/// Raw totals that the reports send as plain digits instead of a band label.
	/// </summary>
	public static void LevelCounterNoBuckets(string key, int value)
	{
		if(levelCounterDataNoBuckets.ContainsKey(key)) {
			levelCounterDataNoBuckets[key] += value;
		}
		else {
			levelCounterDataNoBuckets.Add(key,value);
		}
	}
	
	public static void SessionCounterNoBuckets(string key)
	{
		SessionCounterNoBuckets(key, 1);
	}
	
	public static void SessionCounterNoBuckets(string key, int value)
	{
		if(sessionCounterDataNoBuckets.ContainsKey(key)) {
			sessionCounterDataNoBuckets[key] += value;
		}
		else {
			sessionCounterDataNoBuckets.Add(key,value);
		}
	}
	
	/// <summary>
	/// Overwrites any earlier value for key, so only the last value set before ReportLevel is sent.
	/// </summary>
	public static void LevelEvent(string key, string value)
	{
		if(levelData.ContainsKey(key)) {
			levelData[key] = value;
		}
		else {
			levelData.Add(key,value);
		}
	}
	
	public static void SessionEvent(string key, string value)
	{
		if(sessionData.ContainsKey(key)) {
			sessionData[key] = value;
		}
		else {
			sessionData.Add(key,value);
		}
	}
	
	// process game-play segmented data and push it to the analytics packages
	//
	
	public static void ReportSession()
	{
		ReportSession(true);
	}

	/// <summary>
	/// Builds the session event name from the category buckets: each abbreviation followed by the
	/// band of its persistent count in brackets, joined with ", ". Two categories give a result
	/// shaped like A(x), B(y), and with no categories the string is empty.
	/// </summary>
	public static string GetSessionString() {
		string category = string.Empty;

		for(int n = 0; n < analyticsSettingsData.categoryBuckets.Length; n++)
		{
			CategoryBucketData cD = analyticsSettingsData.categoryBuckets[n];
			category += cD.Abbreviation+"("+Analytics.Bucketize((int)instance.GetDictionaryValue(cD.bucketData.Name), cD.bucketData.buckets)+")";

			if(n+1 < analyticsSettingsData.categoryBuckets.Length)
				category+=", ";
		}

		return category;
	}

	public static void ReportSession(bool StartSessionImmediately)
	{		
		// Nothing is sent before MasterObject finishes initializing; the collected data stays in
		// place for the next call.
		if(!MasterObject.initialized)
			return;

		string category = GetSessionString();
		
		GeneratedPlugin.DebugLog("Reporting data for user in category: "+category);
		
		foreach(KeyValuePair<string, int> cDat in sessionCounterData)
		{
			if(!counterBuckets.ContainsKey(cDat.Key)) {
				GeneratedPlugin.DebugLogError("Failed to find Counter Bucket for key: \"" + cDat.Key + "\"");
			}
			else {
				int[] buckets = counterBuckets[cDat.Key];
				// Each bucketed session counter becomes a session pair whose value is its band
				// label.
				SessionEvent(cDat.Key.ToString(),Analytics.Bucketize(cDat.Value, buckets));
			}
		}
		
		foreach(KeyValuePair<string, int> cDat in sessionCounterDataNoBuckets)
		{
			SessionEvent(cDat.Key.ToString(),cDat.Value.ToString());
		}
		
		// The bucketed counters are cleared here and the session pairs after sending, so the next
		// session starts from empty tables.
		sessionCounterData.Clear();
		
		// The category string is the event name and the session pairs are its parameters.
		Analytics.Event (category, sessionData);
		sessionData.Clear();
		
		// Pause and quit pass false. The parameterless overload starts a new session straight
		// away, which records the device again and increments Sessions.
		if(StartSessionImmediately){
			SessionStart();
		}
	}
	
	public static void ReportLevel()
	{
		ReportLevel(string.Empty);
	}
	
	public static void ReportLevel(string suffix)
	{
		foreach(KeyValuePair<string, int> cDat in levelCounterData)
		{
			if(!counterBuckets.ContainsKey(cDat.Key)) {
				GeneratedPlugin.DebugLogError("Failed to find Counter Bucket for key: \"" + cDat.Key + "\"");
			}
			else {
				int[] buckets = counterBuckets[cDat.Key];
				LevelEvent(cDat.Key.ToString(),Analytics.Bucketize(cDat.Value, buckets));
			}
		}
		
		foreach(KeyValuePair<string, int> cDat in levelCounterDataNoBuckets)
		{
			LevelEvent(cDat.Key.ToString(),cDat.Value.ToString());
		}
		
		// A Run entry names the event and is removed from the parameters. Otherwise the name is
		// Level: plus the suffix, so ReportLevel() sends an event named Level:.
		if(levelData.ContainsKey("Run")) {
			string runFunc = levelData["Run"];
			levelData.Remove("Run");

			Analytics.Event(runFunc, levelData);
		}
		else {
			Analytics.Event("Level:"+suffix, levelData);
		}
		
		levelCounterData.Clear();
		levelData.Clear();
	}
	
	void OnApplicationQuit()
	{
		ReportSession(false);
		
		Analytics.PauseOrExit();
	}
	
	DateTime pauseTime;
	void OnApplicationPause(bool paused)
	{
		if(initted == false)
			return;
		
		if(paused)
		{
			// The pause time is kept for the resume check, and the session is reported without
			// starting a new one.
			pauseTime = DateTime.Now;
			
			ReportSession(false);
			
			Analytics.PauseOrExit();
		}
		else
		{
			Analytics.Resume();

			GlobalEvent("Application.Resume");
			
			TimeSpan time = DateTime.Now.Subtract(pauseTime);
			GeneratedPlugin.DebugLog("Unpaused after "+time.TotalSeconds+" seconds");
			
			if(analyticsSettingsData != null) {
				// A new session begins only when the pause outlasted sessionIdleTimeLimit seconds.
				// For example, with a limit of 30, a 45 s pause starts one and a 10 s pause does
				// not.
				if(time.TotalSeconds > analyticsSettingsData.sessionIdleTimeLimit) {
					SessionStart();
				}
			}
		}
	}
	
	public static void SendSocialEvent(SocialEventType t, string key, string val)
	{
		
		// For every type except AskForReview, the type name is first sent under the key Social.
		// The detail then goes under Social.key, so key Share becomes Social.Share.
		if (t != SocialEventType.AskForReview)
			SendSocialEvent (string.Empty, t.ToString ());
		key = "."+key;
		SendSocialEvent( key, val);
	}
	
	private static void SendSocialEvent(string key, string val)
	{
		// Each social pair goes to the providers at once and is also kept in the session and level
		// data for their next reports.
		GlobalEvent("Social" + key, val);
		SessionEvent("Social" + key, val);
		LevelEvent("Social" + key, val);
	}
}
