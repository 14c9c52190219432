/*
 * Serializable tuning settings: entry array, localization flag, review-prompt distance threshold.
 */
using UnityEngine;
using System;

[Serializable]
public class TuningData
{
 	public TuningDataEntry[]	tuningData;

	public bool localized;
	public float askForReviewDistanceThreshold = 5000.0f;
	
}
