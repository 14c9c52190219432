/*
 * Login step that always completes: the coroutine sets loginInitialized before its first yield,
 * and both authentication callbacks, success or failure, also set it. Nothing here sets failed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginGameCenter : LoginObject
{
	static public LoginGameCenter instance {
		get {
			return Singleton< LoginGameCenter >.instance;
		}
	}
	
	public override int GetPriority() {
		return 5;
	}
	
	protected override IEnumerator LoginCoroutine()
	{
		loginInitialized = true; 
		yield return 0;	
	}
		
	void PlayerAuthenticated() {
		loginInitialized = true;
	}
	
	void PlayerFailedToAuthenticate(string error) {
		GeneratedPlugin.DebugLog("LoginGameCenter: Authentication Failed with error: " + error);
		loginInitialized = true;
	}	
}
