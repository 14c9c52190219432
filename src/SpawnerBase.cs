using UnityEngine;

/// <summary>
/// A spawn point on a level piece: the level generator places the prefab it returns at its pose.
/// Null spawns nothing.
/// </summary>
public abstract class SpawnerBase : MonoBehaviour
{
	public abstract Transform GetPrefab();
}
