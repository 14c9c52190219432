/*
 * Once collected, the coin flies toward the player ship over COLLECT_TIME, shrinking as it nears.
 * It then adds score and coins, drops out of the level generator's spawned list and goes back to
 * the pool. isBeingCollected blocks a second collection, and OnDisable resets the state for pooled
 * reuse.
 */
using UnityEngine;

public class CollectibleCoin : CollectibleBase
{
	public int points = 100;
	public int coinValue = 1; // keep this at 1 unless we want a super coin

	Vector3 startPos = Vector3.zero;
	Transform collector = null;

	const float COLLECT_TIME = 0.25f;
	float timer = 0;
	bool isBeingCollected = false;

	Vector3 originalScale = Vector3.one;

	void Start()
	{
		originalScale = transform.localScale;
	}

	/// <summary>
	/// Static and flipped on every collection, so only every other coin across all coins plays the
	/// sound and calls CollectedCoin.
	/// </summary>
	static bool playNextSound = true;

	public override void Collect()
	{
		if (isBeingCollected || GameManager.playerController == null) return;

		if (playNextSound)
		{
			// Pitch is 0.8 plus value × 0.03 clamped to 0..1, e.g. 10 gives 1.1; the highest is
			// 1.8.
			float p = 0.8f + Mathf.Clamp(GameManager.instance.GetCollectingCoinPitch() * 0.03f, 0, 1);
			GameManager.instance.CollectedCoin();
			if (MUISounds.instance != null && GlobalSounds.instance != null && GlobalSounds.instance.pickupCoin != null)
			{
				MUISounds.instance.PlayUISound(GlobalSounds.instance.pickupCoin, 0.5f, p);
			}
		}
		playNextSound = !playNextSound;

		startPos = transform.position;
		// The target transform is kept rather than its position, so the coin follows the ship as
		// it moves.
		collector = GameManager.playerController.shipDriftParent;
		timer = 0;
		isBeingCollected = true;
	}

	void OnDisable()
	{
		isBeingCollected = false;
		transform.localScale = originalScale;
		timer = 0;
	}

	void Update()
	{
		// Collection does not progress while preseeding.
		if (isBeingCollected && !PreseedManager.isPreseeding)
		{
			timer += GameManager.scaledDeltaTime;

			float pct = timer / COLLECT_TIME;
			// The target is recomputed each frame, 1.5 units ahead of the collector.
			transform.position = Vector3.Slerp(startPos, collector.position + collector.forward * 1.5f, pct);
			float d = (collector.position - transform.position).magnitude;
			float s = 1;
			// Within 10 units the scale shrinks linearly, e.g. at 4 units it is 0.4 of the
			// original.
			if (d < 10)
			{
				s = d / 10.0f;
			}
			transform.localScale = originalScale * s;

			if (pct >= 1)
			{
				GameManager.instance.AddScore(points);
				GameManager.instance.AddCoin(coinValue);

				LevelGenerator.instance.RemoveSpawnedObject(transform);
				Pool.Destroy(this.gameObject);
			}
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * 5);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + transform.right * 5);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + transform.up * 2.5f);
		Gizmos.DrawIcon(transform.position, "spawnpoint.png");
	}
}
