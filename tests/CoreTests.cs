/*
 * Checks that a challenge score survives a restart and that logging an obstacle spawn updates the
 * tuning weights. Start fills JsonManager with analytics, equipment and challenge data, builds and
 * wakes a master object with the managers, then initializes the save from the given folder.
 * Calling Start twice on one folder stands for two launches, so what the second launch reads back
 * comes from that folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CoreTests
{
	const int ShipSlot = 2141440641, DecalSlot = 1016102491, DefaultShip = 1181537803, DefaultDecal = 1377573033;

	static string NewFolder()
	{
		// The path is only named here, under the temp folder, so each test keeps its saves apart
		// from the others.
		return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	}

	static EquippableSlot Slot(int id, int defaultItem)
	{
		EquippableSlot slot = new EquippableSlot();
		slot.id = id;
		slot.defaultItem = defaultItem;
		return slot;
	}

	// One start of the game as far as saving goes: the data it needs, the save-keeping components
	// on the master object, and the save read from the folder.
	static GameObject Start(string folder)
	{
		SceneBuilder.Prepare(folder);
		AnalyticsSettingsData analytics = new AnalyticsSettingsData();
		analytics.categoryBuckets = new CategoryBucketData[0];
		analytics.buckets = new BucketData[0];
		JsonManager.JsonData[JsonAssetDictionary.ANALYTICS_SETTINGS] = analytics;
		EquipmentData equipment = new EquipmentData();
		equipment.entries = new[] { Slot(ShipSlot, DefaultShip), Slot(DecalSlot, DefaultDecal) };
		JsonManager.JsonData[JsonAssetDictionary.EQUIPMENT_SLOTS] = equipment;
		ChallengeEntry challenge = new ChallengeEntry();
		challenge.id = 123456789;
		challenge.displayName = "0022_50coins";
		challenge.requiredScore = 50;
		JsonManager.CatalogEntry(typeof(ChallengeEntry), challenge);
		ChallengeData challenges = new ChallengeData();
		challenges.entries = new[] { challenge };
		JsonManager.JsonData[JsonAssetDictionary.CHALLENGE_DATA] = challenges;
		ChallengesListData list = new ChallengesListData();
		list.entries = new[] { new ManagedEntryRef(challenge.id) };
		JsonManager.JsonData[JsonAssetDictionary.CHALLENGE_LIST] = list;

		// The data goes in first, because EndScene is where the master object's behaviours get
		// Awake and OnEnable.
		Runtime.BeginScene();
		GameObject master = SceneBuilder.Obj("MasterObject", null, typeof(AnalyticsManager), typeof(SimpleInventoryManager),
			typeof(EquipmentManager), typeof(ChallengeManager));
		Runtime.EndScene();
		SaveDataInterface.Initialize(master, false);
		return master;
	}

	[Fact]
	public void ChallengeScoreByNameIsClampedAndKept()
	{
		string folder = NewFolder();
		Start(folder);
		// Two adds of 30 make 60, yet the check after the restart expects the required 50.
		ChallengeManager.instance.AddScore(Entry.Ref("0022_50coins"), 30);
		ChallengeManager.instance.AddScore(Entry.Ref("0022_50coins"), 30);

		Start(folder);
		Assert.Equal(50, ChallengeManager.instance.GetScore(123456789));
		Assert.True(ChallengeManager.instance.IsComplete(123456789));
	}

	[Fact]
	public void TuningWeightsResetOnceEveryCapOfAGroupIsReached()
	{
		Runtime.BeginScene();
		LegoObstacle coin = new GameObject("coin").AddComponent<LegoObstacle>();
		coin.category = ObstacleCategory.Coins;
		coin.difficulty = ObstacleDifficulty.Easy;
		Runtime.EndScene();
		GameManager.curTuningData = new TuningDataEntry();
		// These counters are static and outlive a test, so they are cleared before the single
		// spawn is logged.
		TuningDataEntry.ClearSpawnCounts();
		TuningDataEntry.ClearTotalSpawnCounts();

		TuningDataEntry.LogSpawnOfObstacle(coin);
		// After one easy coin spawn, the running easy weight for coins reads 0, while its total
		// and the coins category weight read 1.
		Assert.Equal(0, TuningDataEntry.difficultyWeights_Coins[(int)ObstacleDifficulty.Easy]);
		Assert.Equal(1, TuningDataEntry.total_difficultyWeights_Coins[(int)ObstacleDifficulty.Easy]);
		Assert.Equal(1, TuningDataEntry.categoryWeights[(int)ObstacleCategory.Coins]);
	}
}
