/*
 * Loads the remote-synced data at startup by picking one asset bundle from up to three sources, in
 * order: a fresh download, a copy saved by an earlier download, or the bundle shipped in streaming
 * assets. Each asset in that bundle with public "data" and "path" fields is stored in JsonData.
 * When its data holds an "entries" array of a ManagedEntry subclass, each entry is given a valid,
 * unused id and indexed in ManagedEntriesDictionary. Both dictionaries are static and shared. In
 * the editor outside play mode, EditorReadAllJsonFiles rebuilds them from Resources instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using UnityEngine;

public class JsonManager : MonoBehaviour
{
	/// <summary>
	/// Keyed by each asset's path field; a later asset with the same path replaces the earlier data
	/// object.
	/// </summary>
	public static Dictionary<string, System.Object> JsonData = new Dictionary<string, System.Object>();
	/// <summary>
	/// Keyed by type, then by id. An entry is stored under its own type and under each base type
	/// down to ManagedEntry, so the ManagedEntry dictionary holds every catalogued entry.
	/// </summary>
	public static Dictionary<Type, Dictionary<int, ManagedEntry>> ManagedEntriesDictionary = new Dictionary<Type, Dictionary<int, ManagedEntry>>();
	
	/// <summary>
	/// Makes repeated EditorReadAllJsonFiles calls do nothing unless forceLoad is passed.
	/// </summary>
	internal static bool isLoaded = false;
	/// <summary>
	/// Set at the very end of the coroutine, even when no bundle could be loaded.
	/// </summary>
	public static bool doneLoading = false;

	void Start()
	{
		DontDestroyOnLoad(this);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Loading starts on the singleton instance, which the coroutine then runs on.
		instance.LoadJsonAssets();
	}

	internal static JsonManager instance { get { return Singleton<JsonManager>.instance; } }
	
	/// <summary>
	/// The version is zero-padded to three digits and the target is fixed, so version 7 with
	/// unityVersion "u1" gives "remotesync_u1_Android007.assetbundle".
	/// </summary>
	public static string GetRemoteSyncBundleName(int version, string unityVersion)
	{
		string target = "Android";
		string bundleName = "remotesync_"+ unityVersion +"_"+target + version.ToString("000")+ ".assetbundle";
		return bundleName;
	}
	
	public virtual void LoadJsonAssets()
	{
		StartCoroutine(LoadJsonAssetsCoroutine());
	}
	
	public virtual IEnumerator LoadJsonAssetsCoroutine()
	{
		// Get RemoteSyncVersion from build.
		string bundleName = JsonManager.GetRemoteSyncBundleName(GeneratedRemoteVersion.version,GeneratedRemoteVersion.unityVersion);
		// The downloaded copy is saved here, and the cached-bundle step below reads the same path
		// back.
		string downloadedBundlePath = Application.persistentDataPath +"/"+ bundleName;
		AssetBundle bundleToLoad = null;

		string url = MasterObject.build.remoteSyncURL;

		ElapsedTimeTracker.LogTime("JsonManager.StartDownloadingBundle");
		
		// The bundle name is appended directly to the URL, so the URL must end with its own
		// separator.
		if (Application.internetReachability != NetworkReachability.NotReachable && !string.IsNullOrEmpty(url) && !Application.isEditor)
		{ 
			GeneratedPlugin.DebugLog("attempting to download: " + url + bundleName);
			
			WWW download = new WWW(url + bundleName);
			yield return download;
			
			// On success the raw bytes replace any older saved copy, so a later start without
			// network can still load this bundle.
			bundleToLoad = download.assetBundle; 
			if (string.IsNullOrEmpty(download.error) && bundleToLoad != null)
			{
				GeneratedPlugin.DebugLog("download complete, writing bundle to disk with path: " + downloadedBundlePath);
				
				if (File.Exists(downloadedBundlePath))
				{
					File.Delete(downloadedBundlePath);
				}
				FileStream file = File.Create(downloadedBundlePath);
				file.Write(download.bytes, 0, download.bytes.Length);
				file.Close();
			}
			else if (!string.IsNullOrEmpty(download.error))
			{
				GeneratedPlugin.DebugLogError("download error: " + download.error);
			}
			else if (bundleToLoad == null)
			{
				GeneratedPlugin.DebugLogError("download.assetBundle failed for unknown reason - wrong url?");
			}
		}
		else if (string.IsNullOrEmpty(url))
		{
			GeneratedPlugin.DebugLogWarning("Remove Sync URL is empty");
		}
		ElapsedTimeTracker.LogTime("JsonManager.DoneDownloadingBundle");
		// If we failed to download a bundle above (or internet not reachable)
		// attempt to load persisted bundle if it exists and is newer.
		if (bundleToLoad == null && !Application.isEditor)
		{
			string bundlePath = "file://" + downloadedBundlePath;
			GeneratedPlugin.DebugLog("Failed to download new bundle, attempting to load previously downloaded bundle: " + bundlePath);
		
			WWW cachedBundle = new WWW(bundlePath);
			yield return cachedBundle;
		
			if (string.IsNullOrEmpty(cachedBundle.error))
			{
				bundleToLoad = cachedBundle.assetBundle;
			}
            if (!string.IsNullOrEmpty(cachedBundle.error))
            {
                GeneratedPlugin.DebugLog("failed opening " + downloadedBundlePath+" "+cachedBundle.error);
            }
			if (bundleToLoad != null)
			{
				GeneratedPlugin.DebugLog("found cached remotesync bundle");
				
				RemoteSyncVersion cachedVersion = (RemoteSyncVersion)bundleToLoad.mainAsset;
				
				if (GeneratedBuild.oaDate > cachedVersion.oaDate)
				{
					GeneratedPlugin.DebugLog("cached version is older than build");
					bundleToLoad.Unload(true);
					bundleToLoad = null;
				}
			}
		}
		ElapsedTimeTracker.LogTime("JsonManager.DoneLoadingDefaultBundle");
		// Load default bundle since we failed to download one and didn't find a newer cached one.
		if (bundleToLoad == null)
		{
			string localBundleName = Util.GetStreamingAssetsName(bundleName);
			
			GeneratedPlugin.DebugLog("loading default bundle: " + localBundleName);
			
			WWW defaultBundle = new WWW(localBundleName);
			yield return defaultBundle;
			
			if (!string.IsNullOrEmpty(defaultBundle.error))
			{
				GeneratedPlugin.DebugLogError("streamed assets remote sync bundle error " + defaultBundle.error);
			}
			else
			{
				bundleToLoad = defaultBundle.assetBundle;

				if (bundleToLoad == null)
				{
					GeneratedPlugin.DebugLogError("streamed assets bundle in null!");
				}
			}
		}
		ElapsedTimeTracker.LogTime("JsonManager.Done");
		LoadSyncedAssetsFromBundle(bundleToLoad);
		doneLoading = true;
	}
	
	/// <summary>
	/// Returns false only when there is no bundle or no asset list. Null assets are logged and
	/// skipped. A null mainAsset leaves any earlier RemoteSyncVersion.instance in place.
	/// </summary>
	protected virtual bool LoadSyncedAssetsFromBundle(AssetBundle bundle)
	{
		if (bundle == null)
			return false;
		
		UnityEngine.Object[] objects = bundle.LoadAll();

		if (objects == null)
			return false;
		
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i] == null)
			{
				GeneratedPlugin.DebugLogError("Null asset at index " + i);
				continue;
			}

			PutJsonAssetInDictionary(objects[i]);
		}

		UnityEngine.Object assetObj = bundle.mainAsset;
		if (assetObj == null)
		{
			GeneratedPlugin.DebugLogError("bundle.mainAsset is null");
		}
		else
		{
			RemoteSyncVersion.instance = (RemoteSyncVersion)(assetObj);
		}

		if (RemoteSyncVersion.instance == null)
		{
			GeneratedPlugin.DebugLogError("Expection RemoteSyncVersion.instance to be set");
		}
		else
		{
			GeneratedPlugin.DebugLog("RemoteSyncVersion cl " + RemoteSyncVersion.instance.svnRevision + " " + DateTime.FromOADate(RemoteSyncVersion.instance.oaDate).ToLongDateString());
		}
		
		return true;
	}
		
	/// <summary>
	/// Assets without a public "data" field are ignored. Arrays whose element type does not derive
	/// from ManagedEntry are stored in JsonData but not catalogued. If two entries both carry id 5,
	/// the first keeps 5 and the second sees it in use and is reassigned a random id on the entry
	/// object itself.
	/// </summary>
	private static void PutJsonAssetInDictionary(UnityEngine.Object asset)
	{
		Type assetType = asset.GetType();
		FieldInfo dataField = assetType.GetField("data");
		if (dataField == null)
		{
			return;
		}
		
		object dataObject = dataField.GetValue(asset);
		FieldInfo pathField = assetType.GetField("path");
		string path = (string)pathField.GetValue(asset);
		
		JsonData[path] = dataObject;

		Type dataType = dataObject.GetType();
		FieldInfo entriesField = dataType.GetField("entries");
		if (entriesField != null)
		{
			if (entriesField.FieldType.BaseType == typeof(Array))
			{
				Type ElementType = entriesField.FieldType.GetElementType();
				if (ElementType.IsSubclassOf(typeof(ManagedEntry)))
				{
					Array array = (Array)entriesField.GetValue(dataObject);
					for (int i = 0; i < array.Length; i++)
					{
						ManagedEntry entry = (ManagedEntry)array.GetValue(i);

						bool isIdValid = IsValidId(entry.id);
						bool isIdInUse = IsIdInUse(entry.id);
						if (!isIdValid || isIdInUse)
						{
							GeneratedPlugin.DebugLogError("Bad ID found (" + entry.id + " " +
							                              (isIdValid ? "id in use" : "invalid id") + ") when loading element " + i + " from path \"" + path + "\", generating new id...");

							entry.id = GetNewId();
						}

						CatalogEntry(ElementType, entry);
					}
				}
			}
			else
			{
				GeneratedPlugin.DebugLogError("expecting entries to be an array");
			}
		}
	}
	
	/// <summary>
	/// For C deriving from B deriving from ManagedEntry, the entry is stored under C, B and
	/// ManagedEntry with the same id. The loop stops at ManagedEntry's base type. An existing entry
	/// with that id is silently replaced.
	/// </summary>
	public static void CatalogEntry(Type type, ManagedEntry e)
	{
		//Add entry to all its base classes so it can be fetched by base class
		while (type.IsSubclassOf(typeof(ManagedEntry)) || type == typeof(ManagedEntry))
		{
			if (!ManagedEntriesDictionary.ContainsKey(type))
			{
				ManagedEntriesDictionary[type] = new Dictionary<int, ManagedEntry>(); //no dictinary for this type yet, create one
			}

			ManagedEntriesDictionary[type][e.id] = e;
			type = type.BaseType;
		}
	}

	public virtual void ReadNonSyncedJsonFiles()
	{
		const string buildDataDirPath = "assets/template/resources/build_data.json.txt";
		ReadJsonFile(buildDataDirPath);
	}
	
	public static bool IsValidId(int id)
	{
		return (id >= 1);
	}
	
	/// <summary>
	/// Ids below 1 count as in use, so GetNewId never returns them. Only the ManagedEntry
	/// dictionary needs checking, because every catalogued entry reaches it.
	/// </summary>
	public static bool IsIdInUse(int id)
	{
		if (id < 1)
		{
			return true; // anything less than 1 is kinda invalid/marked as free/whatever
		}
		if (ManagedEntriesDictionary.ContainsKey(typeof(ManagedEntry)) && ManagedEntriesDictionary[typeof(ManagedEntry)].ContainsKey(id))
		{
			return true;
		}
		return false;
	}
	
	public static int GetNewId()
	{
		// Random.Next returns 0 up to int.MaxValue minus 1, so only 0 fails IsValidId. The loop
		// repeats until it draws an id not yet catalogued.
		System.Random random = new System.Random();
		while (true)
		{
			int newId = random.Next();
			if (IsValidId(newId) && !IsIdInUse(newId))
			{
				return newId;
			}
		}		
	}
	
	private static void ReadJsonFile(string path)
	{
		// find the path starting "/resources/" which is the start of the path that either
		// Resources.Load or AssetBundle.LoadAssetAtPath
		string[] splitPath = path.Split(new string[] { "/resources/" }, System.StringSplitOptions.RemoveEmptyEntries);
		if (splitPath.Length != 2)
		{
			GeneratedPlugin.DebugLogError("improperly formatted path " + path);
			return;
		}

		UnityEngine.Object asset = Resources.Load(splitPath[1]);
		if (asset == null)
		{
			GeneratedPlugin.DebugLogError("unable to laod asset " + path + " with relative path " + splitPath[1]);
			return;
		}

		PutJsonAssetInDictionary(asset);
	}
	
	public static void EditorReadAllJsonFiles()
	{
		EditorReadAllJsonFiles(false);
	}
	
	public static void EditorReadAllJsonFiles(bool forceLoad)
	{
		// Runs only outside play mode. Both dictionaries are cleared first so stale entries and
		// ids do not block the reload.
		if (Application.isPlaying)
		{
			return;
		}
		
		if (!isLoaded || forceLoad)
		{
			isLoaded = true;
			
			JsonData.Clear();
			ManagedEntriesDictionary.Clear();

			// Non-synced files are read first, so a synced asset with the same path overwrites
			// their data. Entries read earlier keep their ids when a later one collides.
			foreach (string path in JsonAssetDictionary.NonSyncJsonDictionary.Keys)
			{
				ReadJsonFile(path);
			}

			foreach (string path in JsonAssetDictionary.SyncJsonDictionary.Keys)
			{
				ReadJsonFile(path);
			}
		}
	}
}
