/*
 * Plain holder pairing a player name with a float score.
 */
using UnityEngine;

public class LeaderboardScoreData {
	
	public string name;
	public float score;
}
