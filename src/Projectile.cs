using UnityEngine;

/// <summary>
/// A missile. It flies ahead and homes on the nearest target of a destructible obstacle ahead
/// that no other missile is after. Pickups it passes are collected; it ends on a target (a hit), on
/// a wall or after lifeTime, and hands itself back to the player.
/// </summary>
public class Projectile : MonoBehaviour
{
	public float speed = 60f;
	public float lifeTime = 2f;

	Vector3 velocity;
	Vector3 up;
	float timer;
	CollectiblePowerup target;

	public void Fire(Vector3 forward, Vector3 up, float speedMultiplier)
	{
		velocity = forward * speed * speedMultiplier;
		this.up = up;
		timer = 0;
		float nearest = float.MaxValue;
		foreach (CollectiblePowerup cp in FindObjectsOfType(typeof(CollectiblePowerup)))
		{
			Vector3 d = cp.transform.position - transform.position;
			if (cp.powerup == PowerupTypes.DestroyObstacle && !cp.IsTargeted() && Vector3.Dot(d, forward) > 0 && d.magnitude < nearest)
			{
				nearest = d.magnitude;
				target = cp;
			}
		}
		if (target != null)
		{
			target.ToggleTargeted(true);
		}
	}

	void Update()
	{
		float dt = GameManager.scaledDeltaTime;
		if (target != null && target.gameObject.active)
		{
			velocity = (target.transform.position - transform.position).normalized * velocity.magnitude;
			transform.rotation = Quaternion.LookRotation(velocity, up);
		}
		transform.position += velocity * dt;
		timer += dt;
		if (timer >= lifeTime)
		{
			Deactivate();
		}
	}

	void OnTriggerEnter(Collider c)
	{
		CollectiblePowerup cp = c.GetComponent<CollectiblePowerup>();
		if (cp != null && cp.powerup == PowerupTypes.DestroyObstacle)
		{
			GameManager.instance.shotHits++;
			Deactivate();
		}
		else if (!c.isTrigger && TagComponent.IsUntagged(c.gameObject))
		{
			Deactivate();
		}
	}

	void Deactivate()
	{
		if (target != null)
		{
			target.ToggleTargeted(false);
			target = null;
		}
		GameManager.playerController.DeactivateMissile(this);
		Pool.Destroy(gameObject);
	}
}
