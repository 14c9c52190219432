/*
 * Sends analytics calls to several Android services, each switched by its own public static use
 * flag: session start and stop, tagged events with or without attribute dictionaries, and screen
 * views. HandleLog turns Unity log messages into events named after the log type, condenses the
 * stack trace, and reports each distinct message once. The Google binding exists only once
 * StartGoogleSession has run, and Resume relies on the Flurry id stored by StartFlurrySession. Two
 * helpers turn numbers into range label strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics 
{

    /// <summary>
    /// Created by StartGoogleSession and null until then; SetGoogleCookieFromPlayerPrefs does
    /// nothing while it is null.
    /// </summary>
    static GoogleBinding google;

    public static bool useGoogle = true;
    public static bool useLocalytics = true;
    public static bool useFlurry = true;
    public static bool useApsalar = true;
    public static bool useSGAgent = true;

    /// <summary>
    /// Set only when a Flurry session starts with useFlurry on; Resume restarts Flurry only when
    /// this is non-empty.
    /// </summary>
    static string my_flurry_id = string.Empty;

    /// <summary>
    /// Shared scratch dictionary for Event(string, string): it is cleared and refilled on each
    /// call, so the same instance is passed to the services every time.
    /// </summary>
    static Dictionary<string, string> data = new Dictionary<string, string>();

    /// <summary>
    /// Counts the log messages that HandleLog actually reported as events.
    /// </summary>
    static int logCount = 0;
    
    
    /// <summary>
    /// Scratch attribute dictionary for HandleLog, cleared and refilled for each reported log.
    /// </summary>
    static Dictionary<string, string> LogParams = new Dictionary<string, string>();

    /// <summary>
    /// While true, HandleLog opens no error dialog; the dialog's Squelch button sets it back to
    /// true.
    /// </summary>
    static bool Squelch = true;

    /// <summary>
    /// Remembers every log string already reported, so each distinct message becomes an event only
    /// once; created lazily by HandleLog and capped at 1000 entries.
    /// </summary>
    static Dictionary<string,int> LogThrottler = null;

    public static void StartLocalyticsSession(string unique_id)
    {
        if (useLocalytics)
        {
            LocalyticsAndroid.startSession(unique_id);
        }
    }

    public static void StartGoogleSession(string unique_id, string domain)
    {
        if (useGoogle)
        {
            google = new GoogleBinding();
            
            google.StartSession(unique_id, domain);

        }
    }

    public static void StartFlurrySession(string unique_id)
    {
        if (useFlurry)
        {
            my_flurry_id = unique_id;
            FlurryAndroid.onStartSession(my_flurry_id, true, false);
            GeneratedPlugin.DebugLog("Flurry Started with ID " +unique_id);
        }
    }

    public static void StartSGAgentSession(string gameKey, string gameId)
    {
        SGAgentAndroid.init(gameKey, gameId);
        GeneratedPlugin.DebugLog("SGAgent initialized with ID : " +gameId);
    }

    /// <summary>
    /// Ends both the Flurry and the Localytics sessions, but Resume starts only Flurry again.
    /// </summary>
    public static void PauseOrExit()
    {
        EndFlurrySession();

        if (useLocalytics)
        {

            LocalyticsAndroid.endSession();

        }
    }

    public static void Resume()
    {
        if (!string.IsNullOrEmpty(my_flurry_id))
            StartFlurrySession(my_flurry_id);
    }


    public static void EndFlurrySession()
    {
        if (useFlurry)
        {
            FlurryAndroid.onEndSession();
        }

    }



    // Tag an event
    public static void Event(string eventName)
    {
        if (useLocalytics)
        {

            LocalyticsAndroid.tagEvent(eventName);

        }
        
        if (useFlurry)
        {

            FlurryAndroid.logEvent(eventName, false);

        }

        // Unlike the attribute overload, this one does not go to the Google binding.
        if (useSGAgent)
        {
            SGAgentAndroid.logEvent(eventName);
        }

    }

    /// <summary>
    /// Sends the event with its attributes to each enabled service, including Google, which needs
    /// StartGoogleSession to have created the binding first.
    /// </summary>
    public static void Event(string eventName, Dictionary<string, string> parameters)
    {
        if (useGoogle)
        {

            google.TagEventWithAttributes(eventName, parameters);

        }

        if (useLocalytics)
        {

            LocalyticsAndroid.tagEventWithAttributes(eventName, parameters);

        }
        if (useFlurry)
        {

            FlurryAndroid.logEvent(eventName, parameters, false);

        }

        if (useSGAgent)
        {
            SGAgentAndroid.logEvent(eventName, parameters);
        }
        
    }


    public static void Event(string eventName, string dataStuff)
    {
        // A null or empty payload falls back to the plain event, so no empty data attribute is
        // sent.
        if (string.IsNullOrEmpty(dataStuff))
        {
            Event(eventName);

            return;
        }

        data.Clear();

        // The Clear above keeps Add from throwing on the key left by the previous call.
        data.Add("data",dataStuff);
        Event(eventName, data);
    }


    public static void Screen(string screenName)
    {
        if (useLocalytics)
        {

            LocalyticsAndroid.tagScreen(screenName);

        }
        if (useFlurry)
        {

            // Routed through Event, so with useFlurry on, the screen also becomes a
            // "Screen:"-prefixed event on Localytics and SGAgent when their flags are on.
            Event("Screen:" + screenName);
        }
        if (useSGAgent)
        {
        }
    }

    #region LogHandler

    /// <summary>
    /// Turns a Unity log message into an analytics event named after the upper-cased log type, so
    /// Error becomes ERROR; assertions and warnings are dropped before anything else.
    /// </summary>
    internal static void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (LogThrottler == null)
        {
            LogThrottler = new Dictionary<string, int>();
        }

        if (type == LogType.Assert || type == LogType.Warning)
            return;

        string[] chopper = new string[] { "\n" };
        // Each stack frame is one line; frames without " (at " carry no source location and are
        // skipped.
        string[] frames = stackTrace.Split(chopper, System.StringSplitOptions.RemoveEmptyEntries);
        string formattedStack = string.Empty;
        bool failed = false;
        foreach (string frame in frames)
        {
            if (frame.Contains(" (at"))
            {
                chopper = new string[] { " (at " };
                // Example: the frame "Foo.Bar () (at Assets/Scripts/Foo.cs:12)" splits into
                // "Foo.Bar ()" and "Assets/Scripts/Foo.cs:12)"; the path keeps only its last
                // segment without parentheses, giving "Foo.Bar ()Foo.cs:12 ".
                string[] parts = frame.Split(chopper, System.StringSplitOptions.RemoveEmptyEntries);
                if(parts.Length < 2)
                {
                    failed=true;
                    break;
                }
                formattedStack = formattedStack + parts[0];
                chopper = new string[] { "/" };
                parts = parts[1].Split(chopper, System.StringSplitOptions.RemoveEmptyEntries);

                if(parts.Length == 0)
                {
                    failed = true;
                    break;
                }
                string fileAndLine = parts[parts.Length - 1];
                fileAndLine = fileAndLine.Replace("(", string.Empty);
                fileAndLine = fileAndLine.Replace(")", string.Empty);
                formattedStack = formattedStack + fileAndLine + " ";
            }
        }

        // If any frame could not be parsed, the raw trace is sent instead, marked with a PFAIL
        // prefix.
        if (failed)
            formattedStack = "PFAIL " + stackTrace;

        // The dialog check runs before the throttle, so a repeated message can still open a dialog
        // even though it is not reported again.
        if (DialogManager.instance != null && Squelch == false)
        {
            DialogManager.instance.DoTwoButtonDialog(stackTrace, type.ToString() + ":" + logString, ErrorDialogOK, "OK", ErrorDialogCancel, "Squelch");
        }

        if (LogThrottler.ContainsKey(logString))
        {
            return;
        }

        // Once 1000 distinct messages have been recorded, new messages are no longer reported.
        if (LogThrottler.Count >= 1000)
        {
            return;
        }

        LogThrottler[logString] = 1;

        logCount++;

        LogParams.Clear();
        LogParams["logString"] = logString;
        LogParams["stackTrace"] = formattedStack;

        Event(type.ToString().ToUpper(),LogParams);
    }

    #endregion

    public static void SetGoogleCookieFromPlayerPrefs(int numPlays, long firstTimePlayed, long lastTimePlayed)
    {
        if (google != null)
        {
            google.TimeFirstPlayed = firstTimePlayed;
            google.TimeLastPlayed = lastTimePlayed;
            google.NumPlays = numPlays;
        }
            
    }

    public static void ErrorDialogOK(MUIElement element)
    {
        DialogManager.instance.CloseDialog(true);
    }

    public static void ErrorDialogCancel(MUIElement element)
    {
        Squelch = true;
        DialogManager.instance.CloseDialog(true);
    }

    /// <summary>
    /// Labels a value with one of five equal-width ranges of max: inVal 37 with max 100 gives
    /// bucket (int)(185 / 100) = 1 and the label "20.0 to 40.0". Negative values, zero, and values
    /// at or above max get fixed labels instead.
    /// </summary>
    public static string FiveBucketRange(float inVal, float max)
    {
        if (inVal < 0)
        {
            return "less than 0";
        }
        else if (inVal == 0)
        {
            return "0";
        }
        else if (inVal >= max)
        {
            return "greater or equal to " + max.ToString("0.0");
        }

        int bucket = (int)((inVal * 5) / max);

        return ((bucket / 5.0f) * max).ToString("0.0") + " to " + (((bucket + 1) / 5.0f) * max).ToString("0.0");
    }

    /// <summary>
    /// Labels inVal using an ascending, non-empty array of upper bounds; each range runs from one
    /// past the previous bound to the current bound. With buckets {1, 5, 10}: 0 gives "&lt; 1", 1
    /// gives "1", 3 gives "2-5" and 12 gives "10+".
    /// </summary>
    public static string Bucketize(int inVal,int[] buckets)
    {
        if (inVal < buckets[0])
        {
            return "< " + buckets[0].ToString();
        }
        else
        {
            for (int i = 0; i < buckets.Length; i++)
            {
                int prev = buckets[i];
                int cur = prev;
                if (i > 0)
                {
                    prev = buckets[i-1];
                    cur = prev + 1;
                }
                if (inVal <= buckets[i])
                {

                    int range = buckets[i] - cur;
                        
                    // A range covering a single value is printed as just that value, e.g. "6" for
                    // bounds 5 and 6.
                    if (range == 0)
                    {
                        return buckets[i].ToString();
                    }

                    return cur.ToString() + "-" + buckets[i].ToString();
                }
            }

            return buckets[buckets.Length - 1] + "+";
        }
    }
}
