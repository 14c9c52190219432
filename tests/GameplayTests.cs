/*
 * Exercises gameplay components in the headless runtime. Each test builds its objects between a
 * scene start and Runtime.EndScene, then either steps frames of 1/30 s or calls the component
 * under test directly, and asserts on the resulting state. BeginRun sets up the shared run frame
 * but leaves EndScene to the caller, so a test can add its own objects first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	// An empty scene, with the game's static fields as a new process has them.
	static void BeginScene()
	{
		SceneBuilder.Prepare(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		Runtime.BeginScene();
	}

	static GameObject Body(Vector3 position, TagComponent.Tag tag)
	{
		GameObject go = SceneBuilder.Obj("body", null, typeof(BoxCollider));
		go.transform.position = position;
		if (tag != TagComponent.Tag.Untagged)
			go.AddComponent<TagComponent>().type = tag;
		return go;
	}

	[Fact]
	public void OnlyUntaggedCollidersKnockShipPartsOff()
	{
		BeginScene();
		GameObject hitByWall = SceneBuilder.Obj("part", null, typeof(Rigidbody), typeof(BoxCollider), typeof(DamageableComponent));
		GameObject hitByMissile = SceneBuilder.Obj("part", null, typeof(Rigidbody), typeof(BoxCollider), typeof(DamageableComponent));
		// Each part shares its position with one body: the untagged one at the origin, and the
		// projectile-tagged one at x = 10.
		hitByMissile.transform.position = new Vector3(10f, 0f, 0f);
		Body(Vector3.zero, TagComponent.Tag.Untagged);
		Body(hitByMissile.transform.position, TagComponent.Tag.Projectile);
		Runtime.EndScene();
		// With the fixed step at 0.02 s, one frame of 1/30 s (about 0.033 s) gives one FixedUpdate
		// and one physics step, leaving about 0.013 s over.
		Runtime.Step(1f / 30f);
		Assert.False(hitByWall.active);
		Assert.True(hitByMissile.active);
	}

	[Fact]
	public void WhooshPlaysOnceAfterPreseedingForTheLengthOfItsClip()
	{
		BeginScene();
		SceneBuilder.Obj("sound", null, typeof(SoundManager));
		AudioClip whoosh = new AudioClip { name = "whoosh", length = 0.5f };
		SceneBuilder.Obj("sounds", null, typeof(GlobalSounds)).GetComponent<GlobalSounds>().shipWhooshBy = new[] { whoosh };
		GameObject trigger = SceneBuilder.Obj("trigger", null, typeof(LegoSoundTrigger));
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		SceneBuilder.Obj("ship", null, typeof(Rigidbody), typeof(BoxCollider));
		Runtime.EndScene();
		// Two frames under preseeding must leave no AudioSource behind; once preseeding is off,
		// five frames must bring exactly one, playing the whoosh clip.
		PreseedManager.isPreseeding = true;
		Runtime.Step(1f / 30f);
		Runtime.Step(1f / 30f);
		Assert.Empty(Object.FindObjectsOfType(typeof(AudioSource)));
		PreseedManager.isPreseeding = false;
		for (int i = 0; i < 5; i++)
			Runtime.Step(1f / 30f);
		AudioSource played = (AudioSource)Assert.Single(Object.FindObjectsOfType(typeof(AudioSource)));
		Assert.Same(whoosh, played.clip);
		Assert.True(played.isPlaying);
		// Thirty frames of 1/30 s make 1 s, twice the clip's 0.5 s, and by then the source must be
		// gone.
		for (int i = 0; i < 30; i++)
			Runtime.Step(1f / 30f);
		Assert.Empty(Object.FindObjectsOfType(typeof(AudioSource)));
	}

	// A run's frame: GameManager (switched off, its state set to Gameplay so game time runs), a
	// player with a collector, a level generator and the HUD parts the pickups and powerups use.
	static PlayerController BeginRun()
	{
		BeginScene();
		MasterObject._build = new BuildSetting();
		SaveDataInterface.Initialize(new GameObject("save"), false);
		// Switched off, GameManager and LevelGenerator still get Awake at EndScene but never Start
		// or Update, which the runtime sends only to live behaviours.
		SceneBuilder.Obj("game", null, typeof(GameManager)).GetComponent<GameManager>().enabled = false;
		SceneBuilder.Obj("level", null, typeof(LevelGenerator)).GetComponent<LevelGenerator>().enabled = false;
		SceneBuilder.Obj("system", null, typeof(SystemIdentifier));
		GameManager.state = GameState.Gameplay;
		PlayerController player = SceneBuilder.Obj("player", null, typeof(BoxCollider), typeof(PlayerController)).GetComponent<PlayerController>();
		player.enabled = false;
		player.shipDriftParent = new GameObject("ShipDriftParent").transform;
		GameObject collector = Body(Vector3.zero, TagComponent.Tag.Collector);
		collector.AddComponent<Rigidbody>();
		player.coinCollector = collector.transform;
		GameManager.playerController = player;
		GameObject hud = SceneBuilder.Obj("hud", null, typeof(GUIHudScreen));
		hud.transform.parent = SceneBuilder.Obj("screens", null, typeof(ParentOfDisabled)).transform;
		GUIHudScreen screen = hud.GetComponent<GUIHudScreen>();
		screen.scoreText = SceneBuilder.Obj("score", null, typeof(BitmapTextRenderer)).GetComponent<BitmapTextRenderer>();
		screen.coinsText = SceneBuilder.Obj("coins", null, typeof(BitmapTextRenderer)).GetComponent<BitmapTextRenderer>();
		screen.autoPilotText = SceneBuilder.Obj("autopilot", null, typeof(Animation), typeof(MUIScreen)).GetComponent<MUIScreen>();
		screen.autoPilotReticle = new GameObject("reticle").transform;
		hud.active = false;
		return player;
	}

	[Fact]
	public void OnlyTheCollectorTakesACoinWhichCountsOnceItReachesTheShip()
	{
		BeginRun();
		GameObject asset = SceneBuilder.Obj("coin", null, typeof(CollectibleCoin));
		asset.AddComponent<SphereCollider>().isTrigger = true;
		// As a prefab, the coin asset leaves the scene and gets no messages, so only the copy that
		// Pool.Instantiate places at z = 5 takes part.
		Transform prefab = Runtime.MakePrefab(asset).transform;
		Transform coin = Pool.Instantiate(prefab, new Vector3(0f, 0f, 5f), Quaternion.identity);
		Body(coin.position, TagComponent.Tag.Player).AddComponent<Rigidbody>();
		Body(coin.position, TagComponent.Tag.Untagged).AddComponent<Rigidbody>();
		// BeginRun left the scene open, so EndScene here wakes the run frame and the coin
		// together.
		Runtime.EndScene();
		for (int i = 0; i < 10; i++)
			Runtime.Step(1f / 30f);
		Assert.Equal(0, GameManager.instance.coins);
		// At the origin the coin meets the collector; after 5 frames (1/6 s) it has not counted
		// yet, and by 10 frames it has, adding 1 coin and 100 to the score.
		coin.position = Vector3.zero;
		for (int i = 0; i < 5; i++)
			Runtime.Step(1f / 30f);
		Assert.Equal(0, GameManager.instance.coins);
		for (int i = 0; i < 5; i++)
			Runtime.Step(1f / 30f);
		Assert.Equal(1, GameManager.instance.coins);
		Assert.Equal(100f, GameManager.instance.score);
		Assert.False(coin.gameObject.active);
	}

	[Fact]
	public void AutopilotRunsItsTimeFromTheLastPickupAndEndsOnlyWhereItMay()
	{
		PlayerController player = BeginRun();
		Runtime.EndScene();
		player.AddPowerup(new PowerupReviveAutoPilot());
		Powerup autopilot = Assert.Single(player.powerups);
		Assert.True(player.powerupAutoPilot);
		Assert.True(GUIHudScreen.instance.autoPilotReticle.gameObject.active);
		for (int i = 0; i < 60; i++)
			autopilot.OnUpdate(1f / 30f);
		// Sixty updates of 1/30 s make 2 s; a second pickup then keeps the same powerup rather
		// than adding another.
		player.AddPowerup(new PowerupReviveAutoPilot());
		Assert.Same(autopilot, Assert.Single(player.powerups));
		for (int i = 0; i < 85; i++)
			autopilot.OnUpdate(1f / 30f);
		// Counting from the second pickup, it has now run 85 updates, about 2.8 s; with
		// deactivation barred, 30 more updates (1 s) leave it on.
		autopilot.canDeactivate = false;
		for (int i = 0; i < 30; i++)
			autopilot.OnUpdate(1f / 30f);
		Assert.True(player.powerupAutoPilot);
		autopilot.canDeactivate = true;
		// Once deactivation is allowed again, it ends within two updates, turning the reticle off
		// and leaving the powerup list empty.
		autopilot.OnUpdate(1f / 30f);
		autopilot.OnUpdate(1f / 30f);
		Assert.False(player.powerupAutoPilot);
		Assert.False(GUIHudScreen.instance.autoPilotReticle.gameObject.active);
		Assert.Empty(player.powerups);
	}

	[Fact]
	public void AShortDragIsATapAndALongOneASwipeUnlessTheTouchIsOnTheUI()
	{
		BeginRun();
		SceneBuilder.Obj("ui", null, typeof(MUISystem));
		SceneBuilder.Obj("button", null, typeof(MUIButton)).GetComponent<MUIButton>().acceptsInput = true;
		InputManager input = SceneBuilder.Obj("input", null, typeof(InputManager)).GetComponent<InputManager>();
		Runtime.EndScene();
		List<Swipe> got = new List<Swipe>();
		InputManager.GotTouch += got.Add;
		// Each touch is held for frames, then lifted; it is reported once.
		System.Action<Vector2[]> touch = path =>
		{
			// A path of n points takes n + 1 frames: one per point, the first as Began and the
			// rest as Moved, then a frame with no touches, which lifts the finger.
			for (int i = 0; i <= path.Length; i++)
			{
				if (i < path.Length)
					Runtime.SetTouches(new Touch { position = path[i], phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
				else
					Runtime.SetTouches();
				Runtime.Step(1f / 30f);
				input.DoUpdate();
			}
		};
		// A 30-pixel sideways drag counts as a tap, reported as None, and a 200-pixel drag from y
		// 100 to y 300 counts as an upward swipe.
		touch(new[] { new Vector2(100f, 100f), new Vector2(130f, 100f), new Vector2(130f, 100f) });
		touch(new[] { new Vector2(100f, 100f), new Vector2(100f, 300f), new Vector2(100f, 300f) });
		// With the default 480 × 800 screen this touch lands at (240, 400), and the expected list
		// has no third entry for it.
		touch(new[] { new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(Screen.width / 2, Screen.height / 2) });
		Assert.Equal(new[] { Swipe.None, Swipe.Up }, got);
	}
}
