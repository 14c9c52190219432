using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;


public class GameManager : MonoBehaviour
{
	public static PlayerController playerController = null;
	public static CameraController cameraController = null;
	public static InputManager inputManager = null;
	internal const int slot_ship = 2141440641;
	internal const int slot_decal = 1016102491;
	private const int AutoPilotID = 603094866;
	private const int SuperCoinID = 51522415;
	private const int MultiplierID = 1776010138;
	private const int CloakingDeviceID = 290646491;
	private const int CoinCollectorID = 104074602;
	private const int CoinValuesID = 1394703548;
	private const int WeaponsSystemID = 270197901;
	private const int AutoRepairID = 350629903;
	private const int WarpSpeedID = 1131439477;
	private const int LightSpeedID = 1257958486;
	private const int AutoRepairCountID = 747495825;
	private const int WarpSpeedCountID = 1076892648;
	private const int LightSpeedCountID = 1258965222;
	private const int ShipAID = 1346972755;
	private const int ShipBID = 1224272402;
	private const int ShipCID = 1363686450;
	private const int ShipDID = 736844447;
	private const int ShipEID = 1992708150;
	private const int DecalAID = 1453226555;
	private const int DecalBID = 345172682;
	private const int DecalCID = 267955344;
	private const int DecalDID = 1009994342;
	private const int DecalEID = 69607842;
	private TuningData tuningDataRaw;
	[HideInInspector] public static GameState state = GameState.Invalid;
	private static GameState nextState = GameState.Startup;
	internal static float tuningTimeScale = 1.0f;
	internal static float powerupTimeScale = 1.0f;
	public static GameManager instance { get { return Singleton<GameManager>.instance; } }
	public static float timeScale { get { return (tuningTimeScale * powerupTimeScale); } }
	internal static float time = 0.0f;
	public static float deltaTime { get { return CanUpdateTime() ? Time.deltaTime : 0.0f; } }
	public static float fixedDeltaTime { get { return CanUpdateTime() ? Time.fixedDeltaTime : 0.0f; } }
	public static float scaledDeltaTime { get { return deltaTime * timeScale; } }
	public static float scaledFixedDeltaTime { get { return fixedDeltaTime * timeScale; } }
	public float timeScaleHack = 1.0f;
	private float lastTimeScaleHack = 1f;
	public Transform smallCoinPrefab = null;
	public Transform mediumCoinPrefab = null;
	public Transform largeCoinPrefab = null;
	public Transform levelStartPrefab = null;
	public Transform menuLoopPrefab = null;
	public Transform playerPrefab = null;
	public bool skipIntroCutscene = false;
	private List<TuningDataEntry> tuningData = new List<TuningDataEntry>();
	internal static TuningDataEntry curTuningData = new TuningDataEntry();
	private GameObject levelStartObject;
	private GameObject menuLoopObject;
	private GameObject shipObject;
	internal ShipItem shipItem;
	private Transform shipParent;
	private Transform shipDriftParent;
	public float distanceToScoreMultiplier = 10f;
	public float difficultyBoostTime = 8f;
	public float minPowerupSpawnTime = 10f;
	public float maxPowerupSpawnTime = 30f;
	internal List<Transform> decals = new List<Transform>();
	private float stateTimer = 0.0f;
	internal float score = 0;
	internal float distance = 0;
	internal int shotsFired = 0;
	internal int shotHits = 0;
	internal int coins = 0;
	private float coinMultiplier = 1.0f;
	private float scoreMultiplier = 0;
	private float permanentMultiplier = 1.0f;
	private int autoPilotsUsed;
	private int coinCollectorUsed;
	internal int obstaclesDestroyed;
	internal int targetsHit;
	private int cloakingDevicesUsed;
	private int multipliersUsed;
	private int superCoinsUsed;
	private int powerupsUsed;
	private int autoRepairsUsed;
	internal int lightSpeedPowerups;
	internal int warpSpeedPowerups;
	internal int autoRepairPowerups;
	private float lastSpeed;
	private bool headStartButtonsEnabled;
	private bool collectingCoins = false;
	private float coinsCollected = 0.0f;
	private float coinCollectionTimer = 0.0f;
	private bool refreshScores = false;
	internal bool refreshAchievements = false;
	internal float timeSinceLastInterstitial = -1.0f;
	private int[] powerupLevels = null;
	internal List<PowerupTypes> validPowerups = new List<PowerupTypes>();
	internal bool canSpawnPowerups = false;
	private List<LeaderboardScoreData> leaderboardScores = new List<LeaderboardScoreData>();
	private bool isPlayingGameplayMusic = false;
	private bool isPlayingMenuMusic = false;
	public static Dictionary<Stat, StatDisplayData> statDisplayData = new Dictionary<Stat, StatDisplayData>();
	private float animDeltaTime = 0.0f;
	public static bool hasDisplayedMemoryWarning = false;
	
	public static void GotoRealCurrencyStore()
	{
		GUIInGameCurrencyStoreScreen.instance.OnBtnCoinsClicked(null);
	}

	public void FacebookPost(int amount, MUIElement element)
	{
		Application.OpenURL(MasterObject.synchedBuild.facebookURL);
		GrantSocialReward("HasSharedApp", SocialEventType.Facebook, "Share", amount, element);
	}

	public void FacebookLike(int amount, MUIElement element)
	{
		Application.OpenURL(MasterObject.synchedBuild.facebookURL);
		GrantSocialReward("HasLikedApp", SocialEventType.Facebook, "Like", amount, element);
	}

	public void TwitterPost(int amount, MUIElement element)
	{
		Application.OpenURL(MasterObject.synchedBuild.twitterURL);
		GrantSocialReward("HasTweetedApp", SocialEventType.Twitter, "Tweet", amount, element);
	}

	public void AskForReview(int amount, MUIElement element)
	{
		ReviewManager.AskForReviewNow();
		GrantSocialReward("HasReviewedApp", SocialEventType.AskForReview, "Review", amount, element);
	}

	// The save flag marks the free reward row complete, so each is granted once.
	private void GrantSocialReward(string savedFlag, SocialEventType type, string action, int amount, MUIElement element)
	{
		SaveDataInterface.Set(savedFlag, true);
		InventoryManager.instance.baseCurrency += amount;
		AnalyticsManager.SendSocialEvent(type, action, amount.ToString());
		SaveDataInterface.Save();
		ListEntryData.RefreshEntries(element);
	}

	private void Awake()
	{
		if (!string.IsNullOrEmpty(MasterObject.build.applifierId))
		{
			GeneratedPlugin.DebugLog("initializing applifier with id: " + MasterObject.build.applifierId);
#if !UNITY_FLASH
			ApplifierLoader.instance.Init(MasterObject.build.applifierId);
#endif
			ElapsedTimeTracker.LogTime("Applifier.Initialized");
		}
	}
	
	private void Start()
	{
		
		DALVERO_Android_Plugin.customeventhandler = GameCustomEventHandler;
		
	}
	
	public void GameCustomEventHandler(String eventName)
	{
		//We will pause the game here for all kind of os right now,
		// Invokes when Android Home button pressed
		if(IsGameplay())
		PauseGame();
	}

	private static bool CanUpdateTime()
	{
		return state == GameState.Gameplay;
	}
	
	public int GetPowerupLevel(PowerupTypes t)
	{
		if(powerupLevels == null) { UpdatePowerupLevels(); }
		return powerupLevels[(int)t];
	}

	public void SetSpeed(float speed)
	{
		SetSpeed(speed, false);
	}

	public void SetSpeed(float speed, bool forceUpdate)
	{
		if(speed == lastSpeed && !forceUpdate)
		{
			return;
		}

		lastSpeed = speed;

		if(Debug.isDebugBuild)
		{
			UpdateSpeeds();
		}
		
		float l = playerController.speedMax - playerController.speedMin;
		float ratio = 1 - ((speed - playerController.speedMin) / l);

		GUIHudScreen.instance.SetShockwavePct(ratio, false);		
	}

	public void UpdateSpeeds()
	{
		if(GUIDebugScreen.instance != null) { GUIDebugScreen.instance.SetSpeeds(lastSpeed, lastSpeed * 2.2369363f, timeScale); } // convert meters per second to miles per hour
	}
	
	public void AddDistance(float dist)
	{
		float curDistance = distance;
		distance += dist;

		bool tutorial = IsTutorial();

		AddScore(dist * distanceToScoreMultiplier);

		UpdateDistanceText();

		if(distance >= curTuningData.distanceThreshold && !tutorial)
		{
			AdvanceTuning();
		}
		
		Util.DoReplacements(GUIHudScreen.instance.distanceFlavor.transform, "distance", distance.ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")));
		
		int curHalfKilometer = Mathf.FloorToInt(curDistance / 500);
		int newHalfKilometer = Mathf.FloorToInt(distance / 500);
		if(curHalfKilometer != newHalfKilometer && !tutorial)
		{
			// push distance marker
			GUIHudScreen.instance.DisplayDistanceMarker((newHalfKilometer * 500).ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")));
		}
		
		if(	(curDistance <    2000.0f) && 
			(distance    >=   2000.0f) &&
			(!tutorial))
		{
			if(coins <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0039_2000dist_0coins"), 1); }
			if(powerupsUsed <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0039_2000dist_0pwr"), 1); }
		}
		
		if(	(curDistance <    5000.0f) && 
			(distance    >=   5000.0f) &&
			(!tutorial))
		{
			if(coins <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0042_5000dist_0coins"), 1); }
			if(powerupsUsed <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0042_5000dist_0pwr"), 1); }
		}
		
		if(	(curDistance <   10000.0f) && 
			(distance    >=  10000.0f) &&
			(!tutorial))
		{
			if(coins <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0044_10000dist_0coins"), 1); }
			if(powerupsUsed <= 0) { ChallengeManager.instance.AddScore(Entry.Ref("0044_10000dist_0pwr"), 1); }
		}

		if(	(curDistance <    1000.0f)	&& 
			(distance    >=   1000.0f)	&&
			(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0036_1000dist"), 1);	
		}
		else if(	(curDistance <    2500.0f)	&& 
					(distance    >=   2500.0f)	&&
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0037_2500dist"), 1);	
		}
		else if(	(curDistance <    5000.0f)	&& 
					(distance    >=   5000.0f)	&&
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0038_5000dist"), 1);	
		}
		else if(	(curDistance <   10000.0f)	&& 
					(distance    >=  10000.0f)	&&
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0040_10000dist"), 1);
		}
		else if(	(curDistance <   20000.0f)	&& 
					(distance    >=  20000.0f)	&&
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0041_20000dist"), 1);
		}		
	}

	public void AdvanceTuning()
	{
		int index = tuningData.IndexOf(curTuningData);

		if(index + 1 < tuningData.Count)
		{
			TuningDataEntry.CheckForWeightResets();

			GeneratedPlugin.DebugLog("Tuning threshold reached (" + curTuningData.distanceThreshold + "m)... advancing tuning");

			curTuningData = tuningData[index + 1];

			tuningTimeScale = curTuningData.timeScale;
			SetSpeed(lastSpeed, true);
		}
	}
	
	public void SetCoinMultiplier(float val)
	{
		coinMultiplier = val;
	}
	
	public void SetScoreMultiplier(float val)
	{
		scoreMultiplier = val;
		UpdateDebugMultiplier();
	}
	
	public void AddScoreMultiplier(float val)
	{
		SetScoreMultiplier(scoreMultiplier + val);
	}

	private void UpdateDebugMultiplier()
	{
		if(Debug.isDebugBuild && GUIDebugScreen.instance != null)
		{
			GUIDebugScreen.instance.SetMultiplier(scoreMultiplier, permanentMultiplier, Multiplier);
		}
	}

	public float Multiplier
	{
		get
		{
			float multiplier = permanentMultiplier;
			
			if(scoreMultiplier > 0)
			{
				multiplier = scoreMultiplier + permanentMultiplier - 1;
			}

			return multiplier;
		}
	}

	public void AddScore(float s)
	{
		float curScore = score;

		score += (s * Multiplier);

		bool tutorial = IsTutorial();

		if(	(curScore <    25000.0f) && 
			(score    >=   25000.0f) && 
			(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0043_25000score"), 1);	
		}	
		else if(	(curScore <    50000.0f) && 
					(score    >=   50000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0045_50000score"), 1);	
		}
		else if(	(curScore <    100000.0f) && 
					(score    >=   100000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0046_100000score"), 1);	
		}	
		else if(	(curScore <    250000.0f) && 
					(score    >=   250000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0047_250000score"), 1);	
		}	
		else if(	(curScore <    500000.0f) && 
					(score    >=   500000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0048_500000score"), 1);	
		}	
		else if(	(curScore <    1000000.0f) && 
					(score    >=   1000000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0049_1000000score"), 1);	
		}	
		else if(	(curScore <    2000000.0f) && 
					(score    >=   2000000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0050_2000000score"), 1);	
		}	
		else if(	(curScore <    5000000.0f) && 
					(score    >=   5000000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0051_5000000score"), 1);	
		}	
		else if(	(curScore <    10000000.0f) && 
					(score    >=   10000000.0f) && 
					(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0052_10000000score"), 1);	
		}			

		UpdateScoreText();
	}

	public void AddCoin(int t)
	{
		int curCoins = coins;

		coins += t * (int)coinMultiplier;

		UpdateCoinText();

		bool tutorial = IsTutorial();

		if(	(curCoins <    50) && 
			(coins    >=   50) &&
			(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0022_50coins"), 1);	
		}	
		else if((curCoins <    100) && 
				(coins    >=   100) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0023_100coins"), 1);	
		}
		else if((curCoins <    250) && 
				(coins    >=   250) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0024_250coins"), 1);	
		}	
		else if((curCoins <    500) && 
				(coins    >=   500) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0025_500coins"), 1);	
		}
		else if((curCoins <    750) && 
				(coins    >=   750) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0026_750coins"), 1);	
		}	
		else if((curCoins <    1000) && 
				(coins    >=   1000) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0027_1000coins"), 1);	
		}
		else if((curCoins <    2500) && 
				(coins    >=   2500) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0028_2500coins"), 1);	
		}	
		else if((curCoins <    5000) && 
				(coins    >=   5000) &&
				(!tutorial))
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0029_5000coins"), 1);	
		}
	}

	private void UpdateScoreText()
	{
		if(IsTutorial()) {
			GUIHudScreen.instance.scoreText.text = string.Empty;
			return;
		}
		
		GUIHudScreen.instance.scoreText.text = Mathf.RoundToInt(score).ToString("N0");
	}

	private void UpdateCoinText()
	{	
		if(IsTutorial()) {
			GUIHudScreen.instance.coinsText.text = string.Empty;
			return;
		}
		
		GUIHudScreen.instance.coinsText.text = "|" + coins.ToString("N0");
	}

	private void UpdateDistanceText()
	{
		if(Debug.isDebugBuild && GUIDebugScreen.instance != null)
		{
			GUIDebugScreen.instance.SetDistance(distance);
		}
	}
	
	public static bool IsTutorial()
	{
		return (bool) SaveDataInterface.Get("IsTutorialActive");
	}
	
	public static void TutorialComplete()
	{
	// Tutorial complete/skip - Post Session and latest (ended) level completion event
		AnalyticsManager.ReportSession();
		AnalyticsManager.ReportLevel("Tutorial");
		
		GUIHudScreen.instance.ToggleTutorialMode(false);
		instance.ResetScores();
		instance.UpdateCoinText();
		instance.UpdateScoreText();

		SaveDataInterface.Set("IsTutorialActive", false);
		SaveDataInterface.Set("TutorialCheckPoint", 0);
		SaveDataInterface.Save();
	}

	public void UpdateUpgradableChallenges()
	{
		UpdatePowerupLevels();

		bool allOnePoint = true;
		bool allFivePoints = true;
		bool fiveStar = false;
		
		for(int i = 0; i < powerupLevels.Length; i++)
		{
			if(i == (int) PowerupTypes.None ||
			   i == (int) PowerupTypes.DestroyObstacle ||
			   i == (int) PowerupTypes.NUM_SPAWNABLE_POWERUPS ||
			   i == (int) PowerupTypes.CoinValues ||
			   i == (int) PowerupTypes.WeaponsSystem)
			{
				continue;
			}
			
			if(powerupLevels[i] < 1)
			{
				allOnePoint = false;
			}
			
			if(powerupLevels[i] < 5)
			{
				allFivePoints = false;
			}
			
			if(powerupLevels[i] >= 5)
			{
				fiveStar = true;
			}
		}
		
		if(allOnePoint)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0068_all1"), 1);	
		}
		
		if(allFivePoints)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0069_all5"), 1);	
		}
		
		if(fiveStar)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0070_1upgradable5"), 1);	
		}
	}
	
	public static void UpdateShip()
	{
		Dictionary<int, ManagedEntry> d = JsonManager.ManagedEntriesDictionary[typeof(EquippableItem)];

		if(d == null || d.Count == 0) { return; }
		
		int upgraded = 0;
		foreach(KeyValuePair<int, ManagedEntry> pair in d)
		{
			if(InventoryManager.instance.GetItem(pair.Key) != null)
			{
				upgraded++;
			}
		}
		
		if(upgraded >= 2)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0064_2upgradables"), 1);
		}
		
		if(upgraded >= 4)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0065_4upgradables"), 1);
		}
		
		if(upgraded == d.Count)
		{
			ChallengeManager.instance.AddScore(Entry.Ref("0066_allupgradables"), 1);
		}
		
		if(instance != null)
		{
			Pool.Destroy(instance.shipObject);
			for(int i = 0; i < instance.decals.Count; i++)
			{
				Pool.Destroy(instance.decals[i].gameObject);
			}
			instance.decals.Clear();
			
			instance.shipObject = null;
			instance.SetupMenuScene();
		}
	}
	
	private void SetupMenuScene()
	{
		SetupMenuScene(false);
	}
	
	private void SetupMenuScene(bool isStartupScene)
	{
		if(isStartupScene && levelStartObject == null && levelStartPrefab != null)
		{
			Transform t = Pool.Instantiate(levelStartPrefab, Vector3.zero, Quaternion.identity);
			levelStartObject = t.gameObject;
		}
		
		if(menuLoopObject == null && menuLoopPrefab != null)
		{
			Transform t = Pool.Instantiate(menuLoopPrefab, Vector3.zero, Quaternion.identity);
			menuLoopObject = t.gameObject;
		}
		
		if(playerController == null)
		{
			Transform t = Pool.Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
			playerController = t.GetComponent<PlayerController>();
			playerController.transform.parent = null;
			
			foreach (Transform child in playerController.transform)
			{
				bool foundShipDrift = false;
						
				if(child.name == "ShipParent")
				{
					shipParent = child;
					foreach (Transform child2 in child)
					{
						if(child2.name == "ShipDriftParent")
						{
							shipDriftParent = child2;
							foundShipDrift = true;
							break;
						}
					}
					
					if(foundShipDrift)
					{
						break;
					}
				}			
			}
		}
		
		if(shipObject == null)
		{
			int shipId = EquipmentManager.instance.equipmentSlots[slot_ship];
			int decalId = EquipmentManager.instance.equipmentSlots[slot_decal];

			shipItem = (ShipItem)(JsonManager.ManagedEntriesDictionary[typeof(ShipItem)][shipId]);

			Transform shipPrefab = AssetManager.instance.GetAsset<Transform>(shipItem.prefab);

			EquippableItem decalItem = (EquippableItem)(JsonManager.ManagedEntriesDictionary[typeof(EquippableItem)][decalId]);
			
			Transform decalPrefab = AssetManager.instance.GetAsset<Transform>(decalItem.prefab);

			Vector3 newLocalPosition = Vector3.zero;

			newLocalPosition.y = shipItem.yOffset;

			shipParent.localPosition = newLocalPosition;

			Transform t = Pool.Instantiate(shipPrefab, shipDriftParent.transform.position, shipDriftParent.transform.rotation);
			t.parent = shipDriftParent;
			shipObject = t.gameObject;
			
			if(decalPrefab != null)
			{
				foreach (Transform child in t)
				{
					if(child.name.ToLower() == "decal")
					{
						Transform decal = Pool.Instantiate(decalPrefab, child.position, child.rotation);
						decal.localScale = child.localScale;
						decal.parent = child;
						decals.Add(decal);
					}
				}
			}
			
			if(SystemIdentifier.instance.IsLowEndGraphicsDevice())
			{
				foreach (Transform child in t)
				{
					if(child.name == "jets")
					{
						GameObject.Destroy(child.gameObject);
					}
				}
			}
			
			playerController.missilePrefab = AssetManager.instance.GetAsset<Transform>(shipItem.missilePrefab);
			playerController.deathEffectPrefab = AssetManager.instance.GetAsset<Transform>(shipItem.deathEffectPrefab.name);
		}
	}

	private void UpdateCollectingCoins()
	{
		if(collectingCoins)
		{
			coinCollectionTimer += deltaTime;

			if(coinCollectionTimer > 0.5f)
			{
				collectingCoins = false;
				coinsCollected = 0;
				coinCollectionTimer = 0;
			}
		}
	}

	public void CollectedCoin()
	{
		if(!collectingCoins)
		{
			collectingCoins = true;
			coinsCollected = 0;
		}

		coinCollectionTimer = 0;
		
		coinsCollected++;
	}

	public float GetCollectingCoinPitch()
	{
		return collectingCoins ? coinsCollected : 0;
	}

	private void ResetScores()
	{
		score = 0;
		distance = 0;
		coins = 0;
		scoreMultiplier = 0;
		shotsFired = 0;
		shotHits = 0;
		time = 0;

		collectingCoins = false;
		coinsCollected = 0.0f;
		coinCollectionTimer = 0.0f;

		autoPilotsUsed = 0;
		coinCollectorUsed = 0;
		obstaclesDestroyed = 0;
		targetsHit = 0;
		cloakingDevicesUsed = 0;
		multipliersUsed = 0;
		superCoinsUsed = 0;
		powerupsUsed = 0;
		autoRepairsUsed = 0;
		permanentMultiplier = (float) SaveDataInterface.Get("Multiplier");
		
		UpdateScoreText();
		UpdateDistanceText();
		UpdateCoinText();
	}

	private void ChallengeCompleted(ChallengeEntry entry)
	{
		int numChallengesCompleted = ChallengeManager.instance.GetNumberCompleted();
		
		GUIChallengeNotificationScreen.instance.ShowNotification(Util.GetLocalizedString(entry.headingEntry));
		AnalyticsManager.GlobalEvent("Objective", entry.displayName);
		AnalyticsManager.LevelAndSessionEvent("Objective Completed", entry.displayName);
		AnalyticsManager.LevelAndSessionCounter("Objectives Complete", numChallengesCompleted);
		
		GeneratedPlugin.DebugLog("Challenge completed: " + entry.displayName);

		permanentMultiplier = 1.0f + (numChallengesCompleted * 0.5f);

		SaveDataInterface.Set("Multiplier", permanentMultiplier);
	}

	private void ChallengeUpdated(ChallengeEntry entry, int score)
	{
		
	}

	public void LogPowerup(PowerupTypes t)
	{
		switch(t)
		{
		case PowerupTypes.AutoPilot:
			autoPilotsUsed++;
			powerupsUsed++;
			break;
		case PowerupTypes.CoinCollector:
			coinCollectorUsed++;
			powerupsUsed++;
			break;
		case PowerupTypes.CloakingDevice:
			cloakingDevicesUsed++;
			powerupsUsed++;
			break;
		case PowerupTypes.Multiplier:
			multipliersUsed++;
			powerupsUsed++;
			break;
		case PowerupTypes.SuperCoin:
			superCoinsUsed++;
			powerupsUsed++;
			break;
		default:
			break;
		}
	}
	
	public void LightSpeed()
	{
		if(lightSpeedPowerups > 0) { lightSpeedPowerups--; }

		int totalLights = (int) SaveDataInterface.Get("TotalLightSpeeds");
		totalLights++;
		SaveDataInterface.Set("TotalLightSpeeds", totalLights);
		
		AnalyticsManager.LevelAndSessionEvent("UtilityUsed.LightSpeed","1");	
		
		ChallengeManager.instance.AddScore(Entry.Ref("0084_usedlightspeed"), 1);
		InventoryManager.instance.SetItemCount(LightSpeedID, lightSpeedPowerups);
		SaveDataInterface.Save();

		playerController.AddPowerup(new PowerupLightSpeed());
	}

	public void WarpSpeed()
	{
		if(warpSpeedPowerups > 0) { warpSpeedPowerups--; }

		int totalWarps = (int) SaveDataInterface.Get("TotalWarpSpeeds");
		totalWarps++;
		SaveDataInterface.Set("TotalWarpSpeeds", totalWarps);

		AnalyticsManager.LevelAndSessionEvent("UtilityUsed.WarpSpeed","1");	
		
		ChallengeManager.instance.AddScore(Entry.Ref("0085_usedwarpspeed"), 1);
		InventoryManager.instance.SetItemCount(WarpSpeedID, warpSpeedPowerups);
		SaveDataInterface.Save();
		
		playerController.AddPowerup(new PowerupWarpSpeed());
	}

	public bool CanAutoRepair()
	{
		return autoRepairPowerups > 0 && autoRepairsUsed < 2 && !IsTutorial();
	}
	
	public void AutoRepair()
	{
		autoRepairsUsed++;

		if(autoRepairPowerups > 0) { autoRepairPowerups--; }

		int autoRepairs = (int) SaveDataInterface.Get("TotalAutoRepairs");
		autoRepairs++;
		SaveDataInterface.Set("TotalAutoRepairs", autoRepairs);

		AnalyticsManager.LevelAndSessionEvent("UtilityUsed.AutoRepair", autoRepairsUsed.ToString());

		ChallengeManager.instance.AddScore(Entry.Ref("0083_usedautorepair"), 1);

		InventoryManager.instance.SetItemCount(AutoRepairID, autoRepairPowerups);
		SaveDataInterface.Save();
	}

	private void UpdatePowerupLevels()
	{
		validPowerups.Clear();
		
		if(powerupLevels == null)
		{
			powerupLevels = new int[(int)PowerupTypes.NUM_POWERUPS];
		}
		
		canSpawnPowerups = false;
		
		for(int i = 0; i < powerupLevels.Length; i++)
		{
			PowerupTypes t = (PowerupTypes) i;
			
			if(t == PowerupTypes.DestroyObstacle)
			{
				continue;
			}
			
			bool valid = true;
			
			switch(t)
			{
			case PowerupTypes.AutoPilot:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(AutoPilotID);
				break;
			case PowerupTypes.SuperCoin:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(SuperCoinID);
				break;
			case PowerupTypes.Multiplier:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(MultiplierID);
				break;
			case PowerupTypes.CloakingDevice:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(CloakingDeviceID);
				break;
			case PowerupTypes.CoinCollector:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(CoinCollectorID);
				break;
			case PowerupTypes.CoinValues:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(CoinValuesID);
				valid = false;
				break;
			case PowerupTypes.WeaponsSystem:
				powerupLevels[i] = InventoryManager.instance.GetUpgradableItemLevel(WeaponsSystemID);
				valid = false;
				break;
			default:
				valid = false;
				break;
			}
			
			if(valid)
			{
				if(!canSpawnPowerups)
				{
					canSpawnPowerups = powerupLevels[i] > 0;
				}
				
				if(powerupLevels[i] > 0)
				{
					validPowerups.Add(t);
				}
			}
		}
	}

	private void ToggleMenuLoop(bool on, Transform parent)
	{
		if(parent.name.EndsWith("MenuLoop"))
		{
			if(on)
			{				
				parent.animation[parent.animation.clip.name].time = animDeltaTime;

				parent.animation.Play(parent.animation.clip.name);
			}
			else
			{
				parent.animation.Stop(parent.animation.clip.name);
			}
		}
		else
		{
			foreach (Transform child in parent)
			{
				ToggleMenuLoop(on, child);
			}
		}
	}
	
	private void SetupGameplay()
	{
		SetupMenuScene();

		curTuningData = tuningData[0];
		tuningTimeScale = curTuningData.timeScale;
		Time.timeScale = curTuningData.timeScale;

		ResetScores();
		
		UpdatePowerupLevels();

		if(LevelGenerator.instance != null)
		{
			LevelGenerator.instance.ClearLevel();
			LevelGenerator.instance.GenerateLevel(IsTutorial(), (int) SaveDataInterface.Get("HighDistance"), leaderboardScores);
			if(IsTutorial()) { AnalyticsManager.LevelAndSessionEvent("TutorialCheckpoint", "0"); }
		}

		autoRepairPowerups = InventoryManager.instance.GetItemCount(AutoRepairID);
		lightSpeedPowerups = InventoryManager.instance.GetItemCount(LightSpeedID);
		warpSpeedPowerups = InventoryManager.instance.GetItemCount(WarpSpeedID);
	}

	private void PlayerAuthenticated()
	{
		refreshScores = true;
	}

	private void LeaderboardScoresLoaded(List<GameCenterScore> scores)
	{
		leaderboardScores.Clear();

		for(int i = 0; i < scores.Count; i++)
		{
			LeaderboardScoreData data = new LeaderboardScoreData();
			data.name = scores[i].alias;
			data.score = (int) scores[i].value;
			leaderboardScores.Add(data);
		}

		leaderboardScores.Sort(SortLeaderboardScoreData);
	}

	private static int SortLeaderboardScoreData(LeaderboardScoreData a, LeaderboardScoreData b)
	{
		return (int) (a.score - b.score);
	}
	
	private void CurrencyUpdated()
	{
		UpdateStats();
	}

	public void HideBannerAd()
	{
	}
	
	public void ShowBannerAd()
	{
	}

	private void PlayMenuMusic()
	{
		if(isPlayingMenuMusic) { return; }

		if (!iOSMusicManager.iPodIsMusicPlaying && !iOSMusicManager.mediaPlayerIsPlaying &&
		    GlobalSounds.instance != null && GlobalSounds.instance.mainMenuLoop != null && iOSMusicManager.instance != null)
		{
			iOSMusicManager.instance.TriggerChange(GlobalSounds.instance.mainMenuLoop, 1, 4.25f, PlayerPrefs.GetFloat("Music Volume", 1.0f), true);
		}

		isPlayingMenuMusic = true;
		isPlayingGameplayMusic = false;
	}
	
	private void PlayGameplayMusic()
	{
		if(isPlayingGameplayMusic) { return; }

		if (!iOSMusicManager.iPodIsMusicPlaying && !iOSMusicManager.mediaPlayerIsPlaying &&
		    GlobalSounds.instance != null && GlobalSounds.instance.inGameMusicLoop != null 
		    && GlobalSounds.instance.inGameMusicLoop.Length > 0 && iOSMusicManager.instance != null)
		{
			AudioClip clip = GlobalSounds.instance.inGameMusicLoop[Random.Range(0, GlobalSounds.instance.inGameMusicLoop.Length)];
			iOSMusicManager.instance.TriggerChange(clip, 1, 0.25f, PlayerPrefs.GetFloat("Music Volume", 1.0f), true);
		}

		isPlayingMenuMusic = false;
		isPlayingGameplayMusic = true;
	}
	
	private void EnterState()
	{
		switch(state)
		{
			case GameState.Startup:
				ElapsedTimeTracker.LogTime("GameManager.Startup.Start");
				PlayerPrefs.SetInt("IsStartup", 0);
				
				Input.multiTouchEnabled = false;
				SimpleInventoryManager.CurrencyUpdated += new Action(CurrencyUpdated);
				ChallengeManager.challengeCompleted += new ChallengeManager.ChallengeCompleted(ChallengeCompleted);
				ChallengeManager.challengeUpdated += new ChallengeManager.ChallengeUpdated(ChallengeUpdated);
				UpgradableItemEntry.UpgradableItemPurchased += UpdateUpgradableChallenges;
				break;
			case GameState.IntroCutscene:
			{
				cameraController.cutsceneMode = true;
				cameraController.animation["CameraIntroCutscene"].time = 0;
				playerController.animation["PlayerIntroCutscene"].time = 0;
				cameraController.animation.Play("CameraIntroCutscene");
				playerController.animation.Play("PlayerIntroCutscene");
				PlayMenuMusic();
				break;
			}
			case GameState.Menu:
				PlayMenuMusic();
				refreshScores = true;
				
				if(levelStartObject != null)
				{
					Pool.Destroy(levelStartObject, levelStartPrefab);
					levelStartObject = null;
				}
				
				SetupMenuScene();
				
				if(playerController != null)
				{
					playerController.animation["PlayerMenuLoop"].time = animDeltaTime;
					playerController.animation.Play("PlayerMenuLoop");
				}
				
				if(cameraController != null)
				{
					cameraController.animation["CameraMenuLoop"].time = animDeltaTime;
					cameraController.animation.Play("CameraMenuLoop");
				}
				
				if(menuLoopObject != null)
				{
					ToggleMenuLoop(true, menuLoopObject.transform);
				}

				if(Debug.isDebugBuild)
				{
					UpdateDebugMultiplier();

					if(GUIDebugScreen.instance != null)
					{
						GUIDebugScreen.instance.SetSpeeds(-1, -1, timeScale);
					}
				}
				animDeltaTime = 0;
				GUIMainScreen.instance.SetEnabled(true);
				LevelGenerator.instance.ClearLevel();
				ShowBannerAd();
				
				ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.MainMenu);
				break;
			case GameState.MenuToGameplay:
			{
				SetupGameplay();
				
				cameraController.cutsceneMode = true;
				if(cameraController.animation["CameraMenuToGameplayCutscene"] != null)
				{
					cameraController.animation["CameraMenuToGameplayCutscene"].time = 0;
					cameraController.animation.Play("CameraMenuToGameplayCutscene");
					playerController.animation["PlayerMenuToGameplayCutscene"].time = 0;
					playerController.animation.Play("PlayerMenuToGameplayCutscene");
				}
				else
				{
					nextState = GameState.GameplayWarmup;
				}
				break;
			}
			case GameState.RestartToGameplay:
				playerController.SetState(PlayerState.Invalid);
				SetupGameplay();
				GUIFadeScreen.instance.ActivateWhiteFade(true, 0.3f);
				break;
			case GameState.GameplayWarmup:
				PlayGameplayMusic();
				playerController.SetState(PlayerState.Spawning);
				GUIFadeScreen.instance.ActivateWhiteFade(true, 0.0f);
				
				if(IsTutorial())
				{
					GUIFadeScreen.instance.ToggleTutorialImage(true);
				}

				GUIHudScreen.instance.ToggleTutorialMode(IsTutorial());
				if(IsTutorial()) { AnalyticsManager.LevelAndSessionEvent("TutorialCheckpointReached", "0"); }
				GUIHudScreen.instance.SetEnabled(true);
				break;
			case GameState.Gameplay:
			{
				
				CleanupMenuLoopFX();

				//Tutorials Enabled - Post Global "Tutorial Enabled" True
				bool isTutorial = IsTutorial();
				AnalyticsManager.GlobalAndSessionEvent("Tutorial Enabled", isTutorial.ToString());

				//Ships Used - Post level "ShipUsed"
				AnalyticsManager.LevelAndSessionEvent("ShipUsed", shipItem.displayName);
				
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				
				UpdateDebugMultiplier();
				
				if(menuLoopObject != null)
				{
					Pool.Destroy(menuLoopObject, menuLoopPrefab);
					menuLoopObject = null;
				}
				
				GUIHudScreen.instance.ToggleShockwave(true);
				
				SetSpeed(lastSpeed, true);
				playerController.SetState(PlayerState.Active);
				
				time = 0;
				break;
			}
			case GameState.Paused:
				UpdateStats();
				GUIPauseScreen.instance.Setup();
				GUIHudScreen.instance.Pause();			
				GUIPauseScreen.instance.SetEnabled(true);
				playerController.TogglePaused(true);
				break;
			case GameState.Resuming:
				GUIResumeScreen.instance.SetEnabled(true);
				break;
			case GameState.ResultsScreen:
				ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.WillShowPlayerResults);
				GUIHudScreen.instance.SetEnabled(false);
				GUIResultsScreen.instance.SetEnabled(true);
				break;
			case GameState.TutorialRestart:
				GUIHudScreen.instance.ActivateTutorial(Entry.Ref("0007_tutxtrestart"));
				break;
			default:
				break;
		}
	}
	
	private void ExitState()
	{
		switch(state)
		{
			case GameState.Startup:
				UpdateStats();
				ElapsedTimeTracker.LogTime("GameManager.Startup.Done");
				break;
			case GameState.StartupDelay:
				ElapsedTimeTracker.LogTime("GameManager.StartupDelay.Done");
				break;
			case GameState.Paused:
				GUIPauseScreen.instance.SetEnabled(false);
				playerController.TogglePaused(false);
				break;
			case GameState.Resuming:
				GUIHudScreen.instance.UnPause();
				break;
			case GameState.IntroCutscene:
				cameraController.animation.Stop("CameraIntroCutscene");
				playerController.animation.Stop("PlayerIntroCutscene");
				break;
			case GameState.Menu:
				if(playerController != null)
				{
					playerController.animation.Stop("PlayerMenuLoop");
				}

				if(cameraController != null)
				{
					cameraController.animation.Stop("CameraMenuLoop");
				}
				if(menuLoopObject != null)
				{
					ToggleMenuLoop(false, menuLoopObject.transform);
				}
				HideBannerAd();
				break;
			case GameState.Gameplay:
				GUIHudScreen.instance.ToggleShockwave(false);
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				break;
			case GameState.MenuToGameplay:
			{
				if(playerController != null)
				{
					playerController.animation.Stop("PlayerMenuToGameplayCutscene");
				}
				
				if(cameraController != null)
				{
					cameraController.animation.Stop("CameraMenuToGameplayCutscene");
				}
				break;
			}
			case GameState.GameplayWarmup:
				
				inputManager.Reset();
				playerController.Reset();
				playerController.Update();
				cameraController.resetImmediately = true;
				cameraController.cutsceneMode = false;
				
				if(!IsTutorial())
				{
					headStartButtonsEnabled = true;
					
					GUIHudScreen.instance.ActivateLightSpeedButton(lightSpeedPowerups);
					GUIHudScreen.instance.ActivateWarpSpeedButton(warpSpeedPowerups);

					
				}
				GUIFadeScreen.instance.ActivateWhiteFade(false, 1.0f);
				break;
			case GameState.ResultsScreen:
				GUIResultsScreen.instance.SetEnabled(false);
				break;
			case GameState.TutorialRestart:
				GUIHudScreen.instance.DeactivateTutorial();
				break;
			default:
				break;
		}
	}

	void Update()
	{
		if(refreshAchievements)
		{
			refreshAchievements = false;
		}
		
		if(timeSinceLastInterstitial != -1.0f)
		{
			timeSinceLastInterstitial += Time.deltaTime;
		}
		
		if(timeScaleHack != lastTimeScaleHack)
		{
			tuningTimeScale = timeScaleHack;
			lastTimeScaleHack = timeScaleHack;
		}
		
		if(state != nextState)
		{
			GeneratedPlugin.DebugLog("GameState: " + state + " => " + nextState);
			
			ExitState();
			state = nextState;
			stateTimer = 0.0f;
			EnterState();
		}
		else
		{
			stateTimer += Time.deltaTime;
			
			switch(state)
			{
				case GameState.Startup:
					if(MasterObject.initialized)
					{
						if(ProgressionSpawner.instance.finishedSpawning)
						{
							tuningDataRaw = (TuningData)JsonManager.JsonData["assets/template/resources/tuning_data.json.txt"];
							
							MasterObject.localized = tuningDataRaw.localized;
							
							for(int i = 0; i < tuningDataRaw.tuningData.Length; i++)
							{
								tuningData.Add(tuningDataRaw.tuningData[i]);
							}
	
							if(PlayerPrefs.GetInt("FailedToLoadOnLastAttempt", 0) == 1 &&
							   PlayerPrefs.GetInt("LowMemoryWarning", 0) == 1 &&
							   SystemIdentifier.instance.IsLowMemoryDevice())
							{
								PlayerPrefs.SetInt("LowMemoryWarning", 0);
								LowMemoryWarning(string.Empty, true);
							}

							//work around for a patch we had out where the orientation for a new player was improperly stored
							//need this update to fix the problem.
							if(PlayerPrefs.GetInt("TutorialOrientationUpdate", 0) == 0)
							{
								PlayerPrefs.SetInt("TutorialOrientationUpdate", 1);
								
								SaveDataInterface.Set("IsTutorialActive", true);
								SaveDataInterface.Set("TutorialCheckPoint", 0);
								SaveDataInterface.Save();
							}

							// Session Start
							AnalyticsManager.SessionStart();
							
							SetupMenuScene(true);

							playerController.SetState(PlayerState.Menu);
							
							ElapsedTimeTracker.LogTime("GameManager.SceneSetup.Done");
							
							if(GUIInitializer.instance != null)
							{
								GUIInitializer.instance.Initialize();
							}
							
							nextState = GameState.StartupDelay;
						}
					}
					break;
				case GameState.StartupDelay:
					if(stateTimer > 0.5f)
					{	
						if(GUIInitializer.instance == null || GUIInitializer.instance.areListsInitialized)
						{
							ElapsedTimeTracker.LogTime("GameManager.GUIInitializer.Initialized!");
							if(Postloader.instance != null) { Postloader.instance.Deactivate(); }
							
							PlayerPrefs.SetInt("IsStartup", 1);
							
							ElapsedTimeTracker.Dump();
							
							refreshAchievements = true;
							
							if(skipIntroCutscene && GeneratedBuild.type != BuildType.Dev)
							{
								nextState = GameState.Menu;
							}
							else
							{
								nextState = GameState.IntroCutscene;
							}
						}
					}
					break;
				case GameState.Menu:
					break;
				case GameState.IntroCutscene:
				{
					float t = playerController.animation["PlayerIntroCutscene"].time;

					float l = playerController.animation["PlayerIntroCutscene"].length;
					if(t >= l)
					{
						nextState = GameState.Menu;

						animDeltaTime = (t - l);
		
						Update();
					}
					break;
				}
				case GameState.MenuToGameplay:
					if(!playerController.animation.IsPlaying("PlayerMenuToGameplayCutscene"))
					{
						nextState = GameState.GameplayWarmup;
					}
					break;
				case GameState.GameplayWarmup:
					if(IsTutorial())
					{
						if(stateTimer > 7.0f)
						{
							nextState = GameState.Gameplay;
						}	
					}
					else
					{
						if(stateTimer > 1.0f)
						{
							nextState = GameState.Gameplay;
						}
					}
					break;
				case GameState.RestartToGameplay:
					if(GUIFadeScreen.instance.alpha == 1.0f)
					{
						nextState = GameState.GameplayWarmup;
					}
					break;
				case GameState.Gameplay:
					
					time += Time.deltaTime;

					if(headStartButtonsEnabled && time > 5.0f)
					{
						GUIHudScreen.instance.DeactivateHeadStartButtons();
						headStartButtonsEnabled = false;
					}
					
					UpdateCollectingCoins();
					inputManager.DoUpdate();
					break;
				case GameState.Dead:
					
					if(stateTimer > 2.5f)
					{
						if(IsTutorial())
						{
							nextState = GameState.TutorialRestart;
						}
						else
						{
							nextState = GameState.ResultsScreen;
						}
					}
					break;
				case GameState.TutorialRestart:
					if(stateTimer > 3.0f)
					{						
						SetupGameplay();
						nextState = GameState.GameplayWarmup;
					}
					break;
				default:
					break;
			}
		}
	}
	
	public bool IsMenu()
	{
		return state == GameState.Menu;
	}

	public bool IsGameplay()
	{
		return state == GameState.Gameplay;
	}

	public bool IsPaused()
	{
		return state == GameState.Paused || state == GameState.Resuming;
	}
	
	public void StartGame()
	{
		if(state == GameState.Menu)
		{
			nextState = GameState.MenuToGameplay;			
		}
		else if(state == GameState.Paused || state == GameState.ResultsScreen)
		{
			nextState = GameState.RestartToGameplay;
		}
	}

	public void PauseGame()
	{
		if(state == GameState.Gameplay && playerController != null &&
		   playerController.state != PlayerState.Dying && playerController.state != PlayerState.Dead)
		{
			nextState = GameState.Paused;
		}
	}

	public void UnPauseGame()
	{
		if(state == GameState.Paused)
		{
			nextState = GameState.Resuming;
		}
	}

	public void ResumeGame()
	{
		if(state == GameState.Resuming)
		{
			nextState = GameState.Gameplay;
		}
	}

	public void GotoMainMenu()
	{
		if(state == GameState.ResultsScreen || state == GameState.Paused)
		{
			nextState = GameState.Menu;
			CreateMenuLoopFX();
		}
		
		playerController.SetState(PlayerState.Menu);
	}

	public void Dying()
	{
		if(state == GameState.Dying || nextState == GameState.Dying)
		{
			return;
		}
	}
	
	public void Dead()
	{
		if(state == GameState.Dead || nextState == GameState.Dead)
		{
			return;
		}
		
		bool tutorial = IsTutorial();

		GeneratedPlugin.DebugLog("Dead, isTutorial: " + tutorial);
		
		if(tutorial)
		{
			// Tutorial complete/skip - Post Session and latest (ended) level completion event
			AnalyticsManager.ReportSession();
			AnalyticsManager.ReportLevel("Tutorial");
			GUIHudScreen.instance.DeactivateTutorial();
		}
		else
		{
			int roundedScore = Mathf.RoundToInt(score);
			int roundedDistance = Mathf.RoundToInt(distance);

			int highScore = (int) SaveDataInterface.Get("HighScore");
			int highDistance = (int) SaveDataInterface.Get("HighDistance");
			int highCoins = (int) SaveDataInterface.Get("HighCoins");

			bool isNewHighScore = false;
			bool isNewHighDistance = false;
			
			if(score > highScore)
			{
				isNewHighScore = true;

				// new hi-score, record it
				SaveDataInterface.Set("HighScore", roundedScore);
			}

			if(distance > highDistance)
			{
				isNewHighDistance = true;

				// new best distance, record it
				SaveDataInterface.Set("HighDistance", roundedDistance);
			}

			if(isNewHighScore && distance > tuningDataRaw.askForReviewDistanceThreshold)
			{
				ReviewManager.AskForReview();
			}
			
			if(coins > highCoins)
			{
				SaveDataInterface.Set("HighCoins", coins);
			}
			
			StatManager.UpdateStat(Stat.LastRun_Score, roundedScore.ToString("N0"));
			StatManager.UpdateStat(Stat.LastRun_Distance, roundedDistance.ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")));
			StatManager.UpdateStat(Stat.LastRun_Coins, coins.ToString("N0"));
			
			InventoryManager.instance.baseCurrency += coins;
			
			SaveDataInterface.Set("TotalCoins", (int) SaveDataInterface.Get("TotalCoins") + coins);
			SaveDataInterface.Set("TotalScore", (int) SaveDataInterface.Get("TotalScore") + roundedScore);
			SaveDataInterface.Set("TotalDistance", (int) SaveDataInterface.Get("TotalDistance") + roundedDistance);
			SaveDataInterface.Set("TotalGames", (int) SaveDataInterface.Get("TotalGames") + 1);
			SaveDataInterface.Set("TotalShotsFired", (int) SaveDataInterface.Get("TotalShotsFired") + shotsFired);
			SaveDataInterface.Set("TotalShotsHit", (int) SaveDataInterface.Get("TotalShotsHit") + shotHits);
			SaveDataInterface.Set("TotalAutoPilots", (int) SaveDataInterface.Get("TotalAutoPilots") + autoPilotsUsed);
			SaveDataInterface.Set("TotalCoinCollectors", (int) SaveDataInterface.Get("TotalCoinCollectors") + coinCollectorUsed);
			SaveDataInterface.Set("TotalObstaclesDestroyed", (int) SaveDataInterface.Get("TotalObstaclesDestroyed") + obstaclesDestroyed);
			SaveDataInterface.Set("TotalTargetsHit", (int) SaveDataInterface.Get("TotalTargetsHit") + targetsHit);
			SaveDataInterface.Set("TotalCloakingDevices", (int) SaveDataInterface.Get("TotalCloakingDevices") + cloakingDevicesUsed);
			SaveDataInterface.Set("TotalMultipliers", (int) SaveDataInterface.Get("TotalMultipliers") + multipliersUsed);
			SaveDataInterface.Set("TotalSuperCoins", (int) SaveDataInterface.Get("TotalSuperCoins") + superCoinsUsed);
			SaveDataInterface.Set("TotalPowerups", (int) SaveDataInterface.Get("TotalPowerups") + powerupsUsed);
			SaveDataInterface.Set("TotalTime", (float) SaveDataInterface.Get("TotalTime") + time);
			
			if(isNewHighScore)
			{
				GeneratedPlugin.DebugLog("End of Run: New High Score " + roundedScore + " (was: " + highScore + ")");
			}
			else if (isNewHighDistance)
			{
				GeneratedPlugin.DebugLog("End of Run: New Best Distance" + roundedDistance + " (was: " + highDistance + ")");
			}
			else
			{
				GeneratedPlugin.DebugLog ("End of Run: Failed to improve");
			}

			UpdateStats();
			
			GUIResultsScreen.lastDistance = roundedDistance;
			
			//Log total distance travelled.
			AnalyticsManager.LevelCounter("Level", roundedDistance);
			
			//Log distance for session.
			AnalyticsManager.LevelAndSessionCounter("Score", roundedScore);
			AnalyticsManager.LevelAndSessionCounter("Distance", roundedDistance);
			AnalyticsManager.LevelAndSessionCounter("Coins", coins);
			AnalyticsManager.LevelAndSessionCounter("Multiplier", Mathf.RoundToInt((float) SaveDataInterface.Get("Multiplier")));
			
			AnalyticsManager.LevelAndSessionCounter("Shots", shotsFired);
			AnalyticsManager.LevelAndSessionCounter("TargetsHit", shotHits);
			AnalyticsManager.LevelAndSessionCounter("Accuracy", shotsFired > 0 ? Mathf.RoundToInt((float) shotHits / (float) shotsFired * 100f) : 0);
			AnalyticsManager.LevelAndSessionCounter("WallsDestroyed", obstaclesDestroyed);
			
			AnalyticsManager.LevelAndSessionEvent("PowerupUsed.AutoPilot", autoPilotsUsed.ToString());
			AnalyticsManager.LevelAndSessionEvent("PowerupUsed.SuperCoin", superCoinsUsed.ToString());
			AnalyticsManager.LevelAndSessionEvent("PowerupUsed.TractorBeam", coinCollectorUsed.ToString());
			AnalyticsManager.LevelAndSessionEvent("PowerupUsed.CloakingDevice", cloakingDevicesUsed.ToString());
			AnalyticsManager.LevelAndSessionEvent("PowerupUsed.ScoreMultiplier", multipliersUsed.ToString());
			
			GUIResultsScreen.instance.Setup(isNewHighScore, isNewHighDistance);
		}
		
		nextState = GameState.Dead;
	}
	
	public void SaveDataDeleted()
	{
		GeneratedPlugin.DebugLog("GameManager: delete");

		permanentMultiplier = 1;
		UpdateStats();
	}
	
	public void UpdateStats()
	{
		int totalShotsHit = (int) SaveDataInterface.Get("TotalShotsHit");
		int coins = InventoryManager.instance.baseCurrency;
		float multiplier = (float) SaveDataInterface.Get("Multiplier");
		int highScore = (int) SaveDataInterface.Get("HighScore");
		int highDistance = (int) SaveDataInterface.Get("HighDistance");
		int highCoins = (int) SaveDataInterface.Get("HighCoins");
		int numGames = (int) SaveDataInterface.Get("TotalGames");
		int totalScore = (int) SaveDataInterface.Get("TotalScore");
		int totalDistance = (int) SaveDataInterface.Get("TotalDistance");
		int totalCoins = (int) SaveDataInterface.Get("TotalCoins");
		int totalShotsFired = (int)SaveDataInterface.Get("TotalShotsFired");
		float totalAccuracy = (totalShotsFired > 0) ? (((float) totalShotsHit / (float) totalShotsFired) * 100.0f) : 0;
		int totalAutoPilots = (int) SaveDataInterface.Get("TotalAutoPilots");
		int totalCoinCollectors = (int) SaveDataInterface.Get("TotalCoinCollectors");
		int totalObstaclesDestroyed = (int) SaveDataInterface.Get("TotalObstaclesDestroyed");
		int totalTargetsHit = (int) SaveDataInterface.Get("TotalTargetsHit");
		int totalCloakingDevices = (int) SaveDataInterface.Get("TotalCloakingDevices");
		int totalMultipliers = (int) SaveDataInterface.Get("TotalMultipliers");
		int totalSuperCoins = (int) SaveDataInterface.Get("TotalSuperCoins");
		int totalPowerups = (int) SaveDataInterface.Get("TotalPowerups");
		float totalTime = (float) SaveDataInterface.Get("TotalTime");
		int autoRepair = (int) SaveDataInterface.Get("TotalAutoRepairs");
		int lightSpeed = (int) SaveDataInterface.Get("TotalLightSpeeds");
		int warpSpeed = (int) SaveDataInterface.Get("TotalWarpSpeeds");
		
		int totalAverageScore = (numGames > 0.0f) ? totalScore / numGames : 0;
		int totalAverageDistance = (numGames > 0.0f) ? totalDistance / numGames : 0;
		int totalAverageCoins = (numGames > 0.0f) ? totalCoins / numGames : 0;

		TimeSpan span = TimeSpan.FromSeconds(Convert.ToDouble(totalTime));
									
		string curSeconds = span.Seconds.ToString("N0");
		string curMinutes = span.Minutes.ToString("N0");
		string curHours = span.Hours.ToString("N0");
		string curDays = span.Days.ToString("N0");

		string totalTimeString = string.Empty;
		
		if(span.TotalHours > 1.0f)
		{
			totalTimeString = curHours + "h " + curMinutes + "m " + curSeconds + "s";
			
			if(span.TotalDays > 1.0f)
			{
				totalTimeString = curDays + "d " + curHours + "h " + curMinutes + "m";
			}
		}
		else
		{
			totalTimeString = curMinutes + " " + Util.GetLocalizedString(Entry.Ref("0103_minutes")) + " " + curSeconds + " " + Util.GetLocalizedString(Entry.Ref("0104_seconds"));
		}
		
		StatManager.UpdateStat(Stat.Coins, coins.ToString("N0"));
		StatManager.UpdateStat(Stat.Multiplier, multiplier.ToString("N1") + "x");
		StatManager.UpdateStat(Stat.Version, GeneratedBuild.svnRevision.ToString());
		
		StatManager.UpdateStat(Stat.BestRun_Score, highScore.ToString("N0"));
		StatManager.UpdateStat(Stat.BestRun_Distance, highDistance.ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")));
		StatManager.UpdateStat(Stat.BestRun_Coins, highCoins.ToString("N0"));

		StatManager.UpdateStat(Stat.Total_Games, numGames.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_Distance, totalDistance < 100000 ? totalDistance.ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")) : (totalDistance / 1000.0f).ToString("N1") + Util.GetLocalizedString(Entry.Ref("7a033b0d")));
		StatManager.UpdateStat(Stat.Total_Coins, totalCoins.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_Shots, totalShotsFired.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_Accuracy, totalShotsFired > 0 ? totalAccuracy.ToString("N0") + "%" : "-");
		StatManager.UpdateStat(Stat.Total_Time, totalTimeString);
		StatManager.UpdateStat(Stat.Total_AutoPilots, totalAutoPilots.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_CoinCollectors, totalCoinCollectors.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_CloakingDevices, totalCloakingDevices.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_Multipliers, totalMultipliers.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_ObstaclesDestroyed, totalObstaclesDestroyed.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_TargetsHit, totalTargetsHit.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_SuperCoins, totalSuperCoins.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_Powerups, totalPowerups.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_AutoRepair, autoRepair.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_LightSpeed, lightSpeed.ToString("N0"));
		StatManager.UpdateStat(Stat.Total_WarpSpeed, warpSpeed.ToString("N0"));

		StatManager.UpdateStat(Stat.Average_Score, totalAverageScore.ToString("N0"));
		StatManager.UpdateStat(Stat.Average_Distance, totalAverageDistance < 100000 ? totalAverageDistance.ToString("N0") + Util.GetLocalizedString(Entry.Ref("d_28b3bd70")) : (totalAverageDistance / 1000.0f).ToString("N1") + Util.GetLocalizedString(Entry.Ref("7a033b0d")));
		StatManager.UpdateStat(Stat.Average_Coins, totalAverageCoins.ToString("N0"));
	}
	
	public void GetWeaponSystemsValues(out int maxAtOnce, out float multiplier)
	{
		int weaponsLevel = GetPowerupLevel(PowerupTypes.WeaponsSystem);
		
		maxAtOnce = 1;
		multiplier = 1.0f;
		
		switch(weaponsLevel)
		{
			case 1:
				maxAtOnce = 2;
				multiplier = 1.0f;
				break;
			case 2:
				maxAtOnce = 2;
				multiplier = 1.5f;
				break;
			case 3:
				maxAtOnce = 3;
				multiplier = 1.5f;
				break;
			case 4:
				maxAtOnce = 3;
				multiplier = 2.0f;
				break;
			case 5:
				maxAtOnce = 4;
				multiplier = 2.0f;
				break;
			default:
				break;
		} 
	}
	
	public void GetCoinValues(out float smallWeight, out float mediumWeight)
	{	
		int coinLevel = GetPowerupLevel(PowerupTypes.CoinValues);
		smallWeight = 100;
		mediumWeight = 0;
		
		switch(coinLevel)
		{
			case 1:
				if(distance >= 2000)
				{
					smallWeight = 50;
					mediumWeight = 0;
				}
				else
				{
					smallWeight = 100;
					mediumWeight = 0;
				}
				break;
			case 2:
				if(distance >= 1000)
				{
					smallWeight = 50;
					mediumWeight = 50;
				}
				else
				{
					smallWeight = 100;
					mediumWeight = 0;
				}
				break;
			case 3:
				if(distance >= 3000)
				{
					smallWeight = 33;
					mediumWeight = 33;
				}
				else if(distance >= 1000)
				{
					smallWeight = 50;
					mediumWeight = 50;
				}
				else
				{
					smallWeight = 100;
					mediumWeight = 0;
				}
				break;
			case 4:
				if(distance >= 2500)
				{
					smallWeight = 33;
					mediumWeight = 33;
				}
				else if(distance >= 1000)
				{
					smallWeight = 50;
					mediumWeight = 50;
				}
				else
				{
					smallWeight = 100;
					mediumWeight = 0;
				}
				break;
			case 5:
				if(distance >= 2000)
				{
					smallWeight = 33;
					mediumWeight = 33;
				}
				else if(distance >= 1000)
				{
					smallWeight = 50;
					mediumWeight = 50;
				}
				else
				{
					smallWeight = 100;
					mediumWeight = 0;
				}
				break;					
			default:
				break;
		}
	}
	
	public static void LowMemoryWarning(string error)
	{
		LowMemoryWarning(error, false);
	}
	
	public static void LowMemoryWarning(string error, bool isBootUpWarning)
	{
		if(!hasDisplayedMemoryWarning && SystemIdentifier.instance.IsLowMemoryDevice())
		{
		}
		
		if(!isBootUpWarning)
		{
			//Posts the low memory warning in every event.
			AnalyticsManager.GlobalEvent("Low Memory Warning", SystemInfo.deviceModel);
			AnalyticsManager.SessionEvent("Low Memory Warning", SystemInfo.deviceModel);
			AnalyticsManager.LevelEvent("Low Memory Warning", SystemInfo.deviceModel);
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	private static Transform menuLoopExplosion = null;
	private static Transform menuLoopExplosionPrefab = null;
	
	public static void CreateMenuLoopFX()
	{
		if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
		{
			if(menuLoopExplosionPrefab == null)
			{
				menuLoopExplosionPrefab = AssetManager.instance.GetAsset<Transform>("Explosion_menuLoop");
			}
			
			menuLoopExplosion = Pool.Instantiate(menuLoopExplosionPrefab, Vector3.zero, Quaternion.identity);
		}
	}
	
	public static void CleanupMenuLoopFX()
	{
		if(menuLoopExplosion != null)
		{
			Pool.Destroy(menuLoopExplosion.gameObject, menuLoopExplosionPrefab);
			menuLoopExplosion = null;
		}
	}
	
	public static int GetNumberOfAffordableItems()
	{
		int baseCurrency = InventoryManager.instance.baseCurrency;

		int count = 0;
		
		int cost = InventoryManager.instance.GetNextUpgradeCost(AutoPilotID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(SuperCoinID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(MultiplierID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(CloakingDeviceID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(CoinCollectorID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(CoinValuesID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetNextUpgradeCost(WeaponsSystemID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetCountItemCost(AutoRepairCountID);
		int itemCount = InventoryManager.instance.GetItemCount(AutoRepairID);
		if(itemCount == 0 && cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = InventoryManager.instance.GetCountItemCost(LightSpeedCountID);
		itemCount = InventoryManager.instance.GetItemCount(LightSpeedID);
		if(itemCount == 0 && cost > 0 && cost <= baseCurrency) { ++count; }

		cost = InventoryManager.instance.GetCountItemCost(WarpSpeedCountID);
		itemCount = InventoryManager.instance.GetItemCount(WarpSpeedID);
		if(itemCount == 0 && cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(ShipAID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(ShipBID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(ShipCID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(ShipDID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(ShipEID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }

		
		cost = GetEquippableCost(DecalAID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(DecalBID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(DecalCID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(DecalDID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }
		
		cost = GetEquippableCost(DecalEID);
		if(cost > 0 && cost <= baseCurrency) { ++count; }

		return count;
	}
	
	private static int GetEquippableCost(int id)
	{
		if(InventoryManager.instance.GetItem(id) == null && JsonManager.ManagedEntriesDictionary[typeof(EquippableEntry)].ContainsKey(id))
		{
			EquippableEntry equippableItemEntry = JsonManager.ManagedEntriesDictionary[typeof(EquippableEntry)][id] as EquippableEntry;
			if(equippableItemEntry != null && InventoryManager.instance.GetItemCount(equippableItemEntry.item.id) == 0)
				return equippableItemEntry.baseCurrencyCost;
		}
		return 0;
	}

	private void OnApplicationQuit()
	{
		if(state == GameState.Resuming || state == GameState.Paused)
		{
			// Close Out With Event: Pause Level Quit
			AnalyticsManager.LevelAndSessionEvent("Completion", "Pause, Application Quit");
		}
		else if(state == GameState.Dead || state == GameState.ResultsScreen)
		{
			AnalyticsManager.LevelAndSessionEvent("Completion", "Crashed, Application Quit");
		}
		else
		{
			AnalyticsManager.SessionEvent("Completion", "Application Quit");
		}

		SaveDataInterface.Save();
	}

	private void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			PauseGame();
		}
	}
}
