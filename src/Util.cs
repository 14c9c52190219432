using System.Collections.Generic;
using UnityEngine;

public class Util
{
	/// <summary>
	/// The text of the LocalizedStringEntry with that id in the current language; empty, with an
	/// error logged, when there is no such entry.
	/// </summary>
	public static string GetLocalizedString(ManagedEntryRef entryRef)
	{
		Dictionary<int, ManagedEntry> strings;
		ManagedEntry entry;
		if (JsonManager.ManagedEntriesDictionary.TryGetValue(typeof(LocalizedStringEntry), out strings) && strings.TryGetValue(entryRef.id, out entry))
		{
			return ((LocalizedStringEntry)entry).GetLocalizedString();
		}
		GeneratedPlugin.DebugLogError("no localized string with id " + entryRef.id);
		return string.Empty;
	}

	public static void DoReplacements(Transform root, string key, object value)
	{
		Dictionary<string, object> replacements = new Dictionary<string, object>();
		replacements[key] = value;
		DoReplacements(root, replacements);
	}

	/// <summary>
	/// Hands each value to every Replaceable under root (root and inactive objects included) whose
	/// replacementKey is its key.
	/// </summary>
	public static void DoReplacements(Transform root, Dictionary<string, object> replacements)
	{
		foreach (Replaceable replaceable in root.GetComponentsInChildren<Replaceable>(true))
		{
			object value;
			if (replacements.TryGetValue(replaceable.replacementKey, out value))
			{
				replaceable.Replace(replaceable.replacementKey, value);
			}
		}
	}

	/// <summary>
	/// A URL that WWW loads the StreamingAssets file from (on Android the path is already a
	/// jar:file:// URL).
	/// </summary>
	public static string GetStreamingAssetsName(string file)
	{
		string path = Application.streamingAssetsPath + "/" + file;
		return path.Contains("://") ? path : "file://" + path;
	}

	/// <summary>
	/// Registers the prefab with AssetManager and gives the name to ask it for.
	/// </summary>
	public static string GetNameAndPutInAssetManager(Transform prefab)
	{
		AssetManager.instance.AddAsset(prefab);
		return prefab.name;
	}

	/// <summary>
	/// Sets active on the object and each descendant in turn, without SetActiveRecursively.
	/// </summary>
	public static void SetActiveRecursivelyWithoutLeakingMemory(GameObject go, bool active)
	{
		go.active = active;
		foreach (Transform child in go.transform)
		{
			SetActiveRecursivelyWithoutLeakingMemory(child.gameObject, active);
		}
	}

	/// <summary>
	/// Every T on root and its descendants, inactive ones included.
	/// </summary>
	public static T[] GetAllComponents<T>(Transform root) where T : Component
	{
		return root.GetComponentsInChildren<T>(true);
	}
}
