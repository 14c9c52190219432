/*
 * Requests the player's own profile through a graph request and stores its id and name in the
 * static myFacebookEntry, which other code reads for the player's identity. Errors and
 * non-hashtable results report an error to the login master, and success sets loginInitialized.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
	
[RequireComponent (typeof (LoginFacebook))]
public class LoginFacebookMe : LoginObject {
	
	static public LoginFacebookMe instance {
		get {
			return Singleton< LoginFacebookMe >.instance;
		}
	}
	
	public static FacebookEntry myFacebookEntry;
	
	public override int GetPriority() {
		return 20;
	}
	
	protected override IEnumerator LoginCoroutine()
	{
		LoginMasterObject.instance.DoStatusDialog(); 
		yield return 0; // wait for the warning dialogs to actually appear
		DALVEROFacebookBinding.graphRequest("me", RecordSelf);
	}
	
	void RecordSelf(string error, object obj) {
		if(error != null) {
			GeneratedPlugin.DebugLogError(error.ToString());
			LoginMasterObject.instance.Error();
			return;
		}
		Hashtable result = obj as Hashtable;
		if(result == null) {
			GeneratedPlugin.DebugLogError("expecting a hashtable!");
			LoginMasterObject.instance.Error();
			return;
		}

		if(result.ContainsKey("error")) {
			GeneratedPlugin.DebugLogError("Got Error!");
			ResultLogger.logObject(result["error"]);
			LoginMasterObject.instance.Error();
			return;
		}
		
		// Expects both "id" and "name" keys; a missing one makes ToString throw
		// NullReferenceException.
		myFacebookEntry = new FacebookEntry();
		myFacebookEntry.id = result["id"].ToString();
		myFacebookEntry.name = result["name"].ToString();
		GeneratedPlugin.DebugLog("got me:" + myFacebookEntry.name + " " + myFacebookEntry.id);
		loginInitialized = true;
	}
}
