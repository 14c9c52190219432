using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The audio sources of the enabled sound triggers.
/// </summary>
public class AudioSourceCollector
{
	static List<AudioSource> sources = new List<AudioSource>();

	public static void AddSource(AudioSource source)
	{
		sources.Add(source);
	}

	public static void RemoveSource(AudioSource source)
	{
		sources.Remove(source);
	}
}
