using UnityEngine;

/// <summary>
/// Supplies SpawnerBase with an editor-assigned prefab; returns null if none is assigned.
/// </summary>
public class ObjectSpawner : SpawnerBase
{
    // --- Public Variables ---
    // Assign this prefab for regular object spawning
    public Transform prefabToSpawn;

    // --- Public Methods ---
    public override Transform GetPrefab()
    {
        // Returns the object prefab
        return prefabToSpawn;
    }
}
