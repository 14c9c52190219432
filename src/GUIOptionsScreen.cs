/*
 * Options screen that toggles the saved tutorial flag and reports changed volume sliders to
 * analytics when leaving. Both enabling and disabling take a snapshot of the two slider values.
 * The back button compares the current values against that snapshot before returning to the main
 * screen.
 */
using UnityEngine;

public class GUIOptionsScreen : GUIScreenBase {

	public MUIImage checkMark;
	public MUIButton tutorialToggle;
	public SliderMusic sliderMusic;
	public SliderSFX sliderSFX;

	private float startingMusicVolume;
	private float startingSFXVolume;

	public static GUIOptionsScreen instance { get { return DisabledSingleton<GUIOptionsScreen>.instance; } }

	void Start () {
		if (!initialized) MUIEnable();
		this["BtnBack"].AddClickCallback(OnBtnBackClicked);
		tutorialToggle.AddClickCallback(OnTglTutorialClicked);
	}
	
	public override void OnScreenEnabled(bool on) {
		startingMusicVolume = sliderMusic.GetSliderValue();
		startingSFXVolume = sliderSFX.GetSliderValue();
		bool isTutorialOn = (bool)SaveDataInterface.Get("IsTutorialActive");
		// The toggle shows enabled only while the screen is on and the saved flag is true, so
		// disabling draws the toggle off.
		Toggle(isTutorialOn && on);
		if(on) Analytics.Screen("Options");
	}
	
	void OnTglTutorialClicked(MUIElement elem) {
		bool isTutorialOn = (bool)SaveDataInterface.Get("IsTutorialActive");
		isTutorialOn = !isTutorialOn;
		AnalyticsManager.GlobalEvent("Tutorial", isTutorialOn ? "Manually Enabled" : "Manually Disabled");
		AnalyticsManager.SessionEvent("Tutorial", isTutorialOn ? "Manually Enabled" : "Manually Disabled");
		SaveDataInterface.Set("IsTutorialActive", isTutorialOn);
		// Any manual toggle restarts tutorial progress at checkpoint 0, and the change is saved at
		// once.
		SaveDataInterface.Set("TutorialCheckPoint", 0);
		SaveDataInterface.Save();
		Toggle(isTutorialOn);
	}

	void Toggle(bool on) {
		tutorialToggle.SetOn(on);
		Util.DoReplacements(transform, "buttontext", on ? "Tutorial: Enabled" : "Tutorial: Disabled");
		if (checkMark != null) {
			checkMark.SetEnabled(on);	
		}
	}
	
	public void OnBtnBackClicked(MUIElement elem) {
		float currentMusicVolume = sliderMusic.GetSliderValue();
		float currentSFXVolume = sliderSFX.GetSliderValue();
		// A volume is reported only if it moved since the snapshot, as a rounded percentage; for
		// example 0.756 is sent as 76.
		if (currentMusicVolume != startingMusicVolume) {
			AnalyticsManager.SessionCounter("Music Volume", Mathf.RoundToInt(currentMusicVolume*100));
		}
		if (currentSFXVolume != startingSFXVolume) {
			AnalyticsManager.SessionCounter("SFX Volume", Mathf.RoundToInt(currentSFXVolume*100));
		}

		SetEnabled(false);
		GUIMainScreen.instance.SetEnabled(true);
	}		
}
