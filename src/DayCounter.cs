/*
 * Tracks when the game was last opened, to tell whether this launch is the first ever or the first
 * of its calendar day, and how many days in a row have been played. Init fixes this visit's time,
 * Load compares it with the saved last visit and then moves lastVisit up to it, and Save writes
 * lastVisit and the streak back. Load reads thisVisit, so Init must run first; otherwise thisVisit
 * holds DateTime's default value.
 */
using UnityEngine;
using System;

public class DayCounter : Saveable
{
	DateTime lastVisit;
	
	DateTime thisVisit;

    public TimeSpan timeSinceLastVisit;
	
	public bool firstTimeToday;
	
	public bool firstTime;
	
	public int consecutiveDays;
	
	public string debugOverrideLastVisit;
	public string debugOverrideNow;

	bool initialized;
	
	public static DayCounter instance
	{
		get {
			return Singleton<DayCounter>.instance;
		}
	}
     	
	/// <summary>
	/// A non-empty debugOverrideNow replaces the clock; DateTime.Parse throws FormatException if
	/// the text cannot be read.
	/// </summary>
	public DateTime GetCurrentTime()
	{
		if(!string.IsNullOrEmpty(debugOverrideNow))
			return DateTime.Parse(debugOverrideNow);
		else
			return DateTime.Now;
	}

	public override void Init()
	{
		if(initialized)
			return;
		initialized = true;

		firstTime = true;
		
		firstTimeToday = false;
		
		if(!string.IsNullOrEmpty(debugOverrideLastVisit))
			lastVisit = DateTime.Parse(debugOverrideLastVisit);
		else
			lastVisit = DateTime.Now;
		
		thisVisit = GetCurrentTime();

		timeSinceLastVisit = new TimeSpan(0);

		GeneratedPlugin.DebugLog("visiting at " + thisVisit.ToString());
	}

	public override void AddDefaults()
	{
		base.AddDefaults ();
		// "X" is the marker Load treats as never visited, which sends it down the first-launch
		// path.
		string lastVisitDefaultString = "X";
		AddDictionaryValue("lastVisit", lastVisitDefaultString);
		AddDictionaryValue("consecutiveDays", consecutiveDays);
	}

	public override void Save()
	{
		base.Save ();
		GeneratedPlugin.DebugLog("Should be storing lastVisit with " + lastVisit.ToString());
		SetDictionaryValue("lastVisit", lastVisit.ToString());
		SetDictionaryValue("consecutiveDays", consecutiveDays);
	}
	
	public override void Load()
	{
		base.Load ();
		consecutiveDays = (int)GetDictionaryValue("consecutiveDays");
		string stringLastVisit = (string)GetDictionaryValue("lastVisit");
		// The debug override takes precedence over the saved value.
		if(!string.IsNullOrEmpty(debugOverrideLastVisit))
			stringLastVisit = debugOverrideLastVisit;

		if(stringLastVisit == "X")
		{
			lastVisit = thisVisit;
			firstTime = true;
			AnalyticsManager.GlobalEvent("Launch_1");
			firstTimeToday = false;
		}
		else
		{
			// An unreadable saved time falls back to this visit, giving a zero gap and no day
			// change.
			if(!DateTime.TryParse(stringLastVisit, out lastVisit))
				lastVisit = thisVisit;
			
			firstTime = false;
		}
		
		timeSinceLastVisit = thisVisit - lastVisit;
		
		GeneratedPlugin.DebugLog(thisVisit.Date.ToString() + ", " + lastVisit.Date.ToString());
		// Calendar dates are compared, not elapsed hours. Leaving at 23:00 and returning at 08:00
		// the next day gives daysBetween 1 and adds to the streak. A gap of two or more days, or a
		// negative one from an override, resets it to 0, and a same-day visit leaves it unchanged.
		if(lastVisit.Date != thisVisit.Date)
		{		
			firstTimeToday = true;
			int daysBetween = (thisVisit.Date - lastVisit.Date).Days;
			GeneratedPlugin.DebugLog("you have been away for " + daysBetween + " days");
            if (daysBetween == 1)
            {
                consecutiveDays++;
                GeneratedPlugin.DebugLog("consecutive days bonus! " + consecutiveDays);
            }
            else
            {
                consecutiveDays = 0;
            }
		}

		// Moves lastVisit to this visit so the next Save records it.
		lastVisit = thisVisit;
	}
	
	/// <summary>
	/// Clears both first-time flags, sets both times to now, zeroes the gap and then calls
	/// SaveDataInterface.Save.
	/// </summary>
	public void MarkVisit()
	{
		firstTime = false;
		firstTimeToday = false;
		lastVisit = DateTime.Now;
		thisVisit = DateTime.Now;
        timeSinceLastVisit = new TimeSpan(0);
		SaveDataInterface.Save();
		GeneratedPlugin.DebugLog("Marking visit, " + lastVisit.Date.ToString());
	}
}
