using UnityEngine;

/// <summary>
/// Place this in the scene to spawn concretely referenced prefabs the main scene view isn't cluttered with objects that
/// may mistakenly be edited. Also the hierarchy isn't cluttered with huge trees nobody can navigate
/// 
/// an alternative to this would be to have all the prefabs in a seperate scene, but that puts more of the burden on the
/// end user
/// 
/// a third alternative is abstracting to an xml like format this requires maintaining a context object to store the class
/// so initializing all the objects, or performing the instantiation at read/write time, both of which are expensive & complicated
/// </summary>
public class PrefabSpawner : MonoBehaviour
{
	[RequireType(typeof(Transform))]
	public AssetManagerRef[] prefabs;
	
	internal static PrefabSpawner instance
	{
		get {return Singleton<PrefabSpawner>.instance;}
	}
	
	/// <summary>
	/// instantiate all the prefabs and set their parent to make things easier to navigate
	/// </summary>
	public void Spawn()
	{
		// Spawns in array order. An asset that fails to load is logged and skipped, and the rest
		// still spawn.
		foreach (AssetManagerRef prefabName in prefabs)
		{
			Transform asset = AssetManager.instance.GetAsset<Transform>((string)prefabName, false);
			if (asset == null)
			{
				GeneratedPlugin.DebugLogError("Unable to spawn " + (string)prefabName);
			}
			else
			{
				// Created at the world origin. Setting parent keeps world position, so spawned
				// objects stay at the origin wherever the spawner is.
				Transform spawned = (Transform)Instantiate(asset,Vector3.zero,Quaternion.identity);
				spawned.parent = transform;
			}
		}
	}
}
