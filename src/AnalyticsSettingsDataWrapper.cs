/*
 * ScriptableObject asset pairing a path string with one AnalyticsSettingsData value.
 */
using UnityEngine;
[System.Serializable]
public class AnalyticsSettingsDataWrapper : ScriptableObject
{
	public string path;
	public AnalyticsSettingsData data;
}
