/*
 * A trigger touched by a collector or a projectile calls the virtual Collect through Triggered,
 * which subclasses override; other code can also call Triggered directly.
 */
using UnityEngine;

public class CollectibleBase : MonoBehaviour
{
	void OnTriggerEnter(Collider c)
	{
		if (TagComponent.IsCollector(c.gameObject) || TagComponent.IsProjectile(c.gameObject))
		{
			Triggered();
		}
	}

	public void Triggered()
	{
		Collect();
	}

	public virtual void Collect()
	{
	}
}
