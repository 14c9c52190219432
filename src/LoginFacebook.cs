/*
 * Starts the Facebook session through the native binding. When no session is valid it shows a
 * dialog offering login or guest play, or goes straight to the native login. The step completes
 * when a session already exists or when LoginSuccessful is called, and LoginFailed reports an
 * error to the login master.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginFacebook : LoginObject {
	
	static public LoginFacebook instance {
		get {
			return Singleton< LoginFacebook >.instance;
		}
	}
	
	public string loginDialogName;
	public bool skipFirstTime;
	
	bool tryingToLogin = false;
	internal bool skipGuestChoice = false;
	
	public override int GetPriority() {
		return 10;
	}
	
	public void Login() {
		ResetLogin();
		StartCoroutine(LoginCoroutine());
	}
	
	/// <summary>
	/// On a skipped first run the step is marked failed and waits one frame before ending.
	/// </summary>
	protected override IEnumerator LoginCoroutine()
	{
		if(skipFirstTime && DayCounter.instance.firstTime) {
			failed = true;
			yield return 0;
			yield break;
		}
		
		// With a null app id the coroutine ends without setting loginInitialized or failed.
		if(MasterObject.build.FacebookAppID == null) {
			GeneratedPlugin.DebugLogError ("FacebookAppID is null");
		}
		
		if(MasterObject.build.FacebookAppID != null) {
			DALVEROFacebookBinding.init(MasterObject.build.FacebookAppID);
			if(!DALVEROFacebookBinding.isSessionValid()) {
				// The choice dialog appears only when no login is in progress and the guest choice
				// isn't being skipped; otherwise native login starts directly.
				if (!tryingToLogin && !skipGuestChoice) {
					Dictionary<string, object> data = new Dictionary<string, object>() {
						{"ok_button", new MUIButton.ButtonReplacementData(new MUIClickCallback(AttemptToLoginDialog), null)},
						{"cancel_button", new MUIButton.ButtonReplacementData(new MUIClickCallback(LoginMasterObject.instance.GuestConfirmDialog), null)},
					};
					LoginMasterObject.instance.DoDialog(loginDialogName, data);
					yield return 0; // wait for the warning dialogs to actually appear
				}
				else {
					AttemptToLoginDialog(null);
				}
			} else {
				loginInitialized = true;
			}
		}
	}
	
	/// <summary>
	/// Clearing the flag lets the next Login call show the choice dialog again.
	/// </summary>
	public override void ResetLogin() 
	{
		tryingToLogin = false;
	}
	
	void AttemptToLoginDialog(MUIElement unused)
	{
		skipGuestChoice = false;
		tryingToLogin = true;
		DALVEROFacebookBinding.login();
		LoginMasterObject.instance.DoStatusDialog(); // this is on top of the previous one - remove previous one and add a new one - which is sooo confusing... 
	}
	
	void LoginSuccessful() {
		loginInitialized = true;
	}
	
	void LoginFailed(string error) {
		GeneratedPlugin.DebugLogError(error);
		LoginMasterObject.instance.Error();
	}
}
