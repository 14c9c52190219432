/*
 * Drives the game's menu screens end to end through Host. Each test starts the scene as a guest
 * and taps named buttons with Host.Do. Start sets the static build type before the host is built.
 * Dispose sets it back to Store and restores the console, because both outlive the test. Console
 * output is captured in log so tests can check what the game printed for analytics, ads, reviews
 * and purchases. Row finds controls by the visible text beside them. Coins reads and writes the
 * inventory's coin count directly, to set up or check prices.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The menu's jobs through the host's scene: stores, objectives, stats, options, ads, back key, background, debug menu.
public class JobTests : IDisposable
{
	/// <summary>
	/// Item and equipment slot ids handed to InventoryManager and EquipmentManager; the tests only
	/// compare against them.
	/// </summary>
	const int AutoPilot = 603094866, AutoRepair = 350629903, ShipSlot = 2141440641, DecalSlot = 1016102491;
	const int ShipA = 1181537803, ShipB = 209248502, DecalB = 526656429;

	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// A new random folder per test instance. xUnit builds one instance per test, so each test
	/// starts from an empty save. A second Start in the same test reuses this folder and reads back
	/// the first start's save.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public JobTests()
	{
		// Everything the game prints during the test lands in log, which the assertions search for
		// analytics, ad and review lines.
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// GeneratedBuild.type is static, so a Dev build set by one test would otherwise carry into
		// the next.
		GeneratedBuild.type = BuildType.Store;
	}

	// A start of a build of that type with the host's scene in the test's save folder, as a guest, run until the main menu
	// shows.
	Host Start(BuildType type = BuildType.Store)
	{
		// Set before the Host is built so the scene starts as that build type; the Dev build is
		// the one the debug menu test taps BtnDebugMenu in.
		GeneratedBuild.type = type;
		Host host = new Host(folder);
		Guest(host);
		host.Wait(10f);
		return host;
	}

	// Guest in the login dialog, then cancel in the guest dialog.
	static void Guest(Host host)
	{
		// The first wait lets the login dialog appear; each Tap then closes the dialog on top,
		// login first and guest second.
		host.Wait(1f);
		host.Tap("cancel_button");
		host.Tap("cancel_button");
	}

	static int Coins
	{
		get { return InventoryManager.instance.baseCurrency; }
		set { InventoryManager.instance.baseCurrency = value; }
	}

	// The element with that name beside a shown text reading row (in a list row or a dialog).
	static T Row<T>(string row, string name) where T : MUIElement
	{
		// Every renderer whose text equals row is tried. Its parent's children, inactive ones
		// included, are searched for name, and the first hit wins. First throws when no row has
		// such an element, which fails the test.
		return Object.FindObjectsOfType(typeof(BitmapTextRenderer)).Cast<BitmapTextRenderer>().Where(t => t.text == row)
			.Select(t => t.transform.parent.GetComponentsInChildren<T>(true).FirstOrDefault(e => e.name == name)).First(e => e != null);
	}

	[Fact]
	public void AnUpgradeRowBuysTierByTierUntilMaxedAndWithoutCoinsOffersTheRealMoneyStore()
	{
		Host host = Start();
		// 7750 coins pay exactly for five tiers at 250, 500, 1000, 2000 and 4000, so the buying
		// below ends at 0.
		Coins = 250 + 500 + 1000 + 2000 + 4000;
		host.Do("tap BtnStore");
		host.Do("tap AutoPilot/button");
		// After the first tier the row shows the next price and fills only the first tier marker.
		Assert.Equal("|500", Row<BitmapTextRenderer>("AutoPilot", "price").text);
		Assert.NotNull(Row<MUIImage>("AutoPilot", "upgrade0").textureAsset);
		Assert.Null(Row<MUIImage>("AutoPilot", "upgrade1").textureAsset);
		// Four more taps buy tiers two to five; at level 5 the price text goes empty and the last
		// marker is filled.
		for (int i = 0; i < 4; i++)
			host.Do("tap AutoPilot/button");
		Assert.Equal(5, InventoryManager.instance.GetUpgradableItemLevel(AutoPilot));
		Assert.Equal("", Row<BitmapTextRenderer>("AutoPilot", "price").text);
		Assert.NotNull(Row<MUIImage>("AutoPilot", "upgrade4").textureAsset);

		// With no coins left, this tap opens a dialog instead of buying. Its OK leads to the
		// real-money store, and the level checked below stays 0.
		host.Do("tap SuperCoin/button");
		Assert.Equal(0, Coins);
		host.Do("tap ok_button");
		Assert.True(GUIRealCurrencyStoreScreen.instance.enabled);
		Assert.Equal(0, InventoryManager.instance.GetUpgradableItemLevel(51522415));
	}

	[Fact]
	public void CountItemsShipsAndDecalsBoughtOrSelectedAreThereAfterARestart()
	{
		Host host = Start();
		// A Store build shows no debug menu button.
		Assert.Null(GameObject.Find("BtnDebugMenu"));
		// 7000 coins: the repair count item, ShipB and DecalB spend 6500. Tapping the already
		// owned ShipA only selects it, which the 500 read back after the restart shows.
		Coins = 500 + 5000 + 1000 + 500;
		host.Do("tap BtnStore");
		host.Do("tap AutoRepairCount/button");
		host.Do("tap ShipB/button");
		Assert.Equal(ShipB, GameManager.instance.shipItem.id);
		host.Do("tap DecalB/button");
		host.Do("tap ShipA/button");
		Assert.Equal(ShipA, GameManager.instance.shipItem.id);
		host.Do("tap BtnBack");
		// 500 coins left: seven first upgrade tiers at 250 and the light and warp speeds at 500, none owned.
		Assert.Equal("22800067 9 756541953", GUIMainScreen.instance.storePillText.text);
		// Quit writes the save; the second Start reuses this test's folder, so the checks below
		// read what the first start stored.
		host.Quit();

		Start();
		Assert.Equal(500, Coins);
		Assert.Equal(1, InventoryManager.instance.GetItemCount(AutoRepair));
		Assert.Equal(1, InventoryManager.instance.GetItemCount(ShipB));
		Assert.Equal(ShipA, EquipmentManager.instance.equipmentSlots[ShipSlot]);
		Assert.Equal(DecalB, EquipmentManager.instance.equipmentSlots[DecalSlot]);
	}

	[Fact]
	public void ARealMoneyRowEndsUnpaidUnlessPaidAndAFreeCoinRowPaysOnce()
	{
		Host host = Start();
		host.Do("tap BtnStore");
		host.Do("tap BtnCoins");
		host.Do("tap coins/button");
		// Without PayNextPurchase the purchase ends in Failure, pays nothing and leaves a dialog
		// open.
		Assert.Equal(PurchaseState.Failure, PurchaseManager.instance.state);
		Assert.Equal(0, Coins);
		Assert.True(DialogManager.instance.DialogActive());
		host.Do("tap cancel_button");
		// Only the next purchase is paid, giving the 10000 coins the row sells.
		IABAndroidManager.PayNextPurchase();
		host.Do("tap coins/button");
		Assert.Equal(10000, Coins);
		Assert.Equal(PurchaseState.Success, PurchaseManager.instance.state);

		host.Do("tap ok_button");
		// The second tap on the like row pays nothing more: 10000 plus a single 250 gives 10250,
		// and the row is marked complete.
		host.Do("tap Facebook_Like/button");
		host.Do("tap Facebook_Like/button");
		Assert.Equal(10250, Coins);
		Assert.True((bool)SaveDataInterface.Get("HasLikedApp"));
		Assert.True(Row<MUIImage>("Facebook_Like", "Complete").enabled);
	}

	[Fact]
	public void ObjectivesCountTheCompletedChallengeWhichRaisesTheMultiplierShownInStats()
	{
		Host host = Start();
		// Scoring 50 on the 50-coin challenge completes it directly, without a run; the 100-coin
		// one stays open.
		ChallengeManager.instance.AddScore(Entry.Ref("0022_50coins"), 50);
		host.Do("tap BtnObjectives");
		Assert.Equal("182329179: 1 / 37", GUIObjectivesScreen.instance.objectiveCountText.text);
		Assert.True(Row<MUIImage>("0022_50coins", "Complete").enabled);
		Assert.False(Row<MUIImage>("0023_100coins", "Complete").enabled);
		host.Do("tap BtnBack");
		host.Do("tap BtnStats");
		// With that one challenge complete, the stats screen shows a 1.5x multiplier.
		Assert.Equal("Multiplier: 1.5x", GUIStatsScreen.instance.multiplierText.text);
	}

	// A run that ends at that distance and score, as the ship's death ends it.
	static void Run(Host host, float distance, float score)
	{
		// The three-second wait lets the run reach play before distance and score are forced. Dead
		// then ends it with those values, the second wait lets the results screen show, and
		// BtnExit returns to the menu.
		host.Do("tap BtnPlay");
		host.Do("wait 3");
		GameManager.instance.distance = distance;
		GameManager.instance.score = score;
		GameManager.instance.Dead();
		host.Do("wait 3");
		host.Do("tap BtnExit");
	}

	[Fact]
	public void RunsFillTheStatsAndANewHighScorePastTheReviewDistanceAsksForAReview()
	{
		Host host = Start();
		// With the tutorial off, BtnPlay starts a normal run whose results count in the stats.
		SaveDataInterface.Set("IsTutorialActive", false);
		Run(host, 4000f, 100f);
		Assert.DoesNotContain("askForReview", log.ToString());
		// The second run beats the first score and goes farther than the first one's 4000, and
		// only this run asks for a review.
		Run(host, 6000f, 300f);
		Assert.Contains("EtceteraAndroid.askForReview: title", log.ToString());
		host.Do("tap BtnStats");
		// Stats after runs scoring 100 and 300: best 300, two games, average (100 + 300) / 2 =
		// 200.
		Assert.Equal("300", Row<BitmapTextRenderer>("BestRun_Score", "details").text);
		Assert.Equal("2", Row<BitmapTextRenderer>("Total_Games", "details").text);
		Assert.Equal("200", Row<BitmapTextRenderer>("Average_Score", "details").text);
		// The results report the run's distance bucket; the last bucket gets its range too.
		host.Do("tap BtnBack");
		// 500000 falls in the 100001-1000000 distance bucket.
		Run(host, 500000f, 0f);
		Assert.Contains("logEvent: Level:100001-1000000", log.ToString());
	}

	[Fact]
	public void TheMusicSliderSetsTheKeptVolumeAndTheMusicFollowsIt()
	{
		Host host = Start();
		AudioSource music = iOSMusicManager.instance.audio;
		Assert.Equal("MainMenuLoop", music.clip.name);
		host.Do("tap BtnOptions");
		// Swiping the music slider fully left stores 0 in PlayerPrefs, and the playing menu music
		// follows at once.
		host.Do("swipe left sliderMusic");
		Assert.Equal(0f, PlayerPrefs.GetFloat("Music Volume"));
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void AdTriggersCountStoreVisitsAndStartsAndAResumeAsksForAnAd()
	{
		Host host = Start();
		host.Do("tap BtnStore");
		host.Do("tap BtnBack");
		host.Do("tap BtnMoreGames");
		// Opening and leaving the store each send a content request; More Games logs an analytics
		// event but shows no featured games.
		Assert.Contains("content request 3 for phStoreEnter", log.ToString());
		Assert.Contains("content request 4 for phStoreExit", log.ToString());
		Assert.Contains("logEvent: More Games Clicked", log.ToString());
		Assert.DoesNotContain("showFeaturedGames", log.ToString());
		// Going to the background writes the ad counters: one store visit and one start-up so far.
		host.Do("background");
		Assert.Equal(1, PlayerPrefs.GetInt("Ads_StoreVisitCount", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Ads_StartupCount", 0));
		// The first resume after an ad request counts as the ad's own.
		host.Do("foreground");
		host.Do("background");
		host.Do("foreground");
		Assert.Contains("ProcessTrigger @GameResume x1", log.ToString());
		// The game start a resume raises may fall back to an interstitial.
		Assert.Contains("flurryBackup=True, phGO=phGameStart", log.ToString());
	}

	[Fact]
	public void BackLeavesEachScreenOffersToQuitFromTheMenuAndPausesARun()
	{
		Host host = Start();
		// Escape on each of these screens returns to the main menu.
		foreach (string screen in new[] { "BtnStore", "BtnOptions", "BtnStats", "BtnObjectives" })
		{
			host.Do("tap " + screen);
			host.Do("key Escape");
			Assert.True(GUIMainScreen.instance.enabled);
		}
		// Escape on the menu asks to quit; cancel keeps the game running.
		host.Do("key Escape");
		host.Do("tap cancel_button");
		Assert.False(Runtime.quitRequested);

		host.Do("tap BtnPlay");
		// Nine seconds let the run get past its start into Gameplay, with the in-game music
		// playing.
		host.Do("wait 9");
		Assert.Equal(GameState.Gameplay, GameManager.state);
		Assert.Equal("InGameLoop", iOSMusicManager.instance.audio.clip.name);
		host.Do("key Escape");
		host.Do("wait 0.1");
		Assert.Equal(GameState.Paused, GameManager.state);
		// Escape while paused asks to quit again, and this time OK requests it.
		host.Do("key Escape");
		host.Do("tap ok_button");
		Assert.True(Runtime.quitRequested);
	}

	[Fact]
	public void GoingToTheBackgroundPausesARunAndQuittingWritesTheSave()
	{
		Host host = Start();
		host.Do("tap BtnPlay");
		host.Do("wait 9");
		// Coins set mid-run must show up in the save written by Quit.
		Coins = 123;
		// Going to the background during play pauses the run.
		host.Do("background");
		Assert.Equal(GameState.Paused, GameManager.state);
		host.Quit();
		Assert.Contains("\"SimpleInventoryManager_baseCurrency\":123", File.ReadAllText(Path.Combine(folder, "SaveData.json")));
	}

	[Fact]
	public void TheDebugMenuOfADevBuildAddsCoinsTogglesTheMenuDeletesTheSaveRunsTheTestsAndTurnsTheUIOff()
	{
		Host host = Start(BuildType.Dev);
		// Add Currency adds 1000 to the fresh save's 0.
		host.Do("tap BtnDebugMenu");
		host.Do("tap Add Currency/button");
		Assert.Equal(1000, Coins);
		host.Do("tap Toggle MainMenu/button");
		Assert.False(GUIMainScreen.instance.enabled);
		// HighScore is set so that Delete Save Data can be seen to reset it along with the coins
		// and to rewrite the save file.
		SaveDataInterface.Set("HighScore", 1234);
		host.Do("tap Delete Save Data/button");
		Assert.Equal(0, Coins);
		Assert.Equal(0, (int)SaveDataInterface.Get("HighScore"));
		Assert.Contains("\"SimpleInventoryManager_baseCurrency\":0", File.ReadAllText(Path.Combine(folder, "SaveData.json")));
		host.Do("tap BtnDialogTest");
		Assert.Equal("Title 2", Row<BitmapTextRenderer>("Message 2", "title").text);
		host.Do("tap ok_button");
		// The purchase test asks for the coins product, and like the store row it fails while no
		// purchase is paid.
		host.Do("tap BtnPurchaseTest");
		Assert.Contains("IABAndroid.purchaseProduct: coins", log.ToString());
		Assert.Equal(PurchaseState.Failure, PurchaseManager.instance.state);
		host.Do("tap cancel_button");
		host.Do("tap Disable HUD/button");
		// Disable HUD turns off the UI camera, and Disable Debug Menu removes its own button.
		Assert.False(MUISystem.instance.camera.enabled);
		host.Do("tap Disable Debug Menu/button");
		Assert.Null(GameObject.Find("BtnDebugMenu"));
	}

	[Fact]
	public void ThePlusKeyAdvancesARunToTheNextTuningLevel()
	{
		Host host = Start();
		SaveDataInterface.Set("IsTutorialActive", false);
		host.Do("tap BtnPlay");
		host.Do("wait 3");
		// Plus jumps the run to the next tuning level, named faster, with a time scale of 1.25.
		host.Do("key Plus");
		Assert.Equal("faster", GameManager.curTuningData.name);
		Assert.Equal(1.25f, GameManager.timeScale);
	}
}
