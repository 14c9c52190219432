/*
 * Example screens built on MUIScreen that navigate through the shared UIExampleMain.instance. Each
 * Start makes sure the screen is initialized, caches the main UI and wires named child buttons to
 * handlers. Navigation disables the current screen and then enables the target screen. The windows
 * screen also resizes its "TestWindow" child to fixed bounds.
 */
using UnityEngine;

public class UIMainScreen : MUIScreen
{
	UIExampleMain mainUI;
	
	protected void Start()
	{
		// MUIEnable runs only when the screen is not yet initialized, and it runs before the
		// named-child lookups that follow.
		if(!initialized)
		{
			MUIEnable();
		}
		// Cached in Start, so UIExampleMain.instance must already be set when this runs.
		mainUI = UIExampleMain.instance;
		this["BtnButtonExamples"].AddClickCallback(this.OnBtnButtonsClicked);
		this["BtnAnchoringExamples"].AddClickCallback(this.OnBtnAnchoringClicked);
		this["BtnListsExamples"].AddClickCallback(this.OnBtnListsClicked);
		this["BtnTextExamples"].AddClickCallback(this.OnBtnTextClicked);
		this["BtnWindowsExamples"].AddClickCallback(this.OnBtnWindowsClicked);
		// Uses the general callback rather than a click-only one because the handler also receives
		// dialog events.
		this["BtnDialogExamples"].AddCallback(this.OnDialogButton);
		this["BtnListsExamples2"].AddClickCallback(this.OnBtnLists2Clicked);
		this["BtnSlidersExample"].AddClickCallback(this.OnBtnSlidersClicked);
	}
	
	void OnBtnButtonsClicked(MUIElement elem)
	{
		// Hides the menu before showing the target so that both are not active at once.
		this.SetEnabled(false);
		mainUI.buttonsScreen.SetEnabled(true);
	}
	
	void OnBtnSlidersClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.slidersScreen.SetEnabled(true);
	}

	void OnBtnAnchoringClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.anchoringScreen.SetEnabled(true);
	}
	
	void OnBtnListsClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.listsScreen.SetEnabled(true);
	}
	
	void OnBtnLists2Clicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.listsScreen2.SetEnabled(true);
	}
	
	void OnBtnTextClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.textScreen.SetEnabled(true);
	}
	
	void OnBtnWindowsClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.windowsScreen.SetEnabled(true);
	}

	/// <summary>
	/// Returns true for the events it handles. Click opens a YES/NO dialog on this element, and
	/// DialogOK is accepted with no further action. Any other event returns false.
	/// </summary>
	bool OnDialogButton(MUIElement element, MUIEvent ev)
	{
		if(ev == MUIEvent.Click)
		{
			UIExampleMain.instance.SetupDialog("TESTER DIALOG", "Some dialog information. Some dialog information. Some dialog information. Are you sure?", "YES", "NO");
			element.DoDialog(UIExampleMain.instance.dialog);
			return true;
		}
		else if(ev == MUIEvent.DialogOK)
		{
			return true;
		}
		
		return false;
	}
}

public class UITextScreen : MUIScreen
{
	UIExampleMain mainUI;
	
	protected void Start()
	{
		if(!initialized)
		{
			MUIEnable();
		}
		mainUI = UIExampleMain.instance;
		this["BtnGoBack"].AddClickCallback(this.OnBtnGoBackClicked);
	}

	void OnBtnGoBackClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.mainScreen.SetEnabled(true);
	}
}

public class UIWindowsScreen : MUIScreen
{
	UIExampleMain mainUI;
	
	protected void Start()
	{
		if(!initialized)
		{
			MUIEnable();
		}
		mainUI = UIExampleMain.instance;
		this["BtnGoBack"].AddClickCallback(this.OnBtnGoBackClicked);
		this["BtnButton400x500"].AddClickCallback(this.OnBtn400x500Clicked);
		this["BtnButton500x300"].AddClickCallback(this.OnBtn500x300Clicked);
	}

	void OnBtn400x500Clicked(MUIElement elem)
	{
		// The as-cast gives null when the child is absent or not an MUIScreen, and the click then
		// does nothing.
		MUIScreen window = (this["TestWindow"] as MUIScreen);
		if(window != null)
		{
			window.boundsWidth = 400;
			window.boundsHeight = 500;
		}
	}

	void OnBtn500x300Clicked(MUIElement elem)
	{
		MUIScreen window = (this["TestWindow"] as MUIScreen);
		if(window != null)
		{
			window.boundsWidth = 500;
			window.boundsHeight = 300;
		}
	}
	
	/// <summary>
	/// Same back navigation as in UITextScreen: hides this screen and re-enables the main screen.
	/// </summary>
	void OnBtnGoBackClicked(MUIElement elem)
	{
		this.SetEnabled(false);
		mainUI.mainScreen.SetEnabled(true);
	}
}
