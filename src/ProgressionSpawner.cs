using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the pool at start-up, one prefab a frame: each prefab is spawned count times and handed
/// back, so play later reuses the copies instead of making them.
/// </summary>
public class ProgressionSpawner : MonoBehaviour
{
	public Transform[] prefabs;
	public int count = 1;

	internal bool finishedSpawning = false;

	public static ProgressionSpawner instance
	{
		get { return Singleton<ProgressionSpawner>.instance; }
	}

	IEnumerator Start()
	{
		PreseedManager.isPreseeding = true;
		List<Transform> spawned = new List<Transform>();
		foreach (Transform prefab in prefabs)
		{
			for (int i = 0; i < count; i++)
			{
				spawned.Add(Pool.Instantiate(prefab, transform.position, transform.rotation));
			}
			yield return 0;
			foreach (Transform t in spawned)
			{
				Pool.Destroy(t.gameObject, prefab);
			}
			spawned.Clear();
		}
		PreseedManager.isPreseeding = false;
		finishedSpawning = true;
	}
}
