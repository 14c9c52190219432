using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Master object for logging in to things like facebook
/// This has a prefab with the things to log in to, but it must be on an object in the scene
/// </summary>
public class LoginMasterObject : MonoBehaviour
{
	#region references
	/// <summary>dialog to ask guest to try to connect again or keep playing in guest mode</summary>
	public string guestDialogName;
	/// <summary>dialog shown while connecting</summary>
	public string statusDialogName;
	#endregion
	#region check if logged in
	/// <summary>
	/// The login object InitCoroutine is waiting on. Error, ContinueCallback and GuestConfirmDialog
	/// all act on it, so they only work while the sequence is running.
	/// </summary>
	LoginObject currentLoginObject;
	
	/// <summary>if the login sequence has been initialized and hence wether the game can be played</summary>
	internal bool loginInitialized = false;
	/// <summary>if the login sequence was started</summary>
	internal bool startedInit = false;
	/// <summary>if the login sequence has failed</summary>
	internal bool failed = false;
	/// <summary>time used to check if the the game has been in the background or not</summary>
	DateTime loginTime;
	#endregion
	#region UI intercation
	/// <summary>timer for various UI dialogs</summary>
	float statusDialogTimer = 0.0f;
	/// <summary>for dialogs to not overstep each other</summary>
	int dialogHandle;
	/// <summary>if the status dialog is up</summary>
	bool doingStatusDialog = false;
	/// <summary>if the current login object has to be stopped after an error</summary>
	bool errored = false;
	/// <summary>an error can happen for various reasons - offer guest mode if the login fails 3 times</summary>
	int errorCount = 0;
	/// <summary>after timeOut seconds</summary>
	public float timeOut = 8;
	#endregion
	
	/// <summary>if the game is played in guest mode</summary>
	internal bool guest = true;
	
	public static LoginMasterObject instance
	{
		get {return Singleton<LoginMasterObject>.instance;}
	}
	
	/// <summary>
	/// need to initialize the login sequence after the onscreen logger has been initialized
	/// as well as other things to be initialized before logging in
	/// </summary>
	public void Init()
	{
		// Set before the coroutine starts, so OnApplicationPause restarts the sequence on resume
		// only once Init has been called.
		startedInit = true;
		// Started by name so that StopCoroutine("InitCoroutine") in OnApplicationPause can stop
		// it.
		StartCoroutine("InitCoroutine");
	}
	
	/// <summary>
	/// Start the login sequence
	/// </summary>
	/// <returns></returns>
	IEnumerator InitCoroutine()
	{
		loginInitialized = false;
		failed = false;
		
		// Finds login objects on this object and its children. With none found the loops are
		// skipped, failed stays false and the game starts logged in rather than as a guest.
		Component[] loginComponents = GetComponentsInChildren(typeof(LoginObject));
		if (loginComponents != null)
		{
			List<LoginObject> loginObjects = new List<LoginObject>();
			
			//I don't know why you can't cast an array of objects to a list directly,
			//but has to be done this way - I gather it is because arrays and lists are handled
			//differently under the hood
			for (int i = 0; i < loginComponents.Length; i++)
			{
				loginObjects.Add((LoginObject)loginComponents[i]);
			}
			
			// Sorted by ascending GetPriority, so a priority of 10 runs before 70.
			loginObjects.Sort(LoginObject.SortByPriority);
			GeneratedPlugin.DebugLog("loginObjects.Count: " + loginObjects.Count);
			for (int i = 0; i < loginObjects.Count; i++)
			{
				currentLoginObject = loginObjects[i];
				// Reset for each object, so the three-error limit in Error counts errors on the
				// current object only.
				errorCount = 0;
				
				currentLoginObject.ResetLogin();
				currentLoginObject.LoginInit();
				// Waits one frame at a time until the object finishes. A failure ends the whole
				// sequence, and the remaining objects never run.
				while (!currentLoginObject.loginInitialized)
				{
					UpdateCurrentLogin();
					
					if (currentLoginObject.failed)
					{
						// The master failed flag is also set by CancelLoginCallback, so a cancel
						// from the guest dialog ends the wait too.
						failed = true;
					}
					if (failed)
					{
						break;
					}
					
					yield return 0;
				}
				// Closes whatever status dialog the object left open, whether it finished or
				// failed.
				doingStatusDialog = false;
				statusDialogTimer = 0;
				DialogManager.instance.CloseDialog(dialogHandle);
				
				if (failed)
				{
					break;
				}
			}
		}
		
		// Guest mode exactly when an object failed or the player cancelled.
		guest = failed;
		if (guest)
		{
			GeneratedPlugin.DebugLog("starting game in guest mode");
		}
		else
		{
			GeneratedPlugin.DebugLog("starting game logged in");
		}
		
		// OnApplicationPause measures time in the background from this moment.
		loginTime = DateTime.Now;
		// Set last because MasterObject.Initialize waits on this flag before continuing.
		loginInitialized = true;
	}
	
	/// <summary>
	/// when paused/resumed.
	/// if we were in the background for more than an hour
	/// then do the entire login sequence again to make sure
	/// they are still good.
	/// </summary>
	/// <param name="paused"></param>
	void OnApplicationPause(bool paused)
	{
		if (!paused) //if resuming
		{
			DateTime now = DateTime.Now;
			TimeSpan diff = now.Subtract(loginTime);
			
			// Reruns if a pause stopped the sequence before it finished, or if a logged-in
			// player's login is over 60 minutes old. Guests are never re-verified by time.
			if (!loginInitialized || (!guest && diff.TotalMinutes > 60))
			{ //after one hour re-verify the logins of players not in guest mode
				if (startedInit)
				{
					StartCoroutine("InitCoroutine");
				}
			}
			else
			{
				if (guest)
				{
					GeneratedPlugin.DebugLog("resuming from guest mode");
				}
			}
		}
		else //stop, we have to start over to prevent an odd sequence where a login is criss crossing...
		{
			// The sequence is stopped with loginInitialized still false, so the next resume
			// restarts it from the first login object.
			StopCoroutine("InitCoroutine");
		}
	}
		
	/// <summary>
	/// shows a connecting to facebook (or something) on screen
	/// </summary>
	public void DoStatusDialog()
	{
		DoStatusDialog("Connecting...");
	}
	public void DoStatusDialog(string message)
	{
		statusDialogTimer = 0f;
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		if (!String.IsNullOrEmpty(message))
		{
			dict.Add("message", message);
		}
		// Only one login dialog at a time; dialogHandle always holds the newest one.
		DialogManager.instance.CloseDialog(dialogHandle);
		dialogHandle = DialogManager.instance.DoDialog(LoginMasterObject.instance.statusDialogName, dict);
		
		doingStatusDialog = true;
	}
	
	/// <summary>
	/// Update function, handles dialogs, and errors
	/// </summary>
	void UpdateCurrentLogin()
	{
		// The kill is deferred to the master loop because Error is called from inside the object's
		// own login coroutine.
		if (errored)
		{
			currentLoginObject.Kill();
			errored = false;
		}
		
		statusDialogTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// in the case of an error retry 3 times then upon
	/// retry failing offer guest mode
	/// </summary>
	public void Error()
	{
		doingStatusDialog = false;
		DialogManager.instance.CloseDialog(dialogHandle);
		// The first two errors retry at once. The third shows the Retry/Guest dialog, e.g. counts
		// 1 and 2 retry and count 3 asks.
		errorCount++;
		if (errorCount >= 3)
		{
			errored = true;
			dialogHandle = DialogManager.instance.DoTwoButtonDialog("Would you like to retry?",
				"Network Error",
				new MUIClickCallback(ContinueCallback),
				"Retry",
				new MUIClickCallback(GuestConfirmDialog),
				"Guest");
		}
		else
		{
			// LoginInit clears the object's loginInitialized and failed flags before restarting
			// its coroutine.
			currentLoginObject.LoginInit();
		}
	}
	
	/// <summary>
	/// on retry dialog button press
	/// </summary>
	/// <param name="unused"></param>
	void ContinueCallback(MUIElement unused)
	{
		DialogManager.instance.CloseDialog(dialogHandle);
		currentLoginObject.LoginInit();
		errorCount = 0;
	}
	
	/// <summary>
	/// the dialog to ask guests if they are sure about playing in guest mode
	/// </summary>
	/// <param name="unused"></param>
	public void GuestConfirmDialog(MUIElement unused)
	{
		GeneratedPlugin.DebugLog("GuestConfirmDialog");
		
		// Stops the object while asking. It stays stopped until ContinueCallback restarts it.
		currentLoginObject.Kill();
		DialogManager.instance.CloseDialog(dialogHandle);
		
		Dictionary<string,object> dict = new Dictionary<string, object>();
		// "ok_button" retries through ContinueCallback. "cancel_button" sets failed, which ends
		// the sequence in guest mode.
		dict.Add("ok_button",new MUIButton.ButtonReplacementData(new MUIClickCallback(ContinueCallback),null));
		dict.Add("cancel_button",new MUIButton.ButtonReplacementData(new MUIClickCallback(CancelLoginCallback),null));
		
		dialogHandle = DialogManager.instance.DoDialog(instance.guestDialogName,dict);
	}
	
	/// <summary>
	/// cancel losing the connection and accidentally playing as a guest!
	/// </summary>
	/// <param name="unused"></param>
	void CancelLoginCallback(MUIElement unused)
	{
		// InitCoroutine sees this on its next frame, leaves its loop and sets guest.
		failed = true;
	}
	
		/// <summary>
	/// utility function for more easily changing and updating a dialog
	/// </summary>
	/// <param name="prefabName"></param>
	/// <param name="data"></param>
	public void DoDialog(string prefabName, Dictionary<string, object> data)
	{
		DialogManager.instance.CloseDialog(dialogHandle);
		
		dialogHandle = DialogManager.instance.DoDialog(prefabName, data);
	}
}
