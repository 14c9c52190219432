/*
 * Keeps a persistent list of timing log lines outside store builds. Each LogTime call records the
 * time since the previous entry and since Start, and Dump prints all lines.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

public class ElapsedTimeTracker : MonoBehaviour {
	
	DateTime awakeTime = new DateTime();
	DateTime lastTime = new DateTime();
	DateTime curTime = new DateTime();
	
	List<string> logs = new List<string>();
	
	public static ElapsedTimeTracker instance {
		get {
			return Singleton<ElapsedTimeTracker>.instance;
		} 
	}
	
	void Start()
	{
		DontDestroyOnLoad(this);
		
		awakeTime = DateTime.Now.ToLocalTime();
		lastTime = awakeTime;
		curTime = awakeTime;
		
		LogTimeInternal("ElapsedTimeTracker Start");
	}
	
	public static void Dump()
	{
		if(instance != null)
			instance.DumpInternal();
	}
	
	public void DumpInternal()
	{
		for(int n = 0; n < logs.Count; n++) {
			GeneratedPlugin.DebugLog(logs[n]);
		}
	}
	
	public static void LogTime(string eventName)
	{
		if(instance != null)
			instance.LogTimeInternal(eventName);
	}
	
	public void LogTimeInternal(string eventName)
	{
		if(GeneratedBuild.type != BuildType.Store)
		{
			curTime = DateTime.Now.ToLocalTime();
			// For example, entries at 2 s and 5 s after Start give the second one an elapsed time
			// of 3 s and a total of 5 s; store builds record nothing.
			logs.Add("ElapsedTimeTracker( " + eventName + " ) => elapsedTime: " + (curTime-lastTime).ToString() + ", totalElapsedTime: (elapsed: " + (curTime-awakeTime).ToString() + ")");
			lastTime = curTime;
		}
	}
}
