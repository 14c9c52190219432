/*
 * Pause menu that fills in the current run's stats and offers resume, retry and exit. Resume logs
 * an event and unpauses directly. Retry and exit each open a confirmation dialog, and only the
 * confirmed callbacks log the completion event and restart or leave the run. Setup must be called
 * to refresh the values shown, since enabling the screen only logs the screen view.
 */
using UnityEngine;

public class GUIPauseScreen : MUIScreen {

	public Transform scoreParent;
	public Transform distanceParent;
	public Transform coinsParent;
	public Transform multiplierParent;
	public BitmapTextRenderer objectiveText;
	
	public static GUIPauseScreen instance { get { return DisabledSingleton<GUIPauseScreen>.instance; } }

	void Start () {
		if (!initialized) MUIEnable();
		this["BtnResume"].AddClickCallback(OnBtnResumeClicked);
		// Retry and exit use raw event callbacks rather than click callbacks, so they filter for
		// MouseUp themselves.
		this["BtnRetry"].AddCallback(OnBtnRetry);
		this["BtnExit"].AddCallback(OnBtnExit);
	}
	
	public override bool OnElementEnabled(MUIElement elem, bool on) {
		if (on) Analytics.Screen("Pause Menu");
		return true;
	}

	private void OnBtnResumeClicked(MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Pause, Resume");
		GameManager.instance.UnPauseGame();
	}

	/// <summary>
	/// The dialog opens only on the MouseUp event; every other event is still reported as handled.
	/// </summary>
	private bool OnBtnRetry(MUIElement element, MUIEvent ev) {
		if (ev == MUIEvent.MouseUp) {
			DialogManager.instance.DoTwoButtonDialog(
				Util.GetLocalizedString(StringEntry.RestartThisLevelWithNoCoinsCollected),
				Util.GetLocalizedString(StringEntry.No),
				RetryConfirmedCallback,
				Util.GetLocalizedString(StringEntry.Yes),
				null,
				Util.GetLocalizedString(StringEntry.No)
			);
		}
		return true;
	}
	
	private void RetryConfirmedCallback(MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Pause, Restart");
		GUIHudScreen.instance.SetEnabled(false);
		GameManager.instance.StartGame();	
	}
	
	/// <summary>
	/// Same pattern as retry: only MouseUp opens the dialog, yet every event returns true.
	/// </summary>
	private bool OnBtnExit(MUIElement element, MUIEvent ev) {		
		if (ev == MUIEvent.MouseUp) {
			DialogManager.instance.DoTwoButtonDialog(
				Util.GetLocalizedString(StringEntry.GoToMenuWithNoCoinsCollected),
				Util.GetLocalizedString(StringEntry.MainMenu),
				QuitConfirmedCallback,
				Util.GetLocalizedString(StringEntry.Yes),
				null,
				Util.GetLocalizedString(StringEntry.Cancel)
			);
		}
		return true;
	}
	
	private void QuitConfirmedCallback(MUIElement elem) {
		AnalyticsManager.LevelAndSessionEvent("Completion", "Pause, Main Menu");
		// The level report is sent before the HUD is hidden and the game leaves for the main menu.
		AnalyticsManager.ReportLevel();
		GUIHudScreen.instance.SetEnabled(false);
		GameManager.instance.GotoMainMenu();
	}
	public void Setup() {
		Util.DoReplacements(scoreParent, "details", GameManager.instance.score.ToString("N0"));
		Util.DoReplacements(coinsParent, "details", GameManager.instance.coins.ToString("N0"));
		// Distance uses N0 grouping with the localized meters suffix appended; for example 12345
		// becomes 12,345 followed by that suffix under a culture that groups with commas.
		Util.DoReplacements(distanceParent, "details", GameManager.instance.distance.ToString("N0") + Util.GetLocalizedString(StringEntry.MetersAsWordAbbreviated));
		StatManager.RefreshStat(Stat.Multiplier, multiplierParent);
		// When no incomplete challenge remains, the all-objectives-complete string is shown
		// instead.
		ChallengeEntry challengeEntry = ChallengeManager.instance.GetNextIncompleteChallenge();
		if (challengeEntry == null) objectiveText.SetText(StringEntry.AllObjectivesComplete);
		else objectiveText.SetText(challengeEntry.descriptionIncompleteEntry.stringEntryIndex);
	}
}
