using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The save: SaveGameDefaults.dictionary, kept as JSON in a file under persistentDataPath. Each
/// value read back has the type of its default, so callers can unbox it directly.
/// </summary>
public class SaveDataInterface
{
	static Saveable[] saveables;

	static string savePath
	{
		get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); }
	}

	/// <summary>
	/// Starts from the defaults and those of the Saveables under root, then loads the stored save.
	/// With deleteExisting the stored save is skipped and the defaults are saved over it.
	/// </summary>
	public static void Initialize(GameObject root, bool deleteExisting)
	{
		SaveGameDefaults.dictionary = new Dictionary<string, object>(SaveGameDefaults.defaultDictionary);
		saveables = root.GetComponentsInChildren<Saveable>(true);
		foreach (Saveable saveable in saveables)
		{
			saveable.Init();
		}
		foreach (Saveable saveable in saveables)
		{
			saveable.AddDefaults();
		}
		if (!deleteExisting)
		{
			Load();
			return;
		}
		LoadSaveables();
		Save();
		if (GameManager.instance != null)
		{
			GameManager.instance.SaveDataDeleted();
		}
		StatManager.SaveDataDeleted();
	}

	public static object Get(string key)
	{
		return SaveGameDefaults.dictionary[key];
	}

	public static void Set(string key, object value)
	{
		SaveGameDefaults.dictionary[key] = value;
	}

	public static void Add(string key, object defaultValue)
	{
		SaveGameDefaults.Add(key, defaultValue);
	}

	/// <summary>
	/// Lets every Saveable store its state, writes the save and sends it to the network save.
	/// </summary>
	public static void Save()
	{
		foreach (Saveable saveable in saveables)
		{
			saveable.Save();
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(savePath, JsonConvert.SerializeObject(SaveGameDefaults.dictionary));
		if (LoginParseSaveDataInterface.instance != null)
		{
			LoginParseSaveDataInterface.instance.SaveToParse();
		}
	}

	/// <summary>
	/// Reads the stored save, or the network one when that is newer, and hands it to every Saveable.
	/// </summary>
	public static void Load()
	{
		if (File.Exists(savePath))
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.DateParseHandling = DateParseHandling.None;
			Merge(JsonConvert.DeserializeObject<Hashtable>(File.ReadAllText(savePath), settings));
		}
		SaveDataInterfaceParse network = SaveDataInterfaceParse.instance;
		if (network != null && network.loadedData != null && network.parsedNetworkTimestamp && network.loadtimeTime > File.GetLastWriteTime(savePath))
		{
			Merge(network.loadedData);
		}
		LoadSaveables();
	}

	static void LoadSaveables()
	{
		foreach (Saveable saveable in saveables)
		{
			saveable.Load();
		}
	}

	/// <summary>
	/// Takes each stored value that has a default, converted to the default's type; other keys are
	/// dropped.
	/// </summary>
	static void Merge(IDictionary stored)
	{
		foreach (string key in new List<string>(SaveGameDefaults.dictionary.Keys))
		{
			if (stored.Contains(key))
			{
				SaveGameDefaults.dictionary[key] = JToken.FromObject(stored[key]).ToObject(SaveGameDefaults.dictionary[key].GetType());
			}
		}
	}

	public static Hashtable DictionaryToHashtable(Dictionary<string, object> dictionary)
	{
		return new Hashtable(dictionary);
	}
}
