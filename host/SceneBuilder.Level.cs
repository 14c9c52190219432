// What a run needs beyond the base scene: the level style's pieces, obstacles, coin and powerup pickups and the
// tutorial hallway. Pieces run along +z from their entry point; the tube is 12 units wide; the ship flies on its
// centre line, so only the junction's end wall and the obstacles' blocks lie across it.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	static void BuildLevel()
	{
		GameManager game = GameManager.instance;
		// Fixing the seed makes UnityEngine.Random give the same sequence of draws on every run,
		// so any random choice made through it repeats from run to run.
		UnityEngine.Random.seed = 7;
		PlayerController player = game.playerPrefab.GetComponent<PlayerController>();
		// The ship's box is 5 wide, 0.5 high and 2 deep. The slot's gap runs from y -1 to 1, so
		// the 0.5-high box (y -0.25 to 0.25) passes it on the centre line when its width lies
		// along the gap.
		player.GetComponent<BoxCollider>().size = new Vector3(5f, 0.5f, 2f);
		player.enterJunctionTime = 1f;
		// A trigger collider reports overlaps to scripts instead of stopping the bodies it
		// touches.
		AssetManager.instance.GetAsset<Transform>("Missile").collider.isTrigger = true;
		Asset(Obj("Explosion_menuLoop", null));
		// The death explosion; an auto repair revives the ship as it ends.
		GameObject explosion = AssetManager.instance.GetAsset<Transform>("Explosion_Core").gameObject;
		// Unity sends an animation event to the scripts on the animated object, so this component
		// has to be there for RevivePlayer to reach anything.
		explosion.AddComponent<AnimationEvents>();
		// The event time equals the clip length (1.5 seconds), so the revive fires on the clip's
		// last frame.
		Animation animation = Anim(explosion, Clip("Explosion", 1.5f, WrapMode.Once, Event("RevivePlayer", 1.5f)));
		// The clip set here is the one the Animation plays when it is started without a clip name.
		animation.clip = animation.clips[0];
		// Coin values of 1, 2 and 5 go to the small, medium and large coins.
		game.smallCoinPrefab = Coin("Coin", 1);
		game.mediumCoinPrefab = Coin("CoinMedium", 2);
		game.largeCoinPrefab = Coin("CoinLarge", 5);
		LevelGenerator level = LevelGenerator.instance;
		level.coinGenerationEnabled = true;
		// Spawner returns the CoinSpawner's own transform, a child at z 0; its parent is the
		// CoinTrail object, which is what becomes the prefab.
		level.coinPrefabs.Add(Prefab(Spawner<CoinSpawner>(Obj("CoinTrail", null).transform, 0f).parent.gameObject));
		// One junction prefab is shared by the Lego style and the tutorial.
		Transform junction = Junction();
		Transform slot = Obstacle("Slot", ObstacleCategory.Obstacles, ObstacleType.SimpleObstacle, ObstacleDifficulty.Easy, 4f, 0f, 90f);
		// Each block is 12 by 5 and sits 3.5 above or below the centre line. The two blocks cover
		// y 1 to 6 and -6 to -1, which leaves a gap 2 units high in the middle of the 12-unit
		// tube.
		Block(slot, 0f, 3.5f, 2f, 12f, 5f, 2f);
		Block(slot, 0f, -3.5f, 2f, 12f, 5f, 2f);
		Transform half = Obstacle("HalfWall", ObstacleCategory.Obstacles, ObstacleType.SimpleObstacle, ObstacleDifficulty.Hard, 4f, 0f, 90f);
		// The single block spans y 0.5 to 6, covering the upper half of the tube.
		Block(half, 0f, 3.25f, 2f, 12f, 5.5f, 2f);
		LegoMultiObstacle twice = Obj("DoubleSlot", null, typeof(LegoMultiObstacle)).GetComponent<LegoMultiObstacle>();
		Setup(twice, ObstacleCategory.Obstacles, ObstacleType.MultiObstacle, ObstacleDifficulty.Hard, 0f, 90f);
		// DoubleSlot is two slots. The second one comes 20 units after the first and is turned 90
		// degrees.
		twice.multiObstacleData.Add(new LegoMultiObstacleData { prefab = Prefab(slot.gameObject) });
		twice.multiObstacleData.Add(new LegoMultiObstacleData { prefab = slot, distance = 20f, angle = 90f });
		LegoStyleInfo style = new LegoStyleInfo { name = "Lego" };
		// The hallway pieces are 20, 100 and 30 units long, each measured from its entry point to
		// its exit point along z.
		style.hallwayStartBufferPrefabs.Add(Hallway("HallwayStartBuffer", 20f));
		style.hallwayPrefabs.Add(Hallway("Hallway", 100f));
		style.hallwayEndBufferPrefabs.Add(Hallway("HallwayEndBuffer", 30f));
		style.junctionPrefabs.Add(junction);
		style.obstaclePrefabs.AddRange(new[] { slot, Prefab(half.gameObject), Prefab(twice.gameObject), Door(), Coins("CoinRow", ObstacleDifficulty.Easy),
			Coins("CoinArc", ObstacleDifficulty.Hard), Pod() });
		level.LegoStyles.Add(style);
		// The tutorial uses 2 hallways and places one slot 120 units in.
		level.tutorialInfo.Add(new TutorialInfo { name = "Tutorial", tutorialHallwayLength = 2, junctionPrefabs = new List<Transform> { junction },
			tutorialObjects = new List<TutorialObjectInfo> { new TutorialObjectInfo { prefab = slot, position = 120f } } });
	}

	static Transform Prefab(GameObject go)
	{
		return Runtime.MakePrefab(go).transform;
	}

	static Transform Point(string name, Transform parent, float x, float y, float z, Quaternion rotation)
	{
		// Position and rotation are local, relative to the parent the point belongs to.
		Transform point = Obj(name, parent).transform;
		point.localPosition = new Vector3(x, y, z);
		point.localRotation = rotation;
		return point;
	}

	static Transform Hallway(string name, float length)
	{
		LegoHallway hallway = Obj(name, null, typeof(LegoHallway)).GetComponent<LegoHallway>();
		hallway.entryPoint = Point("entryPoint", hallway.transform, 0f, 0f, 0f, Quaternion.identity);
		// The exit sits length units along +z, so the next piece begins where this one ends.
		hallway.exitPoint = Point("exitPoint", hallway.transform, 0f, 0f, length, Quaternion.identity);
		return Prefab(hallway.gameObject);
	}

	// The turn point halfway in, an exit on each side and the end wall a ship that does not turn flies into.
	static Transform Junction()
	{
		// The junction is a 12-unit square centred on its turn point.
		LegoJunction junction = Obj("Junction", null, typeof(LegoJunction)).GetComponent<LegoJunction>();
		Transform t = junction.transform;
		junction.entryPoint = Point("entryPoint", t, 0f, 0f, 0f, Quaternion.identity);
		junction.turnPoint = Point("turnPoint", t, 0f, 0f, 6f, Quaternion.identity);
		// Euler(0, -90, 0) turns +z to -x, so the left exit faces out of the left wall. The other
		// exits turn +z to +x, +y and -y in the same way.
		junction.exitPointLeft = Point("exitPointLeft", t, -6f, 0f, 6f, Quaternion.Euler(0f, -90f, 0f));
		junction.exitPointRight = Point("exitPointRight", t, 6f, 0f, 6f, Quaternion.Euler(0f, 90f, 0f));
		junction.exitPointUp = Point("exitPointUp", t, 0f, 6f, 6f, Quaternion.Euler(-90f, 0f, 0f));
		junction.exitPointDown = Point("exitPointDown", t, 0f, -6f, 6f, Quaternion.Euler(90f, 0f, 0f));
		// The end wall is 2 deep at z 13, so it fills z 12 to 14, just past the junction's 12-unit
		// length.
		Block(t, 0f, 0f, 13f, 12f, 12f, 2f);
		return Prefab(junction.gameObject);
	}

	static Transform Obstacle(string name, ObstacleCategory category, ObstacleType type, ObstacleDifficulty difficulty, float length, params float[] angles)
	{
		// The object is returned unprefabbed so callers can add blocks and points first. Each
		// caller wraps the finished object in Prefab itself where it needs to.
		LegoObstacle obstacle = Obj(name, null, typeof(LegoObstacle)).GetComponent<LegoObstacle>();
		Setup(obstacle, category, type, difficulty, angles);
		obstacle.entryPoint = Point("entryPoint", obstacle.transform, 0f, 0f, 0f, Quaternion.identity);
		obstacle.exitPoint = Point("exitPoint", obstacle.transform, 0f, 0f, length, Quaternion.identity);
		// Each of the three flags is set only for its matching category. Coin rows and pods are
		// therefore neither collidable nor each other's kind.
		obstacle.isCollidable = category == ObstacleCategory.Obstacles;
		obstacle.isCollectible = category == ObstacleCategory.Coins;
		obstacle.isPowerup = category == ObstacleCategory.Powerups;
		return obstacle.transform;
	}

	static void Setup(LegoObstacle obstacle, ObstacleCategory category, ObstacleType type, ObstacleDifficulty difficulty, params float[] angles)
	{
		obstacle.category = category;
		obstacle.type = type;
		obstacle.difficulty = difficulty;
		obstacle.maxNonFatalCollisionDeltaAngle = 20f;
		// Clearing the list first leaves exactly the given angles, whatever the component held
		// before.
		obstacle.validAngles.Clear();
		obstacle.validAngles.AddRange(angles);
	}

	static GameObject Block(Transform parent, float x, float y, float z, float width, float height, float depth)
	{
		// The block is a child with a box collider of the given full size, centred on its local
		// position.
		GameObject block = Obj("block", parent, typeof(BoxCollider));
		block.transform.localPosition = new Vector3(x, y, z);
		block.GetComponent<BoxCollider>().size = new Vector3(width, height, depth);
		return block;
	}

	// A wall across the whole tube that only a missile on its target, off the ship's line, takes down; the target is
	// spawned with the door, so the pool gives each door a target of its own.
	static Transform Door()
	{
		Transform door = Obstacle("Door", ObstacleCategory.Obstacles, ObstacleType.Destructable, ObstacleDifficulty.Easy, 4f, 0f);
		LegoObstacle obstacle = door.GetComponent<LegoObstacle>();
		obstacle.canBeAvoided = false;
		obstacle.numberOfHits = 1;
		// The standing wall is a 12 by 12 block 1 unit deep at z 2.5, so it spans z 2 to 3 across
		// the whole tube.
		obstacle.defaultState = Block(door, 0f, 0f, 2.5f, 12f, 12f, 1f);
		obstacle.destroyedState = Obj("destroyed", door);
		// The target's spawn point is 4.5 up and 1 unit in, in front of the wall.
		Point("TargetSpawner", door, 0f, 4.5f, 1f, Quaternion.identity).gameObject.AddComponent<ObjectSpawner>().prefabToSpawn =
			Prefab(Pickup("target", PowerupTypes.DestroyObstacle, 1f).gameObject);
		return Prefab(door.gameObject);
	}

	static Transform Coins(string name, ObstacleDifficulty difficulty)
	{
		// The row is 20 units long and valid at four quarter turns. Its five spawners sit at z 0,
		// 5, 10, 15 and 20, so the last one lies on the exit point.
		Transform row = Obstacle(name, ObstacleCategory.Coins, ObstacleType.NonObstacle, difficulty, 20f, 0f, 90f, 180f, 270f);
		for (int i = 0; i < 5; i++)
			Spawner<CoinSpawner>(row, i * 5f);
		return Prefab(row.gameObject);
	}

	// A pickup of a random powerup whose upgrade the player owns.
	static Transform Pod()
	{
		Transform pod = Obstacle("PowerupPod", ObstacleCategory.Powerups, ObstacleType.NonObstacle, ObstacleDifficulty.None, 4f, 0f);
		PowerupSpawner spawner = Spawner<PowerupSpawner>(pod, 2f).GetComponent<PowerupSpawner>();
		// The array is indexed by PowerupTypes value. Only the five types listed below get a
		// prefab; the other slots stay null.
		spawner.prefabs = new Transform[(int)PowerupTypes.NUM_SPAWNABLE_POWERUPS];
		foreach (PowerupTypes type in new[] { PowerupTypes.AutoPilot, PowerupTypes.SuperCoin, PowerupTypes.Multiplier, PowerupTypes.CloakingDevice, PowerupTypes.CoinCollector })
			spawner.prefabs[(int)type] = Prefab(Pickup("Powerup" + type, type, 0.5f).gameObject);
		return Prefab(pod.gameObject);
	}

	// A spawn point 2 units off the centre line, within reach of the ship's collector.
	static Transform Spawner<T>(Transform parent, float z) where T : SpawnerBase
	{
		// The point is named after the spawner type, and the transform returned is that point's.
		return Point(typeof(T).Name, parent, 0f, 2f, z, Quaternion.identity).gameObject.AddComponent<T>().transform;
	}

	static Transform Pickup(string name, PowerupTypes type, float radius)
	{
		// Pickup returns the object before it is made a prefab. Door and Pod wrap it in Prefab at
		// their call sites.
		GameObject pickup = Obj(name, null, typeof(CollectiblePowerup), typeof(SphereCollider));
		pickup.GetComponent<CollectiblePowerup>().powerup = type;
		Trigger(pickup, radius);
		return pickup.transform;
	}

	static Transform Coin(string name, int value)
	{
		GameObject coin = Obj(name, null, typeof(CollectibleCoin), typeof(SphereCollider));
		coin.GetComponent<CollectibleCoin>().coinValue = value;
		Trigger(coin, 0.5f);
		return Prefab(coin);
	}

	static void Trigger(GameObject go, float radius)
	{
		// A trigger sphere lets the pickup be collected by overlap without blocking the ship.
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = radius;
	}
}
