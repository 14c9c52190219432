/*
 * Serializable container that holds an array of challenge entries.
 */
using System;
using UnityEngine;


[Serializable]
public class ChallengeData
{
	public ChallengeEntry[] entries;
}
