/// <summary>
/// Main menu. Each navigation button hides this screen before showing its target, except the store,
/// which is opened over this screen. When the menu is shown, a store pill reports how many items
/// the player can afford. Play either starts the game or, once per startup flag, first shows a
/// dialog that offers the store.
/// </summary>
public class GUIMainScreen : GUIScreenBase
{
	public BitmapTextRenderer storePillText;
	public MUIElement storePill;
	
	public static GUIMainScreen instance {
		get {
			return DisabledSingleton<GUIMainScreen>.instance;
		}
	}

	protected void Start()
	{
		if(!initialized)
			MUIEnable();

		this["BtnPlay"].AddClickCallback(OnBtnPlayClicked);
		this["BtnObjectives"].AddClickCallback(OnBtnObjectivesClicked);
		this["BtnOptions"].AddClickCallback(OnBtnOptionsClicked);
		this["BtnStats"].AddClickCallback(OnBtnStatsClicked);
		this["BtnStore"].AddClickCallback(OnBtnStoreClicked);
		this["BtnMoreGames"].AddClickCallback(OnBtnMoreGamesClicked);
	}

	public override void OnScreenEnabled (bool on)
	{
		if(on)
		{
			int affordableItems = GameManager.GetNumberOfAffordableItems();
			// The pill and its text appear only when at least one item is affordable. The text
			// puts the count between two localized strings, for example "<text> 3 <text>".
			bool showPill = affordableItems > 0;
			if(showPill)
			{
				storePillText.text = Util.GetLocalizedString(new ManagedEntryRef(22800067))
					+ " " + affordableItems.ToString() + " " + Util.GetLocalizedString(new ManagedEntryRef(756541953));
			}
			storePill.SetEnabled(showPill);
			storePillText.SetEnabled(showPill);

			// When this build flag is set, the more-games button and its label are hidden.
			if(MasterObject.build.amazonIAP)
			{
				this ["BtnMoreGames"].SetEnabled(false);
				this ["Text_MoreGames"].SetEnabled (false);
			}

			Analytics.Screen("Main Menu");
		}
	}

	private void VisitStoreCallback(MUIElement element)
	{
		GUIInGameCurrencyStoreScreen.instance.SetEnabled(true, this);
	}

	public void OnBtnPlayClicked(MUIElement elem)
	{
		int affordableItems = GameManager.GetNumberOfAffordableItems();
		// The prompt appears only while IsStartup is 1, and the flag is cleared at once so it
		// shows a single time. Its button goes to the store, and the game is not started on that
		// path.
		if(affordableItems > 0 && UnityEngine.PlayerPrefs.GetInt("IsStartup", 0) == 1)
		{
			UnityEngine.PlayerPrefs.SetInt("IsStartup", 0);
			
			DialogManager.instance.DoOneButtonDialog(Util.GetLocalizedString(new ManagedEntryRef(1380524353))
			                                         + " " + affordableItems.ToString() + " " + Util.GetLocalizedString(new ManagedEntryRef(270353646)) + "\n\n"
			                                         + Util.GetLocalizedString(new ManagedEntryRef(2085194882)),
			                                         Util.GetLocalizedString(new ManagedEntryRef(451500250)),
			                                         OnBtnStoreClicked,
			                                         Util.GetLocalizedString(new ManagedEntryRef(1854760509)));
		}
		else
		{
			StartGameClicked(null);
		}
	}

	private void StartGameClicked(MUIElement elem)
	{
		SetEnabled(false);
		GameManager.instance.StartGame();
	}

	private void OnBtnObjectivesClicked(MUIElement elem)
	{
		SetEnabled(false);
		GUIObjectivesScreen.instance.SetEnabled(true);
	}

	private void OnBtnOptionsClicked(MUIElement elem)
	{
		SetEnabled(false);
		GUIOptionsScreen.instance.SetEnabled(true);
	}

	private void OnBtnStatsClicked(MUIElement elem)
	{
		SetEnabled(false);
		// Stats are refreshed before the stats screen is shown.
		GameManager.instance.UpdateStats();
		GUIStatsScreen.instance.SetEnabled(true);
	}

	private void OnBtnStoreClicked(MUIElement elem)
	{
		ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.WillEnterStore);

		// Passing this makes the store's Back button return to the main menu.
		GUIInGameCurrencyStoreScreen.instance.SetEnabled(true, this);
	}

	private void OnBtnMoreGamesClicked(MUIElement elem)
	{
		AnalyticsManager.GlobalEvent("More Games Clicked");
		// The banner is hidden before the readiness check, so it stays hidden even when the
		// featured-games view is not ready and nothing is shown.
		GameManager.instance.HideBannerAd();
		GeneratedPlugin.DebugLog("showing featured games. instance: " + (ApplifierLoader.instance == null ? "null" : "valid") + ", isViewReady: " + (ApplifierLoader.instance == null ? "n/a" : ApplifierLoader.instance.isViewReady("featuredgames").ToString()));
		if(ApplifierLoader.instance != null &&
			ApplifierLoader.instance.isViewReady("featuredgames"))
		{
			GeneratedPlugin.DebugLog("view is ready, showing it now...");
			ApplifierLoader.instance.showFeaturedGames();
		}
	}

	private void OfferWallClosed()
	{
		GameManager.instance.ShowBannerAd();
	}
}
