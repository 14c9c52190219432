/*
 * Picks a small, medium or large coin prefab by rolling 1–100 against cumulative weights from
 * GameManager.
 */
using UnityEngine;

public class CoinSpawner : SpawnerBase
{
	public override Transform GetPrefab()
	{
		// The integer Random.Range excludes its upper bound, so the roll is 1 to 100.
		int i = Random.Range(1, 100 + 1);

		Transform t = null;

		float sWeight = 1; // default number here can never be used
		float mWeight = 0;
		GameManager.instance.GetCoinValues(out sWeight, out mWeight);

		// With weights 60 and 30, rolls 1–60 give small, 61–90 medium and 91–100 large; weights
		// summing to 100 or more leave no large coins.
		if (i <= sWeight)
		{
			t = GameManager.instance.smallCoinPrefab;
		}
		else if (i <= sWeight + mWeight)
		{
			t = GameManager.instance.mediumCoinPrefab;
		}
		else
		{
			t = GameManager.instance.largeCoinPrefab;
		}

		return t;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "spawnpoint.png");
	}
}
