using UnityEngine;
using System.Collections;

/// <summary>
/// Master object that is the entry point for loading,
/// also contains debug variables for controlling system
/// language
/// </summary>
public class MasterObject : MonoBehaviour
{
	/// <summary>
	/// debug variable for changing framerate, this has to be done outside the editor (in game), to take effect
	/// </summary>
	public int frameRate = 60;
	
	/// <summary>
	/// debug variable for changing the language manually, this has to be done outside the editor (in game) to take effect
	/// </summary>
	public SystemLanguage debugLanguage = SystemLanguage.Unknown;
	
	/// <summary>
	/// Get the current language, that is to say the system language if the game is localized otherwise English
	/// </summary>
	/// <returns></returns>
	public static bool localized = false;
	/// <summary>
	/// English unless localized is set to true.
	/// </summary>
	public SystemLanguage GetLanguage()
	{
		if (localized)
		{ 
			return Application.systemLanguage;
		}
		return SystemLanguage.English;
	}
	
	public static BuildSetting _build;
	/// <summary>
	/// gets the build setting for the compiled build, not the debug build that is selected, so that,
	/// selecting debug build and running in editor is the same as testing on a device with that build
	/// </summary>
	public static BuildSetting build
	{
		get
		{
			// A missing entry leaves _build null, so the search and the error log repeat on every
			// access.
			if (_build == null)
			{
				JsonManager.instance.ReadNonSyncedJsonFiles();
				
				BuildDataSettings bds = (BuildDataSettings)JsonManager.JsonData["assets/template/resources/build_data.json.txt"];
				
				foreach (BuildSetting bs in bds.entries)
				{
					// The first entry with a matching name wins.
					if (bs.buildName == GeneratedBuild.buildName)
					{
						_build = bs;
						break;
					}
				}
				if (_build == null)
				{
					GeneratedPlugin.DebugLogError("no build " + GeneratedBuild.buildName + " in json settings assets/template/resources/build_data.json.txt\n");
				}
			}
			
			return _build;
		}
	}
	
	public static SynchedBuildData synchedBuild;
	internal static MasterObject instance
	{
		get {return Singleton<MasterObject>.instance;}
	}
	
	public static bool initialized = false;
	void Start()
	{
		// Only the singleton instance initializes; any other MasterObject destroys its own game
		// object.
		if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		StartCoroutine(Initialize());
	}
	
	/// <summary>
	/// initialization order
	/// </summary>
	/// <returns></returns>
	protected virtual IEnumerator Initialize()
	{
		Application.targetFrameRate = frameRate;
		DontDestroyOnLoad(this);
		
		//start analytics, just in case a json exception occurs in an object (that happens a lot!)
		if (AnalyticsManager.instance == null)
		{
			gameObject.AddComponent(typeof(AnalyticsManager));
		}
		//if this isn't started here then we don't see it in the dev logs
		if (JsonManager.instance == null)
		{
			gameObject.AddComponent(typeof(JsonManager));
		}
		// Everything below reads JsonData, so this waits for loading to finish.
		while (!JsonManager.doneLoading)
		{
			yield return 0;
		}
		
		InitBuildSynched();
		
		ElapsedTimeTracker.LogTime("MasterObject.JsonLoaded");
		if (DialogManager.instance != null)
		{
			DialogManager.instance.Init();
		}
		
		if (GeneratedBuild.type != BuildType.Debug)
		{
			Application.RegisterLogCallback(Analytics.HandleLog);
		}
		
		// Save data is initialized before login because login objects load into it.
		SaveDataInterface.Initialize(gameObject,false);
		
		if (LoginMasterObject.instance != null)
		{
			LoginMasterObject.instance.Init();
			
			// Includes any time spent on retry or guest dialogs.
			while (!LoginMasterObject.instance.loginInitialized)
			{
				yield return 0;
			}
		}
		
		ElapsedTimeTracker.LogTime("MasterObject.LoginsInitialized");
		SystemIdentifier.instance.LogSystemInfo();
		SystemIdentifier.instance.SetupShaderLOD();
		
		
		// Spawned only after login has finished, so guest mode and loaded save data are already
		// settled.
		if (PrefabSpawner.instance != null)
		{
			PrefabSpawner.instance.Spawn();
		}
		if (DebugMenu.instance != null)
		{
			DebugMenu.instance.Init();
		}
		
		ElapsedTimeTracker.LogTime("MasterObject.Initialized");
		
		// Set last; true only after every step above.
		initialized = true;
	}
	
	void InitBuildSynched()
	{
		SynchedBuildSettingsData sbsd = (SynchedBuildSettingsData)JsonManager.JsonData["assets/template/resources/synched_build_data.json.txt"];
		
		foreach (SynchedBuildData sbd in sbsd.entries)
		{
			if (sbd.buildName == GeneratedBuild.buildName)
			{
				synchedBuild = sbd;
				break;
			}
		}
		// A missing entry leaves synchedBuild null after logging, so later readers must handle
		// null.
		if (synchedBuild == null)
		{
			GeneratedPlugin.DebugLogError("no synched build " + GeneratedBuild.buildName + " in json settings assets/template/resources/synched_build_data.json.txt\n");
			return;
		}
	}
}
