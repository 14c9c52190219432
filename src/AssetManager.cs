using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Assets by name: the prefabs and other assets that the host and Util.GetNameAndPutInAssetManager
/// register.
/// </summary>
public class AssetManager
{
	public static AssetManager instance = new AssetManager();

	Dictionary<string, Object> assets = new Dictionary<string, Object>();

	/// <summary>
	/// Registers the asset under its name; a later asset of the same name replaces it.
	/// </summary>
	public void AddAsset(Object asset)
	{
		assets[asset.name] = asset;
	}

	public T GetAsset<T>(string name) where T : Object
	{
		return GetAsset<T>(name, true);
	}

	/// <summary>
	/// The asset of that name as a T; a prefab registered as a GameObject or as one of its
	/// components is given as its component T. Null when unknown.
	/// </summary>
	public T GetAsset<T>(string name, bool logIfMissing) where T : Object
	{
		Object asset;
		if (name != null && assets.TryGetValue(name, out asset) && asset != null)
		{
			if (asset is T)
			{
				return (T)asset;
			}
			GameObject go = asset is Component ? ((Component)asset).gameObject : asset as GameObject;
			if (go != null)
			{
				return typeof(T) == typeof(GameObject) ? go as T : go.GetComponent(typeof(T)) as T;
			}
		}
		if (logIfMissing && !string.IsNullOrEmpty(name))
		{
			GeneratedPlugin.DebugLogError("no asset named " + name);
		}
		return null;
	}
}
