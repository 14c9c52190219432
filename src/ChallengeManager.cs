/*
 * Tracks progress toward challenges defined in JSON data. Init builds an id-to-entry dictionary
 * from the challenge data and an ordered id list from the challenge list. Scores live per id in
 * the static challengeSaveData Hashtable, which Save and Load exchange with
 * SaveGameDefaults.dictionary. Every scoring call ends in the three-argument SetScore, which
 * clamps the value to the entry's requiredScore, stores it, and raises challengeCompleted or
 * challengeUpdated on a real change. Most methods return defaults until Init succeeds, while
 * GetScore, ContainsKey and RefreshAchievements read challengeSaveData directly, so AddDefaults or
 * Load must have set it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ChallengeManager : Saveable
{
	#region save data
	/// <summary>
	/// Keyed by the challenge id as a string, so id 7 is stored under "7". Values are read back
	/// through Convert.ToInt32 rather than a cast. The field stays null until AddDefaults or Load
	/// assigns it.
	/// </summary>
	public static Hashtable challengeSaveData = null;

	private const string SAVE_DATA_KEY = "ChallengeData";
	#endregion 
	/// <summary>
	/// Set only at the end of an Init that passed the null check and the duplicate check.
	/// </summary>
	private static bool isInitialized = false;
	private static Dictionary<int, ChallengeEntry> challenges = new Dictionary<int, ChallengeEntry>();
	/// <summary>
	/// Holds ids in list order. The ids are not checked against challenges, so it may name ids that
	/// have no entry.
	/// </summary>
	private static List<int> challengeList = new List<int>();

	public static ChallengeManager instance
	{
		get
		{
			return Singleton<ChallengeManager>.instance;
		}
	}

	public override void Init()
	{
		// If the challenge data is null, Init logs an error and returns, leaving the manager
		// uninitialized.
		ChallengeData challengeData = (ChallengeData)JsonManager.JsonData[JsonAssetDictionary.CHALLENGE_DATA];
		ChallengesListData challengeListData = (ChallengesListData)JsonManager.JsonData[JsonAssetDictionary.CHALLENGE_LIST];

		if(challengeData == null)
		{
			GeneratedPlugin.DebugLogError("unable to get " + JsonAssetDictionary.CHALLENGE_DATA);
			return;
		}

		//	No duplicated IDs allowed
		challengeList.Clear();
		// Both collections are cleared so that a repeated Init rebuilds from scratch. On a
		// duplicate id, Init returns with challenges holding only the entries read before it and
		// with challengeList empty.
		challenges.Clear();
		for (int i = 0; i < challengeData.entries.Length; i++)
		{
			if (challenges.ContainsKey(challengeData.entries[i].id))
			{
				GeneratedPlugin.DebugLogError("duplicate id found for challenge with id " + challengeData.entries[i].id + ", .... aborting.");
				return;
			}
			challenges.Add(challengeData.entries[i].id, challengeData.entries[i]);
		}

		// The list data supplies only the ordering of challenges; entry details come from
		// challenges.
		for (int i = 0; i < challengeListData.entries.Length; i++)
		{
			challengeList.Add(challengeListData.entries[i].id);
		}

		isInitialized = true;
	}

	/// <summary>
	/// Counts only ids in challengeList, so a challenge defined in the data but absent from the
	/// list never adds to the total.
	/// </summary>
	public int GetNumberCompleted()
	{
		if (!isInitialized)
		{
			return 0;
		}

		int num = 0;
		for (int i = 0; i < challengeList.Count; i++)
		{
			if (IsComplete(challengeList[i]))
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the first id, in list order, that is incomplete and has an entry. Ids without an
	/// entry fail the ContainsKey check and are skipped.
	/// </summary>
	public ChallengeEntry GetNextIncompleteChallenge()
	{
		if (!isInitialized)
		{
			return null;
		}

		for (int i = 0; i < challengeList.Count; i++)
		{
			if (!IsComplete(challengeList[i]))
			{
				if(challenges.ContainsKey(challengeList[i]))
				{
					return challenges[challengeList[i]];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Unlike GetNumberCompleted, this does not check isInitialized. numberComplete is counted the
	/// same way, over challengeList.
	/// </summary>
	public void GetStatus(out int numberOfChallenges, out int numberComplete)
	{
		numberOfChallenges = challengeList.Count;
		numberComplete = 0;

		for (int i = 0; i < challengeList.Count; i++)
		{
			if (IsComplete(challengeList[i]))
			{
				numberComplete++;
			}
		}
	}

	public bool IsComplete(int id)
	{
		if (!isInitialized)
		{
			return false;
		}

		if(!challenges.ContainsKey(id))
		{
			return false;
		}

		// Equality is enough because SetScore clamps stored scores to at most requiredScore. With
		// requiredScore 10, a stored 10 is complete and a stored 9 is not.
		return (GetScore(id) == challenges[id].requiredScore);
	}

	public void AddScore(string displayName, int deltaScore)
	{
		if (!isInitialized)
		{
			return;
		}

		// An unmatched name yields -1, which the id overload then logs as missing, unless -1 is a
		// real challenge id.
		int id = GetIdFromDisplayName(displayName);
		AddScore(id, deltaScore);
	}

	public void AddScore(int id, int deltaScore)
	{
		if (!isInitialized)
		{
			return;
		}

		int score = GetScore(id);
		// Read-modify-write through SetScore, so the sum is clamped. With stored 8, delta 5 and
		// required 10, the result is 10; a negative delta cannot go below 0.
		SetScore(id, score + deltaScore);
	}

	public void SetScore(string displayName, int newScore)
	{
		if (!isInitialized)
		{
			return;
		}

		int id = GetIdFromDisplayName(displayName);
		SetScore(id, newScore);
	}


	public void SetScore(int id, int newScore)
	{
		SetScore(id, newScore, false);
	}

	/// <summary>
	/// With forceAchievementUpdate true, nothing is written and any entry without
	/// achievementID_apple returns early. Otherwise the call saves when the clamped value equals
	/// requiredScore, and fires an event only if that value differs from the stored one.
	/// </summary>
	public void SetScore(int id, int newScore, bool forceAchievementUpdate)
	{
		if (!isInitialized)
		{
			return;
		}
		
		if (!challenges.ContainsKey(id))
		{
			GeneratedPlugin.DebugLogError("Could not find challenge with id " + id + " in challenge list!");
			return;
		}

		
		// With requiredScore 10, a newScore of 15 becomes 10 and a newScore of -3 becomes 0.
		int fixedScore = Mathf.Clamp(newScore, 0, challenges[id].requiredScore);

		// An unchanged score with no forcing returns here, so repeating a value raises no event
		// and no save.
		bool noActualUpdate = (fixedScore == GetScore(id));
		if(noActualUpdate && !forceAchievementUpdate)
		{
			return;
		}
		
		string idString = id.ToString();

		bool allowAchievementUpdate = !string.IsNullOrEmpty(challenges[id].achievementID_apple);
		if(forceAchievementUpdate && !allowAchievementUpdate)
		{
			return;
		}

		// Completion percentage clamped to 0..100; for example, fixedScore 3 of requiredScore 4
		// gives 75.
		float per = Mathf.Clamp((((float)fixedScore) / ((float)challenges[id].requiredScore)) * 100, 0, 100);

		// Only the normal path writes. A forced refresh leaves every stored value as it is.
		if (!forceAchievementUpdate)
		{
			
			if (challengeSaveData.ContainsKey(idString))
			{
				challengeSaveData[idString] = fixedScore;
			}
			else
			{
				challengeSaveData.Add(idString, fixedScore);
			}
		}
		

		// Reaching requiredScore calls SaveDataInterface.Save. Partial progress is put into
		// challengeSaveData but triggers no save here.
		if (fixedScore == challenges[id].requiredScore)
		{
			if (challengeCompleted != null && !noActualUpdate)
			{
				challengeCompleted(challenges[id]);
			}

			SaveDataInterface.Save();
		}
		else
		{
			if (challengeUpdated != null && !noActualUpdate)
			{
				challengeUpdated(challenges[id], fixedScore);
			}
		}
	}

	/// <summary>
	/// Replays every stored score through SetScore in forced mode. Forced mode never writes to
	/// challengeSaveData, which keeps enumerating its Keys valid. Every key must parse as an int.
	/// </summary>
	public void RefreshAchievements_Internal()
	{
		foreach (string s in challengeSaveData.Keys)
		{
			SetScore(System.Convert.ToInt32(s), System.Convert.ToInt32(challengeSaveData[s]), true);
		}	

	}

	public static void RefreshAchievements()
	{
		if(instance != null)
		{
			instance.RefreshAchievements_Internal();
		}
	}

	/// <summary>
	/// An id with no stored entry reads as 0, which is zero progress.
	/// </summary>
	public int GetScore(int id)
	{
		string idString = id.ToString();
		if (challengeSaveData.ContainsKey(idString))
		{
			return System.Convert.ToInt32(challengeSaveData[idString]);
		}
		return 0;
	}

	/// <summary>
	/// Matches display names case-insensitively in the current culture and returns the first match
	/// in dictionary order. Null entries are skipped, and -1 is returned when nothing matches.
	/// </summary>
	private int GetIdFromDisplayName(string displayName)
	{
		foreach (KeyValuePair<int, ChallengeEntry> kvp in challenges)
		{
			if (kvp.Value != null && displayName.Equals(kvp.Value.displayName, System.StringComparison.CurrentCultureIgnoreCase))
			{
				return kvp.Value.id;
			}
		}
		return -1;
	}


	/// <summary>
	/// Reports whether a score has been stored for the id, not whether the challenge exists in the
	/// data.
	/// </summary>
	public bool ContainsKey(int id)
	{
		string idString = id.ToString();
		return challengeSaveData.ContainsKey(idString);
	}


	public delegate void ChallengeCompleted(ChallengeEntry entry);
	/// <summary>
	/// Both events are static, so their handlers are shared by every instance. challengeUpdated
	/// receives the clamped score.
	/// </summary>
	public static event ChallengeCompleted challengeCompleted;
	public delegate void ChallengeUpdated(ChallengeEntry entry, int score);
	public static event ChallengeUpdated challengeUpdated;

	
	public override void AddDefaults()
	{
		challengeSaveData = new Hashtable();
		
		Save();
	}
	
	/// <summary>
	/// Hashtable is a reference type, so the dictionary holds the same table. Later SetScore writes
	/// show through it without calling Save again.
	/// </summary>
	public override void Save()
	{
		SaveGameDefaults.dictionary[SAVE_DATA_KEY] = challengeSaveData;
	}
	
	public override void Load()
	{
		// With no saved key, the current challengeSaveData is kept, even if it is still null.
		if (!SaveGameDefaults.dictionary.ContainsKey(SAVE_DATA_KEY))
		{
			return;
		}

		challengeSaveData = (Hashtable)SaveGameDefaults.dictionary[SAVE_DATA_KEY];
	}
}
