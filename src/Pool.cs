using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instances are pooled per prefab: Destroy deactivates an instance and detaches it, and the next
/// Instantiate of that prefab reuses it. Objects the pool did not make are destroyed outright.
/// </summary>
public class Pool
{
	static Dictionary<Transform, List<Transform>> inactive = new Dictionary<Transform, List<Transform>>();
	static Dictionary<GameObject, Transform> prefabOf = new Dictionary<GameObject, Transform>();

	public static Transform Instantiate(Transform prefab)
	{
		return Instantiate(prefab, prefab.position, prefab.rotation);
	}

	public static Transform Instantiate(Transform prefab, Vector3 position, Quaternion rotation)
	{
		List<Transform> list;
		if (inactive.TryGetValue(prefab, out list))
		{
			while (list.Count > 0)
			{
				Transform t = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				// Instances destroyed with their scene are skipped.
				if (t != null)
				{
					t.position = position;
					t.rotation = rotation;
					t.localScale = prefab.localScale;
					t.gameObject.SetActiveRecursively(true);
					return t;
				}
			}
		}
		Transform clone = (Transform)Object.Instantiate(prefab, position, rotation);
		prefabOf[clone.gameObject] = prefab;
		return clone;
	}

	public static void Destroy(GameObject go)
	{
		Transform prefab;
		if (go != null && prefabOf.TryGetValue(go, out prefab))
		{
			Destroy(go, prefab);
		}
		else
		{
			Object.Destroy(go);
		}
	}

	public static void Destroy(GameObject go, Transform prefab)
	{
		List<Transform> list;
		if (!inactive.TryGetValue(prefab, out list))
		{
			list = new List<Transform>();
			inactive[prefab] = list;
		}
		// An instance already in the pool is not added twice.
		go.transform.parent = null;
		if (!list.Contains(go.transform))
		{
			go.SetActiveRecursively(false);
			list.Add(go.transform);
		}
	}
}
