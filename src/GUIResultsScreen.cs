/*
 * Results screen shown after a crash. Setup records the run's stats and high-score flags and picks
 * the flavor text. Enabling then applies those flags, the store pill, analytics reports and an ad
 * trigger. Saving is deferred to the next Update through a flag. Retry may divert to a store
 * prompt based on a play counter kept in PlayerPrefs. Setup must run before enabling, because
 * enabling reads the flags and showButtons that Setup sets.
 */
using UnityEngine;

public class GUIResultsScreen : MUIScreen {

	/// <summary>
	/// Static value read on enable and bucketed with the Distance counter buckets for the level
	/// report.
	/// </summary>
	public static int lastDistance = 0;

	public BitmapTextRenderer flavorText;
	
	//Facebook Sharing
	public MUIButton facebookButton;
	public MUIButton twitterButton;
	public MUIImage facebookIcon;
	public MUIImage twitterIcon;
	
	//Statistics
	public Transform scoreParent;
	public Transform coinsParent;
	public Transform distanceParent;
	public Transform multiplierParent;
	
	//New High Score & New Best Distance highlights
	public MUIElement newHighScoreElement;
	public MUIElement newHighDistanceElement;
	
	//Store pill
	public MUIElement storePill;
	public BitmapTextRenderer storePillText;

	private bool newHighScore;
	private bool newHighDistance;

	private bool save = false;

	private int results_count = 0; // how many times have we shown the results screen, to hide the buttons every third time

	/// <summary>
	/// Set by Setup from results_count, applied to the retry and exit controls on enable, then
	/// reset to true.
	/// </summary>
	private bool showButtons = false;

	static int[] hints = new int[]{
		Strings.FlavorHintOne,
		Strings.FlavorHintTwo,
		Strings.FlavorHintThree,
		Strings.FlavorHintFour,
		Strings.FlavorHintFive,
		Strings.FlavorHintSix,
		Strings.FlavorHintSeven,
		Strings.FlavorHintEight
		};

	public static GUIResultsScreen instance { get { return DisabledSingleton<GUIResultsScreen>.instance; } }

	void Start () {
		if (!initialized) MUIEnable();
		this["BtnRetry"].AddClickCallback(OnBtnRetryClicked);
		this["BtnExit"].AddClickCallback(OnBtnExitClicked);
		this["BtnStore"].AddClickCallback(OnBtnStoreClicked);
		this["BtnGameCenter"].AddClickCallback(OnBtnGameCenterClicked);
	}
	
	public override bool OnElementEnabled(MUIElement elem, bool on) {
		if (on) {
			int count = GameManager.GetNumberOfAffordableItems();
			bool isAnyAffordableItems = count > 0;
			if (isAnyAffordableItems) {
				// Only rebuilt when something is affordable; otherwise the pill and its text are
				// hidden and the old text is left as it was.
				storePillText.text = Util.GetLocalizedString(StringEntry.UpgradesAvailable) + " " + count + " " + Util.GetLocalizedString(StringEntry.Buy);
			}
			storePill.SetEnabled(isAnyAffordableItems);
			storePillText.SetEnabled(isAnyAffordableItems);
		
			newHighScoreElement.SetEnabled(newHighScore);
			newHighDistanceElement.SetEnabled(newHighDistance);
		
			bool fb_enabled = false;
			facebookButton.SetEnabled(fb_enabled);
			facebookIcon.SetEnabled(fb_enabled);
			
			bool twitter_enabled = false;
			twitterButton.SetEnabled(twitter_enabled);
			twitterIcon.SetEnabled(twitter_enabled);
		
			bool gameCenter_enabled = false;
			this["BtnGameCenter"].SetEnabled(gameCenter_enabled);
		
			Analytics.Screen("Results");
			AnalyticsManager.ReportSession();
			AnalyticsManager.ReportLevel(Analytics.Bucketize(lastDistance, AnalyticsManager.counterBuckets["Distance"]));
			// The save itself happens in the next Update rather than here.
			save = true;
			
			GeneratedPlugin.DebugLog("MasterObject.synchedBuild.ShowInterstitialAds(): " + MasterObject.synchedBuild.ShowInterstitialAds());
			GeneratedPlugin.DebugLog("GameManager.instance.timeSinceLastInterstitial: " + GameManager.instance.timeSinceLastInterstitial);				
			
			ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.PlayerResults);
			
			this["BtnRetry"].SetEnabled(showButtons);
			this["BtnExit"].SetEnabled(showButtons);
			this["Text_PlayAgain"].SetEnabled(showButtons);
			this["Text_MainMenu"].SetEnabled(showButtons);
			// Resetting to true means a later enable without a new Setup shows the buttons.
			showButtons = true;
		}
		return true;
	}
	
	public override void Update() {
		base.Update();
		if (save) {
			SaveDataInterface.Save();
			save = false;
		}
	}
	
	private void OnBtnGameCenterClicked(MUIElement elem) {
	}

	private void OnBtnRetryClicked(MUIElement elem) {
		int count = GameManager.GetNumberOfAffordableItems();
		// A value of -1 means the key was never written. A prompt fires when items are affordable
		// and the counter is 2 or unset. For example, with items always affordable: -1 prompts and
		// resets to 0, the next two retries store 1 and 2 without prompting, and the retry after
		// that prompts again.
		int storePrompts = PlayerPrefs.GetInt("PlaysSinceLastStorePrompt", -1);
		if (count > 0 && ((2 == storePrompts) || (-1 == storePrompts))) {
			PlayerPrefs.SetInt("PlaysSinceLastStorePrompt", 0);
			DialogManager.instance.DoTwoButtonDialog(
				Util.GetLocalizedString(StringEntry.Upgrades) + " " + count + " " + Util.GetLocalizedString(StringEntry.Available) + "\n\n" + Util.GetLocalizedString(StringEntry.ItemsAvailableToPurchase),
				Util.GetLocalizedString(StringEntry.Play), 
				OnBtnStoreClicked, 
				Util.GetLocalizedString(StringEntry.GoToStore), 
				PlayAgainClicked,  
				Util.GetLocalizedString(StringEntry.PlayAgain)
			);
		} else {
			// An unset counter starts at 1 rather than 0, as if this play were already counted.
			if (storePrompts < 0) {
				storePrompts = 1;
			} else {
				storePrompts += 1;
			}
			PlayerPrefs.SetInt("PlaysSinceLastStorePrompt", storePrompts);
			PlayAgainClicked(null);
		}
	}
	
	void PlayAgainClicked ( MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Crashed, Play Again");
		GameManager.instance.StartGame();
	}
	
	private void OnBtnExitClicked(MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Crashed, Main Menu");
		GameManager.instance.GotoMainMenu();
	}

	private void OnBtnStoreClicked(MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Crashed, Store");
		
		// Re-enables the outro controls so they show even on a run where Setup hid them.
		this["BtnRetry"].SetEnabled(true);
		this["BtnExit"].SetEnabled(true);
		this["Text_PlayAgain"].SetEnabled(true);
		this["Text_MainMenu"].SetEnabled(true);
		
		GUIInGameCurrencyStoreScreen.instance.SetEnabled(true, this);
	}

	public void Setup(bool newHighScore, bool newHighDistance) {
		results_count++;
		
		//every third show, don't show our outro buttons
		if (results_count % 3 == 0) {
			// For example, counts 1 and 2 show the buttons, 3 hides them, 4 and 5 show, and 6
			// hides.
			showButtons = false;
		} else {
			showButtons = true;
		}

		StatManager.RefreshStat(Stat.LastRun_Score, scoreParent);
		StatManager.RefreshStat(Stat.LastRun_Coins, coinsParent);
		StatManager.RefreshStat(Stat.LastRun_Distance, distanceParent);
		StatManager.RefreshStat(Stat.Multiplier, multiplierParent);
		this.newHighScore = newHighScore;
		this.newHighDistance = newHighDistance;
		
		// Both records together take priority over either one alone; with neither, a random hint
		// is used.
		if (newHighScore && newHighDistance) {
			flavorText.SetText(Strings.FlavorNewPersonalBest);
		} else if (newHighScore) {
			flavorText.SetText(Strings.FlavorNewHighScore);
		} else if (newHighDistance) {
			flavorText.SetText(Strings.FlavorFarthestRun);
		} else {
			// Random.Range with int bounds excludes the upper bound, so the index stays within
			// 0..7 for the eight hints.
			flavorText.SetText(hints[Random.Range(0, hints.Length)]);
		}
	}	
}
