using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the pickup of a random powerup the player has upgraded, or nothing while powerups may
/// not spawn.
/// </summary>
public class PowerupSpawner : SpawnerBase
{
	/// <summary>
	/// The pickup prefab of each powerup, indexed by PowerupTypes.
	/// </summary>
	public Transform[] prefabs;

	public override Transform GetPrefab()
	{
		if (!GameManager.instance.canSpawnPowerups)
		{
			return null;
		}
		List<PowerupTypes> valid = GameManager.instance.validPowerups;
		return prefabs[(int)valid[Random.Range(0, valid.Count)]];
	}
}
