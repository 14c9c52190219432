/// <summary>
/// Coin store screen opened over another screen. SetEnabled with a screen hides that caller and
/// remembers it, and Back shows it again; the coins button goes on to the real-currency store
/// instead. While shown, the screen is subscribed to currency changes and keeps the coin text
/// current. Ad triggers are sent on entry and exit, and inStore makes sure an exit trigger follows
/// only an entry.
/// </summary>
public class GUIInGameCurrencyStoreScreen : GUIScreenBase
{
	public BitmapTextRenderer coinsText;

	private MUIScreen lastScreen;
	private bool inStore = false;

	public static GUIInGameCurrencyStoreScreen instance {
		get {
			return DisabledSingleton<GUIInGameCurrencyStoreScreen>.instance;
		}
	}
	
	protected void Start()
	{
		if(!initialized)
			MUIEnable();

		this["BtnBack"].AddClickCallback(OnBtnBackClicked);
		this["BtnCoins"].AddClickCallback(OnBtnCoinsClicked);
	}

	public override void OnScreenEnabled(bool on)
	{
		if(on)
		{
			// Clearing IsStartup stops the main menu's play-time store prompt from appearing after
			// the player has visited the store.
			UnityEngine.PlayerPrefs.SetInt("IsStartup", 0);	// 0 = false

			// Subscribes, then refreshes once right away; the handler is removed again when the
			// screen is hidden.
			SimpleInventoryManager.CurrencyUpdated += CurrencyUpdated;
			CurrencyUpdated();

			Analytics.Screen("In-Game Store");

			inStore = true;

			ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.StoreEnter);
		}
		else
		{
			SimpleInventoryManager.CurrencyUpdated -= CurrencyUpdated;

			if(inStore)
			{
				ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.StoreExit);

				inStore = false;
			}
		}
	}

	private void CurrencyUpdated()
	{
		Util.DoReplacements(coinsText.transform,
			"details", "|" + StatManager.GetStatDetails(Stat.Coins));
	}

	/// <summary>
	/// Passing on as false shows curScreen again, but the Back button is the usual way to return.
	/// </summary>
	public void SetEnabled(bool on, MUIScreen curScreen)
	{
		SetEnabled(on);

		lastScreen = curScreen;

		if(lastScreen != null)
		{
			lastScreen.SetEnabled(!on);
		}
	}

	public void OnBtnBackClicked(MUIElement elem)
	{
		ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.WillExitStore);

		SetEnabled(false);
		if(lastScreen != null)
		{
			lastScreen.SetEnabled(true);
		}
		lastScreen = null;
	}

	public void OnBtnCoinsClicked(MUIElement elem)
	{
		ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.WillEnterRealStore);

		// lastScreen is not restored or cleared on this path.
		SetEnabled (false);
		GUIRealCurrencyStoreScreen.instance.SetEnabled(true);
	}
}
