using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only writes to your server, not Facebook
/// if you don't have the Parse key or plugin this wont work!
/// </summary>
[RequireComponent(typeof(SaveDataInterfaceParse))]
public class LoginParseSaveDataInterface : LoginObject
{
	#region references
	public static LoginParseSaveDataInterface instance
	{
		get {return Singleton<LoginParseSaveDataInterface>.instance;}
	}
	#endregion
	
	#region save/load api
	/// <summary>
	/// If this changes all the save games will need to be regenerated
	/// so keep this bit static please!
	/// </summary>
	static public List<string> Validation_Keys = new List<string>(new string[]{
		"username",
		"SimpleInventoryManager_baseCurrency",
		"SimpleInventoryManager_premiumCurrency",
		"SimpleInventoryManager_inventory",
		"GameData_me_IngamePlayer_xp",
		"GameData_me_IngamePlayer_highScore",
		"GameData_me_IngamePlayer_level"
	});
	#endregion
	
	#region save/load data retrieval/saving
	/// <summary>
	/// Empty means no server record is known yet. QueryCoroutine looks it up by username, and a
	/// successful save stores the record's id.
	/// </summary>
	string parseId = string.Empty;
	
	/// <summary>This is set by the SaveDataInterface when it loads, then is sent to parse for saving</summary>
	public Hashtable data;
	
	/// <summary>
	/// tries counts SaveRoutine attempts for the current save request.
	/// </summary>
	int tries        = 0;
	bool saving      = false;
	/// <summary>
	/// Set when a save is requested mid-save. Several such requests collapse into one follow-up
	/// save.
	/// </summary>
	bool saveAgain   = false;
	bool failedQuery = false;
	#endregion
	
	public override int GetPriority()
	{
		// Runs after any login object with a lower priority.
		return 70;
	}
	
	public override bool worksInEditor()
	{
		return true;
	}
	
	IEnumerator QueryCoroutine()
	{
		// Cleared on each run. Callers read it after yielding on this coroutine.
		failedQuery = false;
		if (string.IsNullOrEmpty(parseId))
		{
			ParseQuery query = new ParseQuery();
			query.AddConstraint("username",ParseQueryComparison.Equal, ParseUser.ParseFacebookUserName);
			// Only the first matching record is used.
			query.limit = 1;
			query.count = true;
			QueryResponse parseResponse = ParseInterface.instance.Query("ParseSaveInterfaceData", query);
			while (!parseResponse.ready)
			{
			    yield return 0;
			}
			if(parseResponse.success)
			{
				GeneratedPlugin.DebugLog("Query Success!");
				// With no results parseId stays empty, and login then finishes without loading
				// network data.
				if (parseResponse.results.Count != 0)
				{
					parseId = (string)((Hashtable)parseResponse.results[0])["objectId"];
				}
				else
				{
					GeneratedPlugin.DebugLogWarning("queries zero results?");
				}
			}
			else
			{
				GeneratedPlugin.DebugLogWarning("failed to query save game data " + parseResponse.errorMessage);
				// Error may restart this object through LoginInit or end with the Retry/Guest
				// dialog. This is also reached from SaveRoutine.
				LoginMasterObject.instance.Error();
				failedQuery = true;
				yield break;
			}
		}
	}
	
	protected override IEnumerator LoginCoroutine()
	{
		LoginMasterObject.instance.DoStatusDialog();
		
		// Waits for an ongoing save so the retrieve does not race a write.
		while (saving)
		{
			yield return 0;
		}
		
		yield return StartCoroutine(QueryCoroutine());
		
		if (failedQuery)
		{
			failedQuery = false;
			yield break;
		}
		
		if (!string.IsNullOrEmpty(parseId))
		{
			RetreiveResponse retreiveresponse = ParseInterface.instance.Retrieve("ParseSaveInterfaceData", parseId);
			while (!retreiveresponse.ready)
			{
			    yield return 0;
			}
			if(retreiveresponse.success)
			{
				Hashtable responsedata = retreiveresponse.obj;
				if (responsedata == null)
				{
					GeneratedPlugin.DebugLogError("failed to deserialize data!");
					LoginMasterObject.instance.Error();
					yield break;
				}
				
				string validationKey = CreateValidationKey(responsedata);
				// Recomputes the hash over the Validation_Keys fields of the received data. A
				// change to any of those fields, or to the key list, gives a mismatch.
				if (validationKey != (string)responsedata["validation"])
				{
					GeneratedPlugin.DebugLog("not equals\n" + validationKey + "\n" + responsedata["validation"]);
					GeneratedPlugin.DebugLogError("Validation key didn't match! = tampered data?");
					
					// remove the object so we don't keep overwriting an important save with a default save
					// Unless the object isn't loaded in which the data will be bad anyways
					parseId = string.Empty;
					// Login is not finished until the player acknowledges. The network data is
					// never loaded, so local data stays in use.
					DialogManager.instance.DoOneButtonDialog("You will lose your network save data",
						"Network Save Data Corrupted", new MUIClickCallback(SaveDataCorruptedAcknowledged));
					yield break;
				}
				
				// loadedData must be set before SaveDataInterface.Load reads it.
				SaveDataInterfaceParse.instance.loadedData = responsedata;
				// parsedNetworkTimestamp records whether the server timestamp parsed into
				// loadtimeTime.
				SaveDataInterfaceParse.instance.parsedNetworkTimestamp = System.DateTime.TryParse(retreiveresponse.timeStamp,out SaveDataInterfaceParse.instance.loadtimeTime);
				SaveDataInterface.Load();
			}
			else
			{
				GeneratedPlugin.DebugLogError("failed to retreive data " + retreiveresponse.errorMessage);
				GeneratedPlugin.DebugLogError("parse ID " + parseId);
				LoginMasterObject.instance.Error();
				yield break;
			}
		}
		
		// Reached both with loaded network data and with no record found.
		loginInitialized = true;
	}
	
	void SaveDataCorruptedAcknowledged(MUIElement unused)
	{
		loginInitialized = true;
	}
	
	public void SaveToParse()
	{
		if (!saving)
		{
			saving = true;
			// Snapshot taken when the save is requested. The hash is added after, so "validation"
			// is not part of its own input.
			data = SaveDataInterface.DictionaryToHashtable(SaveGameDefaults.dictionary);
			data["validation"] = CreateValidationKey(data);
			
			tries = 0;
			
			// Guests never write to the server. saving is cleared at once so later calls are not
			// treated as overlapping.
			if (!LoginMasterObject.instance.guest)
			{
				StartCoroutine(instance.SaveRoutine());
			}
			else
			{
				saving = false;
			}
		}
		else
		{
			saveAgain = true;
			GeneratedPlugin.DebugLogWarning("trying to save when already saving");
		}
	}
	
	/// <summary>
	/// Internal coroutine to do the deed
	/// </summary>
	/// <returns></returns>
	private IEnumerator SaveRoutine()
	{
		// Attempts count 1, 2, 3 and then stop.
		tries++;
		// Looks up parseId first so an existing record is modified.
		yield return StartCoroutine(QueryCoroutine());
		
		CreateResponse createresponse = null;
		if (!failedQuery)
		{
			createresponse = ParseInterface.instance.CreateOrModify("ParseSaveInterfaceData", data, parseId);
			while (!createresponse.ready)
			{
				yield return 0;
			}
		}
		if (!failedQuery && createresponse != null && createresponse.success)
		{
			parseId = createresponse.id;
			data    = null;
			// Cleared before SaveToParse so a queued save starts a new save instead of queueing
			// again.
			saving  = false;
			if (saveAgain)
			{
				GeneratedPlugin.DebugLog("Save again!");
				saveAgain = false;
				// Takes a fresh snapshot of the current data.
				SaveToParse();
			}
			else
			{
				GeneratedPlugin.DebugLog("Done Saving");
			}
		}
		else
		{
			GeneratedPlugin.DebugLogWarning("creation failed " + (createresponse != null ? createresponse.errorMessage : string.Empty));
			if (tries < 3)
			{
				// Retries with the same data; saving stays true meanwhile.
				StartCoroutine(SaveRoutine());
			}
			else
			{
				GeneratedPlugin.DebugLogWarning("failed to save 3 times in a row!");
				saving = false;
			}
		}
	}
	
	/// <summary>
	/// add the defaults for a new save game to the hash
	/// this should not know about parse really but
	/// messages and other default saves need these fields
	/// </summary>
	public override void AddDefaults()
	{
		// Left empty here and filled in by SaveToParse before upload.
		SaveDataInterface.Add("validation",    string.Empty);
		SaveDataInterface.Add("username",      ParseUser.parseUserName);
		SaveDataInterface.Add("visualname",    ParseUser.parseVisualName);
		SaveDataInterface.Add("objectId",      string.Empty);
		SaveDataInterface.Add("updatedAt",     System.DateTime.Now.ToString());
		SaveDataInterface.Add("createdAt",     System.DateTime.Now.ToString());
		SaveDataInterface.Add("uniqueIdentifier",     SystemInfo.deviceUniqueIdentifier);
	}
	
	/// <summary>
	/// actualize the non-serializable save game elements so they can be saved
	/// </summary>
	public override void Save()
	{
		//these should always be lower case as uppercase in parse is illegal
		SaveDataInterface.Set("username",ParseUser.parseUserName);
		SaveDataInterface.Set("visualname",ParseUser.parseVisualName);
		SaveDataInterface.Set("uniqueIdentifier",SystemInfo.deviceUniqueIdentifier);
	}
	
	/// <summary>
	/// Given a Validation_Keys array, create a validation key.
	/// Note this is just the concatenated data hashed,
	/// it isn't intended to be too secure, if an end user takes the
	/// time to read and generate a validation key they can modify
	/// save data such as currency.
	/// 
	/// For example this security would not be sufficient for anything
	/// stopping end users from editing and otherwise abusing validation code,
	/// such as double experience or coins since that customized logic may bypass
	/// the storage completely.
	/// 
	/// However it is sufficient for 90% of situations such as removing unreleased items,
	/// and resetting save games or not breaking save games when old end users get a bad version
	/// of save data.
	/// </summary>
	public static string CreateValidationKey(Hashtable h)
	{
		// Values are joined in Validation_Keys order. Missing keys are skipped with a warning, so
		// the hash covers only the fields present.
		string key = string.Empty;
		
		for (int i = 0; i < Validation_Keys.Count; i++)
		{
			if (h.ContainsKey(Validation_Keys[i]))
			{
				key += h[Validation_Keys[i]];
			}
			else
			{
				GeneratedPlugin.DebugLogWarning("dictionary doesn't contain key " + Validation_Keys[i]);
			}
		}
		
		return EncryptedPlayerPrefs.Md5(key);
	}
}
