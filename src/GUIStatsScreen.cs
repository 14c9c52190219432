/*
 * Stats screen that refreshes its coins, multiplier and version text each time it is enabled and
 * returns to the main screen on back.
 */
using UnityEngine;

public class GUIStatsScreen : GUIScreenBase {

	public BitmapTextRenderer coinsText;
	public BitmapTextRenderer multiplierText;
	public BitmapTextRenderer versionText;

	public static GUIStatsScreen instance { get { return DisabledSingleton<GUIStatsScreen>.instance; } }

	void Start () {
		if (!initialized) MUIEnable();
		this["BtnBack"].AddClickCallback(OnBtnBackClicked);
	}
	
	public void OnBtnBackClicked(MUIElement elem) {
		SetEnabled(false);
		GUIMainScreen.instance.SetEnabled(true);
	}

	public override void OnScreenEnabled(bool on) { 
		if (on) {
			Util.DoReplacements(coinsText.transform, "details", "|" + StatManager.GetStatDetails(Stat.Coins));
			// The multiplier and version lines each get their localized label plus a colon-space
			// prefix passed to RefreshStat.
			StatManager.RefreshStat(Stat.Multiplier, multiplierText.transform, Util.GetLocalizedString(StringEntry.Multiplier) + ": ");
			StatManager.RefreshStat(Stat.Version, versionText.transform, Util.GetLocalizedString(StringEntry.VersionAsWord) + ": ");
			Analytics.Screen("Stats");
		}
	}
}
