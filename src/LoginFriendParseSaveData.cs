/*
 * Loads the saved data of the player's friends. It queries ParseSaveInterfaceData records whose
 * username is "FB" plus a friend id, keeps only those whose validation field matches the key
 * computed from the record, and stores them in friendSaveDataDict keyed by the bare friend id. A
 * failed query reports an error; a successful one completes the step even when no rows come back.
 */
using System;
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
	

public class LoginFriendParseSaveData : LoginObject {
	
	static public LoginFriendParseSaveData instance {
		get {
			return Singleton< LoginFriendParseSaveData >.instance;
		}
	}
	
	public override int GetPriority() {
		return 80;
	}
	
	public override bool worksInEditor() {
		return true;
	}
	
	public static Dictionary< string, Hashtable > friendSaveDataDict = null;
	
	protected override IEnumerator LoginCoroutine()
	{
		LoginMasterObject.instance.DoStatusDialog(); 
		ParseQuery query = new ParseQuery();
		ArrayList entries = new ArrayList();
		if(LoginFacebookFriends.facebookEntries == null) {
			GeneratedPlugin.DebugLogError("No Friends");
		}
		if(Application.isEditor) { // use fixed test ids in the editor
			entries.Add("FB1000000001");
			entries.Add("FB1000000002");
		} else if(LoginFacebookFriends.facebookEntries != null) {
			foreach(KeyValuePair<string, FacebookEntry> kvp in LoginFacebookFriends.facebookEntries) {
				entries.Add("FB" + kvp.Value.id);
			}
		}
		// The query matches any username in the list; an empty list is still sent when no friends
		// are known.
		query.AddConstraint("username", ParseQueryComparison.In, entries);
				
		QueryResponse queryreponse = ParseInterface.instance.Query("ParseSaveInterfaceData", query);
		while(!queryreponse.ready) {
			yield return 0;
		}
		if(queryreponse.success) {
			// The dictionary is created only on success, so it stays null before the query and
			// after a failed one.
			friendSaveDataDict = new Dictionary<string, Hashtable>();
			if(queryreponse.results != null) {
				GeneratedPlugin.DebugLog("number of friends who play " + queryreponse.results.Count);
				List<Hashtable> friendSaveData = new List<Hashtable>();
				foreach(Hashtable friendData in queryreponse.results) {
					// Records whose stored validation differs from the recomputed key are logged
					// and left out of the dictionary.
					if(LoginParseSaveDataInterface.CreateValidationKey(friendData) != (string)friendData["validation"]) {
						string error = "friend data invalid";
						
						if(friendData.ContainsKey("username")) {
							error += " for " + friendData["username"];
						}
						
						GeneratedPlugin.DebugLogWarning(error);
					} else {
						friendSaveData.Add(friendData);
					}
				}
				foreach (Hashtable h in friendSaveData) {
					if(h != null) {
						// Removes the two-character "FB" prefix, so "FB1000000001" becomes
						// "1000000001" and the keys line up with facebookEntries ids; a later
						// record with the same username overwrites an earlier one.
						string fbid = ((string)h["username"]).Remove(0,2);
						friendSaveDataDict[fbid] = h;
					}
				}
			} else {
				GeneratedPlugin.DebugLogWarning("queryreponse.results is null");
			}
			
			loginInitialized = true;
		}
		else {
			GeneratedPlugin.DebugLogError("query failed " + queryreponse.errorMessage);
			LoginMasterObject.instance.Error();
			yield break;
		}
	}
}
