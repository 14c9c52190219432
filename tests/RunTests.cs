/*
 * Plays real runs in the host's scene to check flight, turns, deaths, pickups, powerups and pause.
 * Menu starts in a fresh save folder, skips the intro, leaves as a guest through both dialogs and
 * steps until the menu state. Run turns the tutorial off and taps Play, stepping until Gameplay.
 * Until advances the host one frame at a time and fails the test if its condition is still false
 * when time runs out. Tests that change the obstacle prefab lists do so between Menu and Run,
 * before the run starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Runs played through the host's scene: the level runs along +z, its first junction turns at z 256 and its end
// wall stands at z 262; the ship starts at z 0 (the tutorial's at z 20).
public class RunTests
{
	/// <summary>
	/// Item ids for the auto repair and light speed consumables, set straight into the inventory.
	/// </summary>
	const int AutoRepair = 350629903, LightSpeed = 1257958486;

	static PlayerController Player { get { return GameManager.playerController; } }

	// A first start run to the menu as a guest, the intro skipped; the tutorial stays as the first start has it.
	static Host Menu()
	{
		Host host = new Host(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		// Set before the first frame so start-up skips the intro cutscene.
		GameManager.instance.skipIntroCutscene = true;
		host.Wait(1f);
		host.Tap("cancel_button");
		host.Tap("cancel_button");
		Until(host, () => GameManager.state == GameState.Menu, 5f);
		return host;
	}

	static Host Run(Host host)
	{
		// The save is switched before Play so the run is a normal one and not the tutorial.
		SaveDataInterface.Set("IsTutorialActive", false);
		host.Do("tap BtnPlay");
		Until(host, () => GameManager.state == GameState.Gameplay, 5f);
		return host;
	}

	static void Until(Host host, Func<bool> done, float seconds)
	{
		// Steps at most seconds / Host.Step frames; with a step of 1/30 s, five seconds allow 150.
		// The condition is checked before each frame, so one already true costs no frames. The
		// final assert fails the test on timeout.
		for (int i = 0; i < seconds / Host.Step && !done(); i++)
			host.Frames(1);
		Assert.True(done());
	}

	[Fact]
	public void PlayFromTheMenuStartsARunWithTheHudOnAndTiltRollsTheShip()
	{
		Host host = Menu();
		Assert.True(GameManager.IsTutorial());
		// Turning the tutorial toggle off in the options before Play makes this first start's run
		// a normal one.
		foreach (string button in new[] { "BtnOptions", "tutorialToggle", "BtnBack", "BtnPlay" })
			host.Do("tap " + button);
		Assert.False(GameManager.IsTutorial());
		Until(host, () => GameManager.state == GameState.Gameplay, 5f);
		Assert.True(GUIHudScreen.instance.enabled);
		Assert.Equal(PlayerState.Active, Player.state);
		host.Do("tilt 60");
		host.Wait(1f);
		// A 60 degree tilt rolls the ship so its up vector's x is -sin 60°, about -0.87.
		Assert.Equal(60f, InputManager.zRotInDegrees, 0);
		Assert.Equal(-0.87f, Player.transform.up.x, 2);
	}

	[Fact]
	public void ASwipeInTheTurnRangeTurnsIntoThatBranchAndTheLevelMovesOn()
	{
		Host host = Run(Menu());
		LegoJunction junction = LevelGenerator.instance.GetJunctionEntryPoint();
		// True while any coin spawner is still in the first hallway, before z 240.
		Func<bool> firstHallwayCoins = () => UnityEngine.Object.FindObjectsOfType(typeof(CoinSpawner)).Any(s => ((CoinSpawner)s).transform.position.z < 240f);
		// At z 245 the ship is in the turn range ahead of the junction at z 256.
		Until(host, () => Player.tubePosition.z > 245f, 15f);
		Assert.True(firstHallwayCoins());
		host.Do("swipe left");
		host.Wait(1f);
		// The hallway left behind takes its coin trails back to the pool.
		Assert.False(firstHallwayCoins());
		// After the left turn the ship flies along -x, and the next junction lies far out on that
		// side.
		Assert.Equal(0f, Vector3.Distance(Vector3.left, Player.tubeForward), 3);
		Assert.NotSame(junction, LevelGenerator.instance.GetJunctionEntryPoint());
		Assert.True(LevelGenerator.instance.GetJunctionEntryPoint().turnPoint.position.x < -100f);
		Assert.Equal(PlayerState.Active, Player.state);
	}

	[Fact]
	public void FlyingOnPastTheJunctionIsDeathWhichBanksTheCoinsAndShowsTheResults()
	{
		Host host = Run(Menu());
		StringWriter shown = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured from here until the results screen is shown, for the checks
		// below.
		Console.SetOut(shown);
		// Left to fly on, the ship hits the end wall and the run is dead within 15 seconds.
		Until(host, () => GameManager.state == GameState.Dead, 15f);
		GameManager game = GameManager.instance;
		Assert.InRange(game.coins, 1, 100);
		Assert.Equal("|" + game.coins, GUIHudScreen.instance.coinsText.text);
		// Score is distance times 10 plus coins times 100; for example, 250 units and 5 coins give
		// 3000.
		Assert.Equal(game.distance * 10f + game.coins * 100f, game.score, 0);
		// The run's coins go into both the bank and the saved total coin count.
		Assert.Equal(game.coins, InventoryManager.instance.baseCurrency);
		Assert.Equal(game.coins, (int)SaveDataInterface.Get("TotalCoins"));
		Until(host, () => GUIResultsScreen.instance.enabled, 3f);
		host.Do("show");
		Console.SetOut(console);
		// The results report the run to analytics.
		Assert.Contains("SGAgentAndroid.logEvent: Level:", shown.ToString());
		// Removing \r lets the coins line match with either line ending. The score line uses N0,
		// the current culture's thousands grouping, such as 12,345.
		Assert.Contains("details: " + game.coins + "\n", shown.ToString().Replace("\r", ""));
		Assert.Contains("details: " + Mathf.RoundToInt(game.score).ToString("N0"), shown.ToString());
		host.Do("tap BtnStore");
		Assert.True(GUIInGameCurrencyStoreScreen.instance.enabled);
		host.Do("tap BtnBack");
		// Retry starts a new run with its coins back at 0; leaving it through pause and OK returns
		// to the menu.
		host.Do("tap BtnRetry");
		Until(host, () => GameManager.state == GameState.Gameplay, 5f);
		Assert.Equal(0, game.coins);
		host.Do("tap BtnPause");
		host.Do("tap BtnExit");
		host.Do("tap ok_button");
		Assert.Equal(GameState.Menu, GameManager.state);
		// Only one game is counted by then.
		Assert.Equal(1, (int)SaveDataInterface.Get("TotalGames"));
	}

	[Fact]
	public void ATapFiresAMissileThatDestroysTheDoorAhead()
	{
		Host host = Menu();
		// With every obstacle but the door removed, obstacle 0 is a door.
		LevelGenerator.instance.LegoStyles[0].obstaclePrefabs.RemoveAll(t => t.name != "Door");
		Run(host);
		LegoObstacle door = LevelGenerator.instance.GetObstacleAtIndex(0);
		// 60 units before the door, a tap fires a missile that targets the door.
		Until(host, () => Player.tubePosition.z > door.transform.position.z - 60f, 15f);
		host.Do("tap");
		CollectiblePowerup target = (CollectiblePowerup)door.GetComponentInChildren(typeof(CollectiblePowerup));
		Assert.True(target.IsTargeted());
		// Once the ship is 10 units past the door it has flown through unharmed, and each counter
		// shows one shot, hit, target and destroyed obstacle.
		Until(host, () => Player.tubePosition.z > door.transform.position.z + 10f, 5f);
		GameManager game = GameManager.instance;
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { game.shotsFired, game.shotHits, game.targetsHit, game.obstaclesDestroyed });
		Assert.False(target.gameObject.active);
		Assert.Equal(PlayerState.Active, Player.state);
		// A further hit on the destroyed door counts it no more.
		door.TakeHit();
		Assert.Equal(1, game.obstaclesDestroyed);
	}

	[Fact]
	public void EachPowerupPickupTakesEffectAndEndsAfterItsTime()
	{
		Host host = Menu();
		// Sets one of each listed upgrade tier as owned before the pickups.
		foreach (int tier in new[] { 11, 1277601020, 681547085, 1163594831, 1364104185 })
			InventoryManager.instance.SetItemCount(tier, 1);
		// The pod's pickup prefabs are read before the obstacle list is cleared, so the run has no
		// obstacles and the pickups come only from the loop below.
		PowerupSpawner pod = LevelGenerator.instance.LegoStyles[0].obstaclePrefabs.Find(t => t.name == "PowerupPod").GetComponentInChildren(typeof(PowerupSpawner)) as PowerupSpawner;
		LevelGenerator.instance.LegoStyles[0].obstaclePrefabs.Clear();
		Run(host);
		// Each pickup is placed 10 ahead of the ship and 2 above it, so it is collected within the
		// next second.
		foreach (Transform pickup in pod.prefabs)
			if (pickup != null)
				Pool.Instantiate(pickup, Player.tubePosition + new Vector3(0f, 2f, 10f), Quaternion.identity);
		host.Wait(1f);
		GameManager game = GameManager.instance;
		Assert.True(Player.powerupAutoPilot && Player.powerupCloakingDevice && Player.powerupMagnet);
		Assert.False(Player.collider.enabled);
		Assert.Equal(4f, Player.coinCollector.localScale.x);
		Assert.InRange(game.coins, 50, 60);
		// The saved multiplier stays 1.5 while the pickup raises the run's to 2.5. It falls back
		// between 6 and 8 seconds after the spawn, when the magnet's collector scale is back at 1.
		Assert.Equal(1.5f, (float)SaveDataInterface.Get("Multiplier"));
		Assert.Equal(2.5f, game.Multiplier);
		Assert.True(GUIHudScreen.instance.multiplierText.enabled && GUIHudScreen.instance.tractorBeamText.enabled);
		host.Wait(5f);
		Assert.Equal(2.5f, game.Multiplier);
		host.Wait(2f);
		Assert.Equal(1.5f, game.Multiplier);
		Assert.Equal(1f, Player.coinCollector.localScale.x);
		// The powerups still running, autopilot and cloaking, end within ten more seconds, and the
		// collider turns back on.
		Until(host, () => Player.powerups.Count == 0, 10f);
		Assert.False(Player.powerupAutoPilot || Player.powerupCloakingDevice);
		Assert.True(Player.collider.enabled);
		Assert.Equal(PlayerState.Active, Player.state);
	}

	[Fact]
	public void LightSpeedFromTheHudSpeedsTheRunUpAndCompletesItsChallenge()
	{
		Host host = Menu();
		InventoryManager.instance.SetItemCount(LightSpeed, 1);
		Run(host);
		Assert.True(GUIHudScreen.instance.lightSpeedScreen.enabled);
		Assert.False(GUIHudScreen.instance.warpSpeedScreen.enabled);
		// Light speed doubles the time scale, turns on autopilot, uses up the owned item and
		// completes a challenge whose notification shows.
		host.Do("tap LightSpeedButton");
		Assert.Equal(2f, GameManager.timeScale);
		Assert.True(Player.powerupAutoPilot);
		Assert.False(GUIHudScreen.instance.lightSpeedScreen.enabled);
		Assert.Equal(0, InventoryManager.instance.GetItemCount(LightSpeed));
		Assert.True(GUIChallengeNotificationScreen.instance.enabled);
		Assert.Equal(1.5f, (float)SaveDataInterface.Get("Multiplier"));
		// Light speed ends when the time scale returns to 1, with the ship still alive.
		Until(host, () => GameManager.timeScale == 1f, 10f);
		Assert.Equal(PlayerState.Active, Player.state);
	}

	[Fact]
	public void AnOwnedAutoRepairRevivesTheShipOnce()
	{
		Host host = Menu();
		InventoryManager.instance.SetItemCount(AutoRepair, 1);
		Run(host);
		// At the crash the owned repair is used at once and the second chance text shows.
		Until(host, () => Player.state == PlayerState.Dying, 15f);
		Assert.True(GUIHudScreen.instance.secondChanceText.enabled);
		Assert.Equal(0, InventoryManager.instance.GetItemCount(AutoRepair));
		Until(host, () => Player.state == PlayerState.Active, 3f);
		Assert.Equal(GameState.Gameplay, GameManager.state);
		// The revive leaves a single autopilot powerup; with no repair left, the next crash ends
		// the run.
		Assert.IsType<PowerupReviveAutoPilot>(Assert.Single(Player.powerups));
		Until(host, () => GameManager.state == GameState.Dead, 15f);
	}

	[Fact]
	public void PauseFreezesTheRunResumeCountsDownAndRetryDiscardsIt()
	{
		Host host = Run(Menu());
		host.Wait(1f);
		host.Do("tap BtnPause");
		Assert.Equal(GameState.Paused, GameManager.state);
		Assert.True(GUIPauseScreen.instance.enabled);
		// Position taken while paused, to check that the ship does not move during the resume
		// countdown.
		Vector3 at = Player.transform.position;
		host.Do("tap BtnResume");
		// 2.5 seconds into the countdown the run is still resuming; it reaches Gameplay within the
		// next second.
		host.Wait(2.5f);
		Assert.Equal(GameState.Resuming, GameManager.state);
		Assert.Equal(at, Player.transform.position);
		Until(host, () => GameManager.state == GameState.Gameplay, 1f);
		Assert.False(GUIResumeScreen.instance.enabled);
		Until(host, () => GameManager.instance.coins > 0, 8f);
		host.Do("tap BtnPause");
		// Retry confirmed with OK discards the run, so its coins are never banked.
		host.Do("tap BtnRetry");
		host.Do("tap ok_button");
		Until(host, () => GameManager.state == GameState.Gameplay, 5f);
		Assert.Equal(0, GameManager.instance.coins);
		Assert.Equal(0, InventoryManager.instance.baseCurrency);
	}

	[Fact]
	public void ACrashInTheFirstStartsTutorialRestartsIt()
	{
		Host host = Menu();
		host.Do("tap BtnPlay");
		Until(host, () => GameManager.state == GameState.Gameplay, 10f);
		// A 90 degree tilt crashes the ship in the tutorial. The tutorial restarts without
		// counting a game and puts the ship back at its start, z 20.
		host.Do("tilt 90");
		Until(host, () => GameManager.state == GameState.TutorialRestart, 10f);
		Assert.Equal("0007_tutxtrestart", GUIHudScreen.instance.tutorialText.text);
		Assert.Equal(0, (int)SaveDataInterface.Get("TotalGames"));
		Until(host, () => GameManager.state == GameState.GameplayWarmup, 4f);
		Assert.Equal(new Vector3(0f, 0f, 20f), Player.transform.position);
	}

	[Fact]
	public void EveryPowerupUpgradedOnceCompletesItsChallenge()
	{
		Menu();
		foreach (int tier in new[] { 11, 1277601020, 681547085, 1163594831, 1364104185 })
			InventoryManager.instance.SetItemCount(tier, 1);
		// Forces the upgrade challenge check: one tier of each completes the all-once challenge
		// but not the all-five one.
		GameManager.instance.UpdateUpgradableChallenges();
		Assert.True(ChallengeManager.instance.IsComplete(Entry.Ref("0068_all1")));
		Assert.False(ChallengeManager.instance.IsComplete(Entry.Ref("0069_all5")));
	}
}
