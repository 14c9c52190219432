/*
 * Maps the Escape key (the Android back button) to an action that depends on game state: during
 * gameplay it pauses, during resume or start-up transitions it does nothing, on an open store,
 * options, stats or objectives screen it calls that screen's back handler, and otherwise it shows
 * a two-button quit dialog. While that dialog is open, dialogHandle is nonzero and all key
 * handling stops until the cancel callback closes the dialog and clears the handle.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	/// <summary>
	/// Zero means no quit dialog is open; any other value is the handle returned by DialogManager.
	/// </summary>
	int dialogHandle = 0;

	void Update()
	{
		if (dialogHandle != 0) return;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The branches are checked in order and only the first match runs, so a paused game
			// opens the quit dialog before any screen checks are reached.
			if (GameManager.instance.IsGameplay())
			{
				GameManager.instance.PauseGame();
			}
			else if (
				GameManager.state == GameState.Resuming ||
				GameManager.state == GameState.MenuToGameplay ||
				GameManager.state == GameState.GameplayWarmup)
			{
				// can't do this stuff
			}
			else if (GameManager.instance.IsPaused())
			{
				DoCloseDialog();
			}
			else if (GUIRealCurrencyStoreScreen.instance.enabled)
			{
				GUIRealCurrencyStoreScreen.instance.OnBtnBackClicked(null);
			}
			else if (GUIInGameCurrencyStoreScreen.instance.enabled)
			{
				GUIInGameCurrencyStoreScreen.instance.OnBtnBackClicked(null);
			}
			else if (GUIOptionsScreen.instance.enabled)
			{
				GUIOptionsScreen.instance.OnBtnBackClicked(null);
			}
			else if (GUIStatsScreen.instance.enabled)
			{
				GUIStatsScreen.instance.OnBtnBackClicked(null);
			}
			else if (GUIObjectivesScreen.instance.enabled)
			{
				GUIObjectivesScreen.instance.OnBtnBackClicked(null);
			}
			else
			{
				DoCloseDialog();
			}
		}
	}

	public void DoCloseDialog()
	{
		// Closes whatever dialog the handle refers to, then pauses the game before showing the new
		// one.
		DialogManager.instance.CloseDialog(dialogHandle);
		GameManager.instance.PauseGame();
		dialogHandle = DialogManager.instance.DoTwoButtonDialog(
			Util.GetLocalizedString(new ManagedEntryRef(481162676)),
			Util.GetLocalizedString(new ManagedEntryRef(1177920049)),
			new MUIClickCallback(dialogOKCallback),
			Util.GetLocalizedString(new ManagedEntryRef(793915967)),
			new MUIClickCallback(dialogCanceledCallback),
			Util.GetLocalizedString(new ManagedEntryRef(1176875421))
		);
	}

	public void dialogOKCallback(MUIElement element)
	{
		// Clears the run-in-background flag before quitting the application.
		Application.runInBackground = false;
		Application.Quit();
	}

	public void dialogCanceledCallback(MUIElement element)
	{
		DialogManager.instance.CloseDialog(dialogHandle);
		// Resetting to zero lets Update react to the back key again; the game is left paused.
		dialogHandle = 0;
	}
}
