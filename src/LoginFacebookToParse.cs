using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (LoginMasterObject))]
[RequireComponent(typeof(LoginFacebookMe))]

public class ParseUser {
	
	/// <summary>
	/// Credentials are computed once per run from the player's Facebook id and cached.
	/// </summary>
	static private string _FacebookId = string.Empty;
	static private string _ParseFacebookUserName = string.Empty;
	static private string _ParseFacebookPassword = string.Empty;
	
	internal static string parseVisualName
	{
		get
		{
			if(LoginFacebookMe.myFacebookEntry != null)
			{
				return LoginFacebookMe.myFacebookEntry.name;
			}
			else
			{
				return "guest";
			}
		}
	}
	
	internal static string parseUserName
	{
		get
		{
			if(LoginFacebookMe.myFacebookEntry != null)
			{
				return ParseFacebookUserName;
			}
			else
			{
				return "guest";
			}
		}
	}
	
	/// <summary>
	/// Needs myFacebookEntry until cached. The first id seen is kept for the rest of the run.
	/// </summary>
	internal static string FacebookId
	{
		get
		{
			if(string.IsNullOrEmpty(_FacebookId))
			{
				return _FacebookId = LoginFacebookMe.myFacebookEntry.id;
			}
			else
			{
				return _FacebookId;
			}
		}
	}
	
	internal static string ParseFacebookUserName
	{
		get
		{
			if(string.IsNullOrEmpty(_ParseFacebookUserName))
			{
				// Facebook id 1234 gives user name "FB1234". Friend lookups build names the same
				// way.
				_ParseFacebookUserName = "FB" + FacebookId;
			}
			
			return _ParseFacebookUserName;
		}
	}
	
	internal static string ParseFacebookPassword
	{
		get
		{
			if(string.IsNullOrEmpty(_ParseFacebookPassword))
			{
				// Derived from the Facebook id, so one account gets the same password on every
				// device.
				_ParseFacebookPassword = EncryptedPlayerPrefs.Md5(FacebookId);
			}
			return _ParseFacebookPassword;
		}
	}
	
	public string username = string.Empty;
	public string password = string.Empty;
	public string objectId = string.Empty;
}

/// <summary>
/// Priority 60. Maps the Facebook player to a Parse user, stores the session token and sets the
/// ACL.
/// </summary>
public class LoginFacebookToParse : LoginObject
{
	static public LoginFacebookToParse instance {
		get {
			return Singleton< LoginFacebookToParse >.instance;
		}
	}
	
	const string PARSE_ID_STRING = "LoginFacebookToParse_PARSEID";
	
	public static ParseUser user;

	
	public override int GetPriority() {
		return 60;
	}
	
	public override bool worksInEditor() {
		return true;
	}
	
	protected override IEnumerator LoginCoroutine()
	{		
		LoginMasterObject.instance.DoStatusDialog(); 

		// Without a Facebook id there is nothing to derive credentials from, so this step fails.
		if(LoginFacebookMe.myFacebookEntry == null || string.IsNullOrEmpty(LoginFacebookMe.myFacebookEntry.id))
		{
			GeneratedPlugin.DebugLogError("Facebook is messed up, that shouldn't happen");
			failed = true;
			yield break;
		}
		
		user = new ParseUser();
		user.username = ParseUser.ParseFacebookUserName;
		user.password = ParseUser.ParseFacebookPassword;

		// try read objectID from save data
		user.objectId = EncryptedPlayerPrefs.GetString(PARSE_ID_STRING);

		// has not been saved, let's do a query and hope we find him
		if(string.IsNullOrEmpty(user.objectId))
		{
			// Runs only when no object id was saved. An empty result falls through to creation
			// below.
			ParseQuery query = new ParseQuery();
			query.AddConstraint("username", ParseQueryComparison.Equal, ParseUser.ParseFacebookUserName);
			
			query.limit = 1;
			query.count = true;
			QueryResponse parseResponse = ParseInterface.instance.Query("ParseUser", query , ParseOperationType.User);
			// Each Parse call is polled once per frame until ready.
			while(!parseResponse.ready) {
				yield return 0; // we need him ok to move forward
			}
			
			if(parseResponse.success)
			{
				GeneratedPlugin.DebugLog ("Query Success!");
			    if(parseResponse.results.Count != 0) {
					List<ParseUser> allData = ParseInterface.ConvertArrayListToObjectList<ParseUser>(parseResponse.results);
					user.objectId = allData[0].objectId;
					if(user.username != allData[0].username) {
						GeneratedPlugin.DebugLogError("username doesn't match up!");
					}
				}
			}
			else 
			{
				GeneratedPlugin.DebugLogWarning("failed to query records " + parseResponse.errorMessage);
				LoginMasterObject.instance.Error();
				yield break;
			}
		}
		
		// if he doesn't exist, we need to create him
		if(string.IsNullOrEmpty(user.objectId))
		{
			// Reached only when neither save data nor the query gave an id.
			CreateResponse response = ParseInterface.instance.Create(user, ParseOperationType.User);
			while(!response.ready) {
				yield return 0; // we need him ok to move forward
			}
			if(response.success) {
				user.objectId = response.id;
			}
			else {
				user = null;
				GeneratedPlugin.DebugLogWarning("failed to create user " + response.errorMessage);
				LoginMasterObject.instance.Error();
				yield break;	// if we didn't find him and we didn't create him, we're in error.  Not sure what the 
								// proper course of action is, but hopefully our prayers will be answered.
			}
		}

		if(string.IsNullOrEmpty(user.objectId))
		{
			GeneratedPlugin.DebugLogError("Have not set parse ID?");
			yield break;
		}
		
		// The id is stored before logging in, so later runs skip the query even if this login
		// fails.
		EncryptedPlayerPrefs.SetString(PARSE_ID_STRING, user.objectId);
		RetreiveResponse retreiveresponse = ParseInterface.instance.Retrieve(string.Empty, user.objectId, ParseOperationType.Login, user); // in parseInterface, this is oddly retrieving a user thing
		while(!retreiveresponse.ready) {
			yield return 0; // we need him ok to move forward
		}
		if(retreiveresponse.success) {
			// The session token is kept in ParseInterface.parseAccessToken for later requests.
			ParseInterface.parseAccessToken = (string)retreiveresponse.obj["sessionToken"];
		}
		else {
			GeneratedPlugin.DebugLogWarning("failed to login " + retreiveresponse.errorMessage);
			LoginMasterObject.instance.Error();
			yield break;
		}
		
		// properties of our user
		Hashtable allUsers = new Hashtable();
		// ACL gives everyone ("*") read access, and this user's object id read and write.
		allUsers["read"] = true;
		
		// anyone can read this stuff
		ParseInterface.ACL["*"] = allUsers;
		
		Hashtable myUser = new Hashtable();
		// we can read our user
		myUser["read"] = true;
		
		// we can write our user
		myUser["write"] = true;
		
		// insert our user stuff.
		ParseInterface.ACL[user.objectId] = myUser;
		
		loginInitialized = true;
		
	}
}
