/*
 * Real-currency store screen that keeps its coin display current while visible and sends ad
 * triggers on entry and exit. The currency listener is added on enable and removed on disable, so
 * the handler is attached only between those two calls.
 */
using UnityEngine;

public class GUIRealCurrencyStoreScreen : GUIScreenBase {

	public BitmapTextRenderer coinsText;

	public static GUIRealCurrencyStoreScreen instance { get { return DisabledSingleton<GUIRealCurrencyStoreScreen>.instance; } }

	void Start () {
		if (!initialized) MUIEnable();
		this["BtnBack"].AddClickCallback(OnBtnBackClicked);
	}
	
	public override void OnScreenEnabled(bool on) { 
		if (on) {
			SimpleInventoryManager.CurrencyUpdated += CurrencyUpdated;
			// Called once right away so the display is current before any update event arrives.
			CurrencyUpdated();
			ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.RealStoreEnter);
			Analytics.Screen("Real Currency Store");
		} else {
			ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.RealStoreExit);
			SimpleInventoryManager.CurrencyUpdated -= CurrencyUpdated;
		}
	}

	void CurrencyUpdated() {
		Util.DoReplacements(coinsText.transform, "details", "|" + StatManager.GetStatDetails(Stat.Coins));
	}
	
	public void OnBtnBackClicked(MUIElement elem) {
		ZaxxonAdManager.instance.ProcessTrigger(ZaxxonAdManager.AdTrigger.WillExitRealStore);
		SetEnabled(false);
		GUIInGameCurrencyStoreScreen.instance.SetEnabled(true);
	}
}
