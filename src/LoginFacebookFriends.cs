/*
 * Fetches the player's friend list through a graph request and keeps it in two static collections:
 * a dictionary keyed by friend id and a list sorted by name, which other login steps and the push
 * code read. A failed or malformed response reports an error to the login master, and only a
 * parsed data array sets loginInitialized. DownloadProfilePictures then fills in icons, and
 * FacebookEntry's icon setter pushes each new texture into its bound UI element.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookEntry {
	public string name = string.Empty;
	public string id = string.Empty;
	public Texture2D icon {
		get {
			return _icon;
		}
		// Acts only when the texture actually changes, and updates the "icon" replacement only
		// once a UI element is bound.
		set {
			if(value != _icon) {
				_icon = value; 
				if(uiIconElement != null) {
					Util.DoReplacements(uiIconElement, "icon", _icon);
				}
			}
		}
	}
	public Transform uiIconElement = null;
	private Texture2D _icon = null;
} 

[RequireComponent(typeof (LoginFacebook))]
public class LoginFacebookFriends : LoginObject {
	
	static public LoginFacebookFriends instance {
		get {
			return Singleton< LoginFacebookFriends >.instance;
		}
	}
	
	public static Dictionary<string, FacebookEntry> facebookEntries;
	public static List<FacebookEntry> facebookEntriesSorted;
	
	public override int GetPriority() {
		return 30;
	}
	
	/// <summary>
	/// Waits one frame for the dialog, then issues the request, with RecordFacebookFriends as the
	/// callback.
	/// </summary>
	protected override IEnumerator LoginCoroutine()
	{
		LoginMasterObject.instance.DoStatusDialog(); 
		yield return 0; // wait for the warning dialogs to actually appear
		DALVEROFacebookBinding.graphRequest("me/friends", RecordFacebookFriends);
	}
	
	public void RecordFacebookFriends(string error, object resultObject) {
		if(error != null) {
			GeneratedPlugin.DebugLogError(error.ToString());
			LoginMasterObject.instance.Error();
			return;
		}
		Hashtable result = (Hashtable)resultObject;
		// Both collections are replaced before the result is checked, so after a later failure
		// they are empty rather than holding earlier friends.
		facebookEntries = new Dictionary<string, FacebookEntry>();
		facebookEntriesSorted = new List<FacebookEntry>();
		if(result == null) {
			GeneratedPlugin.DebugLogError("no hashtable results!");
			LoginMasterObject.instance.Error();
			return;
		}

		if(result.ContainsKey("error")) {
			GeneratedPlugin.DebugLogError("Got Error!");
			ResultLogger.logObject(result["error"]);
			LoginMasterObject.instance.Error();
			return;
		}

		if (result.ContainsKey("data")) {
			ArrayList list = (ArrayList)result["data"];
			if(list == null) {
				GeneratedPlugin.DebugLogError("Was expecting Array list for data - got " + result["data"].GetType());
				LoginMasterObject.instance.Error();
				return;
			}
			// Non-hashtable entries and entries missing a name or id are logged and skipped;
			// unknown keys only produce a warning. For a duplicate id the dictionary keeps the
			// last entry while the sorted list holds both.
			foreach(var entry in list) {
				if(entry.GetType() != typeof(Hashtable)) {
					GeneratedPlugin.DebugLogError("expecting hashtable entries as part of data array");
				}
				else {
					Hashtable hashtableEntry = (Hashtable)entry;
					bool hasName = false;
					bool hasId = false;
					FacebookEntry facebookEntry = new FacebookEntry();
					foreach(DictionaryEntry de in hashtableEntry) {
						if((string)de.Key == "name") {
							facebookEntry.name = (string)de.Value;
							hasName = true;
						} else if((string)de.Key == "id") {
							facebookEntry.id = (string)de.Value;
							hasId = true;
						} else {
							GeneratedPlugin.DebugLogWarning("unknown hastable entry " + de.Key);
						}
					}					
					if(!hasName) {
						GeneratedPlugin.DebugLogWarning("Didn't find a name for facebook entry");
					}
					else if(!hasId) {
						GeneratedPlugin.DebugLogWarning("Didn't find an id for facebook entry");
					}
					else {
						facebookEntries[facebookEntry.id] = facebookEntry;
						facebookEntriesSorted.Add(facebookEntry);
					}
				}
			}
			// Ordered by name with string.Compare's culture-sensitive comparison.
			facebookEntriesSorted.Sort(SortByFacebookName);
		}
		else {
			LoginMasterObject.instance.Error();
			GeneratedPlugin.DebugLogError("expection data on result!");
			return;
		}
		
		loginInitialized = true;
	}
	
	private static int SortByFacebookName(FacebookEntry a, FacebookEntry b) {
		return string.Compare(a.name, b.name);
	}
	
	/// <summary>
	/// Downloads one picture at a time, skipping entries that already have an icon. It must run
	/// after the friends are recorded, and the texture is assigned even when the request logged an
	/// error.
	/// </summary>
	public IEnumerator DownloadProfilePictures() {
		for(int i = 0; i < facebookEntriesSorted.Count; i++) {
			if(facebookEntriesSorted[i].icon == null) {
				string url = "https://graph.facebook.com/" + facebookEntriesSorted[i].id + "/picture?type=square";
			    using(WWW www = new WWW(url)) {
			       	yield return www;      // Wait until the download/read is complete
					if(www.error != null) {
						GeneratedPlugin.DebugLogError("www error: " + www.error);
					}
					Texture2D tex = www.texture; 
					facebookEntriesSorted[i].icon = tex;
				}
			}
		}
	}
}
